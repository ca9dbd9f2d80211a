using System.IO;

namespace ConfigurationUtility
{
	/// <summary>
	/// Holds information about a single installed J2534 Device.
	/// </summary>
	public class J2534DeviceInformation
	{
		/// <summary>
		/// Registry hive that contains the information for the device.
		/// Format in the text file: HKEY_LOCAL_MACHINE\SOFTWARE\PassThruSupport.04.04\EXAMPLE V1 PreVDI
		/// </summary>
		public readonly string RegistryHive;

		/// <summary>
		/// Name of the device. Format in the text file: IE EXAMPLE V1 - PreVDI
		/// </summary>
		public readonly string Name;

		/// <summary>
		/// Vendor of the device. Format in the text file: VENDOR IE

        /// </summary>
		public readonly string Vendor;

		/// <summary>
		/// Path to the configuration application. 
		/// </summary>
		public readonly string ConfigAppPath;

        /// <summary>
        /// Path to the Function Library
        /// </summary>
        public readonly string FunctionLib;

		/// <summary>
		/// Constructor that initializes all the variables with the associated parameters.
		/// </summary>
		/// <param name="regHive">Device registry hive. HKEY_LOCAL_MACHINE\SOFTWARE\PassThruSupport.04.04\EXAMPLE V1 PreVDI</param>
		/// <param name="name">Device Name. EXAMPLE V1 - PreVDI</param>
		/// <param name="vendor">Device Vendor. VENDOR IE</param>
		/// <param name="configApp">Path to the configuration application.</param>
        /// <param name="functionLib">Path to the function library.</param>
		public J2534DeviceInformation(string regHive, string name, string vendor, string configApp, string functionLib)
		{
			RegistryHive = regHive;
			Name = name;
			Vendor = vendor;
			ConfigAppPath = configApp;
			FunctionLib = functionLib;
		}

		/// <summary>
		/// A nicely formated string that shows all of the information in this class.
		/// </summary>
		/// <returns>A string that lists the information in this class.</returns>
		public override string ToString()
		{
			// Two lines, with a tab after each translated label.
			return LanguageManager.Instance.Translator("vendor")+ ":\t" + Vendor + "\r\n" + LanguageManager.Instance.Translator("name") + ":\t" + Name;
		}

		/// <summary>
		/// Gets the Process Name of the Configuration Application by stripping the 
		/// file extension off of the file name.
		/// </summary>
		public string ConfigAppProcessName
		{
			get
			{
				// Gives an empty string, not null, when there is no configuration app; e.g.
				// "C:\Tools\Cfg.exe" gives "Cfg".
				return !string.IsNullOrEmpty(ConfigAppPath) ? Path.GetFileNameWithoutExtension(ConfigAppPath) : string.Empty;
			}
		}

		/// <summary>
		/// Gets just the Registry key name for this device.
		/// Format: "EXAMPLE V1 PreVDI"
		/// </summary>
		public string RegistryKeyName
		{
			get
			{
				// Takes the text after the last backslash; with no backslash LastIndexOf gives -1,
				// so the whole hive is returned. A null hive throws.
				return RegistryHive.Substring(RegistryHive.LastIndexOf("\\") + 1);
			}
		}

		/// <summary>
		/// Does this device have a configuration application.
		/// </summary>
		public bool HasConfigApp
		{
			get
			{
				return !string.IsNullOrEmpty(ConfigAppPath);
			}
		}

		public bool IsBrinetraVci
		{
			get
			{
				// Case-insensitive substring test on both fields; a null Vendor or Name throws.
				return Vendor.ToLower().Contains("brinetra") && Name.ToLower().Contains("vehicle interface");
			}
		}

		public bool IsSindriVci
		{
			get
			{
				// Any of three combinations matches. For a "continental" vendor FunctionLib must
				// be non-null, or this throws.
				return (Vendor.ToLower().Contains("vdo") && Name.ToLower().Contains("sindri")) ||
                       (Vendor.ToLower().Contains("continental") && FunctionLib.ToLower().Contains("c75pt32")) ||
			           (Vendor.ToLower().Contains("continental") && FunctionLib.ToLower().Contains("dadc"));
			}
		}
	}
}
