using System;
using Microsoft.Win32;
using System.Net;

namespace Brinetra.Tools.NetworkInterfaceConfiguration
{
    /// <summary>
    /// This class is used to read network interface settings from the windows registry.
    /// It is used as a fall back when no valid interface configuration can be obtained from IPHLPAPI.
    /// </summary>
    public class RegistryHelper
    {
        /// <summary>
        /// Ends with a backslash so the braced interface Guid can be appended directly.
        /// </summary>
        private const string HKLM_TCPIP_PARAMETERS_INTERFACE_PATH = @"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces\";
        private string _interfaceName = null;

        private Guid _interfaceId = Guid.Empty;

        public RegistryHelper(Guid interfaceId)
        {
            // The name is looked up once here; InterfaceName stays null if no Connection subkey
            // carries this Guid.
            this.InterfaceId = interfaceId;
            this.InterfaceName = GetInterfaceName(interfaceId);
        }

        /// <summary>
        /// The network Guid that helps us to identify the correct network interface.
        /// </summary>
        public Guid InterfaceId
        {
            get { return _interfaceId; }
            private set { _interfaceId = value; }
        }
        
        /// <summary>
        /// The network interface name, it is found in the registry  at <b>HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\control\Network\*\{<b>Guid</b>}\Connection</b>.
        /// </summary>
        public string InterfaceName
        {
            get { return _interfaceName; }
            private set { _interfaceName = value; }
        }

        /// <summary>
        /// Builds details from the Tcpip interface key; any address value that is missing or
        /// unparsable stays null rather than IPAddress.Any.
        /// </summary>
        public InterfaceDetails GetCurrentConfiguration()
        {
            IPAddress ip = null;
            IPAddress subnet = null;
            IPAddress gateway = null;
            bool isDhcp = false;

            // Null if the interface key does not exist, and the reads below then throw
            // NullReferenceException.
            var key = GetRegKeyInterfaceParameters();
            ip = GetIPAddressFromRegKeyString(key, "IPAddress");
            subnet = GetIPAddressFromRegKeyString(key, "SubnetMask");
            gateway = GetIPAddressFromRegKeyString(key, "DefaultGateway");
            // EnableDHCP must exist as a DWORD; a missing value throws on the unboxing cast.
            isDhcp = GetBooleanFromRegKeyDWORD(key,"EnableDHCP");

            return new InterfaceDetails()
            {
                Name = InterfaceName,
                IPAddress = ip,
                Subnet = subnet,
                Gateway = gateway,
                Dhcp = isDhcp
            };
        }


        /// <summary>
        /// Returns the <b>NetworkInterface.Name</b> associated with a <b>Guid</b> helping us to identify the subkey path at <b>HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Network</b>.
        /// </summary>
        /// <param name="interfaceId">The network interface <b>Guid</b>.</param>
        /// <returns>The network interface name ie "Local Area Connection *n*" where *n* is a positive integer value, or null if none is found.</returns>
        public static string GetInterfaceName(Guid interfaceId)
        {
            // Registry subkeys use the braced form, e.g. "{" + guid + "}", so the Guid is wrapped
            // before the string overload is called.
            return GetInterfaceName("{"+interfaceId.ToString()+"}");
        }


        /// <summary>
        /// Returns the <b>NetworkInterface.Name</b> associated with a <b>Guid</b> helping us to identify the subkey path at <b>HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Network</b>.
        /// </summary>
        /// <param name="interfaceId">The network interface Guid stringified using the Guid.ToString method call.</param>
        /// <returns>The network interface name ie "Local Area Connection *n*" where *n* is a positive integer value, or null if none is found.</returns>
        public static string GetInterfaceName(string interfaceId)
        {
            string returnValue = null;
            RegistryKey key = null;
            
            string rootPath = string.Format(@"SYSTEM\CurrentControlSet\control\Network");
            key = Registry.LocalMachine.OpenSubKey(rootPath);
            // Each class subkey under Network is probed for a Connection subkey of this interface;
            // the first hit wins and later ones are ignored.
            foreach (var subKeyName in key.GetSubKeyNames())
            {
                var newKey = key.OpenSubKey(string.Format(@"{0}\{1}\Connection",subKeyName,interfaceId));
                if (newKey != null)
                {
                    // A Name value that is not a string gives null, the same result as no match.
                    returnValue = newKey.GetValue("Name") as string;
                    break;
                }
            }

            return returnValue;
        }
        
        private RegistryKey GetRegKeyInterfaceParameters()
        {
            // The Guid is upper-cased to the form used by the Tcpip key names; registry lookups
            // ignore case either way.
            string path = HKLM_TCPIP_PARAMETERS_INTERFACE_PATH + "{" + _interfaceId.ToString().ToUpper() + "}";
            return Registry.LocalMachine.OpenSubKey(path, false);
        }

        private IPAddress GetIPAddressFromRegKeyString(RegistryKey key, string keyName)
        {
            IPAddress ip = null;
            // IPAddress, SubnetMask and DefaultGateway are multi-string values, so only a string[]
            // is accepted and only its first entry is used.
            var rawIpLines = key.GetValue(keyName);
            string[] ips = null;

            if (rawIpLines != null && rawIpLines is string[])
            {
                ips = (string[])rawIpLines;
                if (ips.Length > 0)
                {
                    // A failed parse leaves ip null, so an empty first entry gives null rather
                    // than IPAddress.Any.
                    IPAddress.TryParse(ips[0], out ip);
                }
            }
            return ip;
        }

        private bool GetBooleanFromRegKeyDWORD(RegistryKey key, string keyName)
        {
            // Only the value 1 means true; any other number means false.
            return ((int)key.GetValue(keyName)) == 1;
        }
    }

    /// <summary>
    /// A helper class for http://www.microsoft.com/resources/documentation/windows/xp/all/proddocs/en-us/netsh.mspx?mfr=true.
    /// </summary>
    internal class NetShellHelper
    {

        /// <summary>
        /// Runs <b>"netsh interface ip show address"</b> and parses the result to obtain a list of all network interface names that are currently registered.
        /// </summary>
        /// <returns>An array of network interface names.</returns>
        internal static string[] GetInterfaceNames()
        {
            var args = "interface ip show address";
            var output = string.Empty;
            string[] ret = null;

            // A non-zero netsh exit code gives an empty array rather than null.
            if (runNetsh(args, out output).Equals(0))
            {
                ret = RegexHelper.GetSubstrings(output, "Configuration for interface \"(.*)\"", 1);
            }
            else
            {
                ret = new string[] { };
            }
            return ret;
        }


        /// <summary>
        /// Obtains the network interface details for the network identified by <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The network interface name to obtain information about</param>
        /// <returns>An <see cref="InterfaceDetails"/> instance.</returns>
        internal static InterfaceDetails GetInterface(string name)
        {
            InterfaceDetails iface = null;
            // The name is placed inside quotes so names containing spaces are passed to netsh as
            // one argument.
            var args = string.Format("interface ip show address \"{0}\"", sanitizeName(name));
            var output = string.Empty;
            // Returns null when netsh fails, so callers must check before use.
            if (runNetsh(args, out output).Equals(0))
            {
                iface = new InterfaceDetails();
                iface.Name = RegexHelper.GetSubstring(output, @"Configuration for interface ""(.*)""", 1);
                if (RegexHelper.GetBool(output, @"DHCP enabled:\s+(Yes|No)", "Yes", 1))
                {
                    iface.Dhcp = true;
                    // With DHCP on, every address field is set to IPAddress.Any instead of the
                    // leased values.
                    iface.IPAddress = IPAddress.Any;
                    iface.Subnet = IPAddress.Any;
                    iface.Gateway = IPAddress.Any;
                }
                else
                {
                    iface.Dhcp = false;
                    iface.IPAddress = RegexHelper.GetIPAddress(output, @"IP Address:\s+([\d.]+)", 1);
                    // Each label must match the netsh output text exactly apart from case; a
                    // missing label gives IPAddress.Any.
                    iface.Subnet = RegexHelper.GetIPAddress(output, @"SubnetMask:\s+([\d.]+)", 1);
                    iface.Gateway = RegexHelper.GetIPAddress(output, @"Default Gateway:\s+([\d.]+)", 1);
                }
            }
            return iface;
        }


        /// <summary>
        /// This method is used to set a static IP to an interface.
        /// </summary>
        /// <param name="interfaceName">The name of the interface, as seen in the control panel > Network interface - typical <b>"Local Area Connection #"</b>, not the Guid.</param>
        /// <param name="ipaddress">The IP Address to be set, it is not possible to reset to dhcp using this method.</param>
        /// <returns>true if netsh.exe exited with code 0.</returns>
        internal static bool SetStaticIp(string interfaceName, IPAddress ipaddress)
        {
            return SetStaticIp(interfaceName, ipaddress, IPAddress.Parse("255.255.255.0"), IPAddress.Any);
        }


        /// <summary>
        /// This method is used to set a static IP to an interface.
        /// </summary>
        /// <param name="interfaceName">The name of the interface, as seen in the control panel > Network interface - typical <b>"Local Area Connection #"</b>, not the Guid.</param>
        /// <param name="ipaddress">The IP Address to be set, it is not possible to reset to dhcp using this method.</param>
        /// <param name="subnet">The IP network mask in use for the interface.</param>
        /// <returns>true if netsh.exe exited with code 0.</returns>
        internal static bool SetStaticIp(string interfaceName, IPAddress ipaddress, IPAddress subnet)
        {
            return SetStaticIp(interfaceName, ipaddress, subnet, IPAddress.Any);
        }


        /// <summary>
        /// This method is used to set a static IP to an interface.
        /// 
        /// NB: The gateway cost metric is hardcoded to 1.
        /// </summary>
        /// <param name="interfaceName">The name of the interface, as seen in the control panel > Network interface - typical <b>"Local Area Connection #"</b>, not the Guid.</param>
        /// <param name="ipaddress">The IP Address to be set, it is not possible to reset to dhcp using this method.</param>
        /// <param name="subnet">The IP network mask in use for the interface.</param>
        /// <param name="gateway">The gateway IP Address, it is not set when null or <b>IPAddress.Any</b>.</param>
        /// <returns>true if netsh.exe exited with code 0.</returns>
        internal static bool SetStaticIp(string interfaceName, IPAddress ipaddress, IPAddress subnet, IPAddress gateway)
        {
            var arguments = new System.Text.StringBuilder();
            // ipaddress and subnet must not be null, or ToString throws before netsh runs.
            arguments.AppendFormat("interface ip set address \"{0}\" static {1} {2}", sanitizeName(interfaceName), ipaddress.ToString(), subnet.ToString());
            if ((gateway != null) && (!gateway.Equals(IPAddress.Any)))
            {
                arguments.AppendFormat(" {0} 1", gateway.ToString());
            }

            var args = arguments.ToString();
            var output = string.Empty;
            return runNetsh(args, out output).Equals(0);
        }


        /// <summary>
        /// This method is used to set DHCP as the configuration source of a network interface.
        /// </summary>
        /// <param name="interfaceName">The name of the interface, as seen in the control panel > Network interface - typical <b>"Local Area Connection #"</b>, not the Guid.</param>
        /// <returns>true if netsh.exe exited with code 0.</returns>
        internal static bool SetDhcp(string interfaceName)
        {
            var args = string.Format("interface ip set address \"{0}\" dhcp", sanitizeName(interfaceName));
            var output = string.Empty;
            return runNetsh(args, out output).Equals(0);
        }


        /// <summary>
        /// Removes double quotes from a network interface name so that it cannot leave its quoted netsh argument.
        /// </summary>
        /// <param name="name">The network interface name.</param>
        /// <returns>The name without double quotes, or string.Empty if <paramref name="name"/> is null.</returns>
        private static string sanitizeName(string name)
        {
            // Stripping quotes means a name like a"b is sent as ab and may then match no
            // interface.
            return (name ?? string.Empty).Replace("\"", string.Empty);
        }


        /// <summary>
        /// This internal method handles all runnings of netsh in order to enable some clean output to be sent to user with minimal complexity on the calling method.
        /// </summary>
        /// <param name="args">Arguments to netsh: see <i>netsh help interface ip</i> or the link to microsofts documentation in the class description.</param>
        /// <param name="output">The output that was written to the stdout from running netsh dependent on the supplied <paramref name="args"/>.</param>
        /// <returns>netsh.exe process exit code.</returns>
        private static int runNetsh(string args, out string output)
        {
            var process = new System.Diagnostics.Process();

            // Configure the process using the StartInfo properties.
            process.StartInfo.UseShellExecute = false;
	        process.StartInfo.CreateNoWindow = true;
	        process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.FileName = "netsh";
            process.StartInfo.Arguments = args;
            process.Start();
            // Standard output is read fully before WaitForExit, so a full output pipe cannot block
            // netsh while this process waits on it.
            output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            // Only the exit code is returned; standard error is not redirected and so is not
            // captured.
            return process.ExitCode;        
        }
    }
}
