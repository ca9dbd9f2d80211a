using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Registry;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534
{
    /// <summary>
    /// The J2534 04.04 devices installed on this machine, from
    /// HKLM\SOFTWARE\PassThruSupport.04.04\&lt;device&gt;.
    /// </summary>
    public static class J2534Information
    {
        /// <summary>
        /// Every installed device, by registry key name.
        /// </summary>
        public static IDictionary<string, J2534DeviceInformation> Devices
        {
            get
            {
                Dictionary<string, J2534DeviceInformation> devices = new Dictionary<string, J2534DeviceInformation>(StringComparer.OrdinalIgnoreCase);
                using (Microsoft.Win32.RegistryKey root = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(J2534DashOneRegistryReader.PassThruSupportKey))
                {
                    if (root != null)
                    {
                        J2534DashOneRegistryReader reader = new J2534DashOneRegistryReader();
                        foreach (string keyName in root.GetSubKeyNames())
                        {
                            J2534DeviceInformation info = reader.Read(keyName, null);
                            if (info != null)
                            {
                                devices[keyName] = info;
                            }
                        }
                    }
                }

                return devices;
            }
        }

        /// <summary>
        /// The installed devices as "Name - Version".
        /// </summary>
        public static string[] DeviceNames
        {
            get { return Devices.Values.Select(d => d.DisplayName).ToArray(); }
        }

        /// <summary>
        /// Reads the device with the given name, the first entry whose Name matches.
        /// </summary>
        public static Error GetJ2534RegistryInfo(string passThruName, out J2534DeviceInformation deviceInfo)
        {
            deviceInfo = Devices.Values.FirstOrDefault(d => string.Equals(d.Name, passThruName, StringComparison.OrdinalIgnoreCase));
            return deviceInfo == null ? NotFound(passThruName) : null;
        }

        /// <summary>
        /// Reads the device entry in the registry key given, or the first entry with the given
        /// name when no key is given, using the register layout that the version names.
        /// </summary>
        public static Error GetJ2534RegistryInfo(string passThruName, string passThruVersion, string passThruRegistry, out J2534DeviceInformation deviceInfo)
        {
            deviceInfo = null;
            try
            {
                if (string.IsNullOrEmpty(passThruRegistry))
                {
                    passThruRegistry = Devices.Where(d => string.Equals(d.Value.Name, passThruName, StringComparison.OrdinalIgnoreCase)).Select(d => d.Key).FirstOrDefault();
                }

                if (!string.IsNullOrEmpty(passThruRegistry))
                {
                    deviceInfo = J2534DashOneRegistryReader.Create(passThruVersion).Read(passThruRegistry, passThruVersion);
                }
            }
            catch (Exception ex)
            {
                return new Error(ex, ErrorLevel.Fatal, ErrorNumberType.DeviceError, "Unable to read the J2534 registry entry of " + passThruName + ": " + ex.Message, passThruRegistry ?? string.Empty);
            }

            return deviceInfo == null ? NotFound(passThruName) : null;
        }

        private static Error NotFound(string passThruName)
        {
            return new Error(new InvalidOperationException("J2534 device not installed"), ErrorLevel.Fatal, ErrorNumberType.DeviceError, "No J2534 device named " + passThruName + " is installed", string.Empty);
        }
    }
}
