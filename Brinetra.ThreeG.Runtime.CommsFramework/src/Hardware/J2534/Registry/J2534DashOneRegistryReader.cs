/*
 * Turns one pass-thru device's entry under HKLM's PassThruSupport.04.04 key into a
 * J2534DeviceInformation. Create picks the reader by layout name, Read copies the entry's values,
 * and the virtual GetProtocols, which a derived reader can replace, gathers the protocol flags.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Registry
{
    /// <summary>
    /// Reads a device's entry under HKLM\SOFTWARE\PassThruSupport.04.04 the J2534 04.04 way:
    /// Name, Vendor, FunctionLibrary, ConfigApplication and one flag per supported protocol.
    /// </summary>
    public class J2534DashOneRegistryReader
    {
        public const string PassThruSupportKey = @"SOFTWARE\PassThruSupport.04.04";

        /// <summary>
        /// The layout name also serves as the Version fallback in Read.
        /// </summary>
        protected J2534Version _version;

        public J2534DashOneRegistryReader()
        {
            _version = J2534Version.DashOne;
        }

        public J2534Version Version
        {
            get { return _version; }
        }

        /// <summary>
        /// The reader for a layout name ("DashTwo" gives the J2534-2 reader, anything else 04.04).
        /// </summary>
        public static J2534DashOneRegistryReader Create(string version)
        {
            J2534Version layout;
            // The parse ignores case; null, empty or unknown names give the 04.04 reader.
            if (Enum.TryParse(version, true, out layout) && layout == J2534Version.DashTwo)
            {
                return new J2534DashTwoRegistryReader();
            }

            return new J2534DashOneRegistryReader();
        }

        /// <summary>
        /// Reads the device entry with the given key name; null when there is none.
        /// </summary>
        public J2534DeviceInformation Read(string registryKeyName, string version)
        {
            // A missing device subkey gives null rather than an exception; the key is disposed
            // when the block ends.
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(PassThruSupportKey + "\\" + registryKeyName))
            {
                if (key == null)
                {
                    return null;
                }

                // Convert.ToString makes an absent value an empty string, never null.
                string name = Convert.ToString(key.GetValue("Name"));
                // A non-empty version argument wins over the entry's Version value, which in turn
                // wins over the layout name.
                return new J2534DeviceInformation(
                    "HKEY_LOCAL_MACHINE\\" + PassThruSupportKey + "\\" + registryKeyName,
                    name,
                    Convert.ToString(key.GetValue("Vendor")),
                    Convert.ToString(key.GetValue("ConfigApplication")),
                    Convert.ToString(key.GetValue("FunctionLibrary")),
                    string.IsNullOrEmpty(version) ? Convert.ToString(key.GetValue("Version", _version.ToString())) : version,
                    _version,
                    GetProtocols(key));
            }
        }

        protected virtual string[] GetProtocols(RegistryKey key)
        {
            List<string> protocols = new List<string>();
            foreach (string protocol in new[] { "J1850VPW", "J1850PWM", "ISO9141", "ISO14230", "CAN", "ISO15765", "SCI_A_ENGINE", "SCI_A_TRANS", "SCI_B_ENGINE", "SCI_B_TRANS" })
            {
                // An absent value or a DWORD 0 converts to false, so only protocols flagged
                // non-zero are listed, in this array's order.
                if (Convert.ToBoolean(key.GetValue(protocol)))
                {
                    protocols.Add(protocol);
                }
            }

            return protocols.ToArray();
        }
    }
}
