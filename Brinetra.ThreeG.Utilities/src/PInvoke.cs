using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Brinetra.ThreeG.Utilities
{
    /// <summary>
    /// Native calls of the utilities that differ between Windows CE and the desktop.
    /// </summary>
    internal static class PInvoke
    {
        const uint SPI_GETPLATFORMTYPE = 257;

        [DllImport("coredll.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]
        static extern bool SystemParametersInfoCE(uint uiAction, uint uiParam, StringBuilder pvParam, uint fWinIni);

        /// <summary>
        /// The Windows CE platform type ("PocketPC" or "SmartPhone"); elsewhere the name of the
        /// operating system platform, which matches neither.
        /// </summary>
        public static string GetPlatformType()
        {
            if (Environment.OSVersion.Platform != PlatformID.WinCE)
                return Environment.OSVersion.Platform.ToString();

            StringBuilder platformType = new StringBuilder(50);
            if (!SystemParametersInfoCE(SPI_GETPLATFORMTYPE, (uint)platformType.Capacity, platformType, 0))
                throw new Exception("Error getting platform type.");
            return platformType.ToString();
        }
    }
}
