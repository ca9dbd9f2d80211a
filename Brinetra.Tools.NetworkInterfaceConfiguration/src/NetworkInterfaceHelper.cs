using System.Net;
using Brinetra.Tools.NetworkInterfaceConfiguration.Win32Api;
using System;
using System.Collections.Generic;

namespace Brinetra.Tools.NetworkInterfaceConfiguration
{
    /// <summary>
    /// This class is the entry point for using the <b>Brinetra.Tools.NetworkInterfaceHelper</b> dll.
    /// 
    /// Use any of the public methods well described in the Comments of each method.
    /// 
    /// To obtain a list of all available network interface names just invoke: GetNetworkInterfaceNames.
    /// 
    /// To obtain a <see cref="InterfaceDetails">interface</see> configuration just invoke: GetCurrentConfiguration.
    /// 
    /// To change any network interface just invoke: SetInterface, it uses netsh. Configuration detection uses IPHLPAPI and falls back to the registry if no valid configuration can be obtained from IPHLPAPI.
    /// </summary>
    public class NetworkInterfaceHelper
    {
        /// <summary>
        /// Static caches shared by every caller; GetNetworkInterfaceNames replaces them wholesale
        /// and nothing here locks them.
        /// </summary>
        private static Dictionary<string, Guid> _interfaceNames;
        private static Dictionary<Guid, InterfaceDetails> _interfaceDetails;

        public static Dictionary<string, Guid> InterfaceNames
        {
            get { return _interfaceNames; }
            internal set { _interfaceNames = value; }
        }

        public static Dictionary<Guid, InterfaceDetails> InterfaceDetails
        {
            get { return _interfaceDetails; }
            internal set { _interfaceDetails = value; }
        }


        /// <summary>
        /// Sets the network interface parameters accordingly along the lines of the InterfaceDetails.
        /// </summary>
        /// <param name="interfaceDetails">A <see cref="InterfaceDetails"/> instance containing configuration properties to be set.</param>
        /// <returns>true if setting of network interface information succeedes, or false if for instance the interface does not exist or the process could not set the required parameters.</returns>
        public static bool SetInterface(InterfaceDetails interfaceDetails)
        {
            var ret = false;
            // With Dhcp set, the address, subnet and gateway in interfaceDetails are ignored.
            if (interfaceDetails.Dhcp)
            {
                ret = SetDhcp(interfaceDetails.Name);
            }
            else
            {
                ret = SetStaticIp(
                    interfaceDetails.Name,
                    interfaceDetails.IPAddress,
                    interfaceDetails.Subnet,
                    interfaceDetails.Gateway);
            }
            return ret;
        }


        /// <summary>
        /// Sets the network interface identified by <b>interfaceName</b> to be using DHCP.
        /// </summary>
        /// <param name="interfaceName">The network interface name identifying the network interface, this parameter can be obtained by inovking GetNetworkInterfaceNames.</param>
        /// <returns>true if setting of network interface information succeedes, or false if for instance the interface does not exist or the process could not set the required parameters.</returns>
        public static bool SetDhcp(string interfaceName)
        {
            return NetShellHelper.SetDhcp(interfaceName);
        }


        /// <summary>
        /// Sets the network interface identified by <b>interfaceName</b> with the <b>ipAddress</b>, <b>subnetmask</b> and <b>gateway</b> parameters. Typically gateway is <b>IPAddress.Any</b> (default).
        /// </summary>
        /// <param name="interfaceName">The network interface name identifying the network interface, this parameter can be obtained by inovking GetNetworkInterfaceNames.</param>
        /// <param name="ipAddress">An <b>IPAddress</b> instance.</param>
        /// <param name="subnetmask">An <b>IPAddress</b> instance.</param>
        /// <param name="gateway">An <b>IPAddress</b> instance, typically this parameter should be <b>IPAddress.Any</b></param>
        /// <returns>true if setting of network interface information succeedes, or false if for instance the interface does not exist or the process could not set the required parameters.</returns>
        public static bool SetStaticIp(string interfaceName, IPAddress ipAddress, IPAddress subnetmask, IPAddress gateway)
        {
            return NetShellHelper.SetStaticIp(interfaceName, ipAddress, subnetmask, gateway);
        }


        /// <summary>
        /// Gets an <see cref="InterfaceDetails"/> instance containing the most recent configuration information of the network interface identified by <paramref name="interfaceName"/>.
        /// </summary>
        /// <param name="interfaceName">The network interface name identifying the network interface.</param>
        /// <returns>A <see cref="InterfaceDetails"/> instance or null if the network interface cannot be found.</returns>
        public static InterfaceDetails GetCurrentConfiguration(string interfaceName)
        {
            // The caches are refilled on every call, so the details are the adapter's current
            // ones, not those of an earlier enumeration.
            GetNetworkInterfaceNames();

            InterfaceDetails details = null;

            // Names are matched exactly and with case; an unknown name returns null.
            if (InterfaceNames.ContainsKey(interfaceName))
            {
                var interfaceId = InterfaceNames[interfaceName];

                // IPHLPAPI data is used only if both address and subnet are real values; otherwise
                // the registry is read instead.
                if (InterfaceDetailsValid(interfaceId))
                {
                    details = InterfaceDetails[interfaceId];
                }
                else
                {
                    var regHelper = new RegistryHelper(interfaceId);
                    details = regHelper.GetCurrentConfiguration();
                }
                
            }
            return details;
        }


        /// <summary>
        /// Obtains an array containing all interface names on the machine on which this method is invoked.
        /// 
        /// This method uses IPHLPAPI to obtain the list of interface names; GetCurrentConfiguration falls back to registry based detection of interface configuration if IPHLPAPI gives no valid configuration.
        /// </summary>
        /// <returns>An array containing all configured network interface names.</returns>
        public static string[] GetNetworkInterfaceNames()
        {
            InterfaceNames = new Dictionary<string, Guid>();
            InterfaceDetails = IpHlpApiHelper.GetInterfaceDetails();

            foreach (var item in InterfaceDetails)
            {
                // Add throws ArgumentException if two adapters report the same name.
                InterfaceNames.Add(item.Value.Name,item.Key);
            }
            var ret = new string[InterfaceNames.Count];
            InterfaceNames.Keys.CopyTo(ret, 0);

            return ret;
        }


        private static bool InterfaceDetailsValid(Guid interfaceId)
        {
            // Indexing assumes the Guid is in InterfaceDetails, which holds whenever both caches
            // come from the same GetNetworkInterfaceNames call.
            return (InterfaceDetails != null) && ((InterfaceDetails[interfaceId].IPAddress != null) && !InterfaceDetails[interfaceId].IPAddress.Equals(IPAddress.Any)) && ((InterfaceDetails[interfaceId].Subnet != null) && !InterfaceDetails[interfaceId].Subnet.Equals(IPAddress.Any));
        }
    }
}
