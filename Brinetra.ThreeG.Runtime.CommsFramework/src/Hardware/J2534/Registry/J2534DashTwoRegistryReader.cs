/*
 * Lists the protocols a J2534 device's registry key marks as enabled, for the DashTwo version. The
 * override collects names in a fixed order: first the plain ones, then those ending "_PS", then
 * numbered "_CH" channels. A private helper checks six fixed value names with a given suffix.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Brinetra.ThreeG.DataTypes;
using System.Security.AccessControl;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Registry
{
    public class J2534DashTwoRegistryReader : J2534DashOneRegistryReader
    {
        public J2534DashTwoRegistryReader()
        {
            // Records DashTwo as the version this reader handles.
            _version = J2534Version.DashTwo;
        }

        protected override string[] GetProtocols(RegistryKey key)
        {
            List<string> protocols = new List<string>();

            protocols.AddRange(GetProtocols(key, string.Empty));
            protocols.AddRange(GetProtocols(key, "_PS"));

            // Channels run from _CH1 up to _CH127 and stop at the first channel with nothing
            // enabled, so with _CH1 and _CH3 set, _CH3 is never read.
            for (int i = 1; i < 128; i++)
            {
                string[] ps = GetProtocols(key, "_CH" + i);

                if (ps.Length == 0)
                {
                    break;
                }

                protocols.AddRange(ps);
            }

            return protocols.ToArray();
        }

        private string[] GetProtocols(RegistryKey key, string postfix)
        {
            List<string> protocols = new List<string>();

            // A missing value gives null, which converts to false. A DWORD 1 gives true. A string
            // value that is neither "True" nor "False" throws FormatException.
            if (Convert.ToBoolean(key.GetValue("CAN" + postfix)))
            {
                protocols.Add("CAN" + postfix);
            }

            if (Convert.ToBoolean(key.GetValue("ISO9141" + postfix)))
            {
                protocols.Add("ISO9141" + postfix);
            }

            if (Convert.ToBoolean(key.GetValue("ISO14230" + postfix)))
            {
                protocols.Add("ISO14230" + postfix);
            }

            if (Convert.ToBoolean(key.GetValue("ISO15765" + postfix)))
            {
                protocols.Add("ISO15765" + postfix);
            }

            if (Convert.ToBoolean(key.GetValue("J1850PWM" + postfix)))
            {
                protocols.Add("J1850PWM" + postfix);
            }

            if (Convert.ToBoolean(key.GetValue("J1850VPW" + postfix)))
            {
                protocols.Add("J1850VPW" + postfix);
            }

            return protocols.ToArray();
        }
    }
}
