/*
 * Writes a PassThru device entry into the local-machine registry, then looks it up again by its
 * Name value. It returns the device information the comms framework reads from that entry.
 */
using System.IO;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Microsoft.Win32;

namespace Tests.Comms
{
    /// <summary>
    /// Registers the J2534 stand-in (bin/libj2534.so) as setup/register-j2534.sh does.
    /// </summary>
    internal static class J2534StandIn
    {
        public const string RegistryName = "Simulated - J2534 VCI";
        public const string Name = "SimPassThru";

        public static J2534DeviceInformation Register()
        {
            // CreateSubKey opens an existing key, so each test that calls this overwrites the same
            // values.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PassThruSupport.04.04\" + RegistryName))
            {
                key.SetValue("Name", Name);
                key.SetValue("Vendor", "Simulated");
                key.SetValue("Version", "DashOne");
                // The function library is expected next to the test assembly.
                key.SetValue("FunctionLibrary", Path.Combine(Path.GetDirectoryName(typeof(J2534StandIn).Assembly.Location), "libj2534.so"));
                key.SetValue("ConfigApplication", string.Empty);
                foreach (string protocol in new[] { "CAN", "ISO15765", "ISO9141", "ISO14230" })
                {
                    // Each listed protocol is marked as supported with the value 1.
                    key.SetValue(protocol, 1);
                }
            }

            J2534DeviceInformation info;
            // The lookup's error is not checked; if the lookup fails, info is null, as
            // AnUninstalledDeviceIsAnError shows.
            J2534Information.GetJ2534RegistryInfo(Name, out info);
            return info;
        }
    }
}
