namespace DriverInstallation
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Installs a device driver package from its INF file through the Windows device installer.
	/// </summary>
	public class InstallationUtils
	{
		[DllImport("newdev.dll", EntryPoint = "DiInstallDriverW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool DiInstallDriver(IntPtr hwndParent, string infPath, uint flags, out bool needReboot);

		/// <summary>
		/// Returns true once the driver is installed; otherwise false with the reason in error.
		/// </summary>
		public static bool InstallDriver(string infFile, ref string error)
		{
			if (!File.Exists(infFile))
			{
				error = "The driver file " + infFile + " was not found.";
				return false;
			}
			bool needReboot;
			if (!DiInstallDriver(IntPtr.Zero, infFile, 0, out needReboot))
			{
				error = "The driver " + infFile + " could not be installed: " + new Win32Exception(Marshal.GetLastWin32Error()).Message;
				return false;
			}
			return true;
		}
	}
}
