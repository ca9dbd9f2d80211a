/*
 * Configures and reads adapters through WMI instances of Win32_NetworkAdapterConfiguration,
 * locating the target by comparing each instance's SettingID Guid with the one mapped to the given
 * connection name. The static name-to-Guid map is shared state: GetNetworkInterfaceNames rebuilds
 * it, while GetInterfaceId fills it only on first use, so adapters added later stay unknown until
 * GetNetworkInterfaceNames is called again. The set methods invoke WMI methods in sequence and
 * report success when the last code obtained is 0 or 1.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Net;


namespace Brinetra.Tools.NetworkInterfaceConfiguration
{
    /// <summary>
    /// An alternative implementation based on WMI, it is not used by the public methods of this library.
    /// </summary>
    internal class WmiHelper
    {
        /// <summary>
        /// Maps connection names, as read from the registry, to adapter Guids; null until first
        /// filled.
        /// </summary>
        private static Dictionary<string, Guid> _interfaces;

        public static Dictionary<string, Guid> Interfaces
        {
            get { return _interfaces; }
            internal set { _interfaces = value; }
        }
                
        
        /// <summary>
        /// Calls EnableDHCP on the first instance whose SettingID matches, followed by
        /// SetDNSServerSearchOrder with a null search order unless the code check stops it.
        /// </summary>
        public static bool SetDhcp(string interfaceName)
        {
            var interfaceId = GetInterfaceId(interfaceName);
            ReturnCodes ret = null;
            var id = Guid.Empty;
            var mainClass = new ManagementClass(Consts.ManagementClassName);

            ManagementBaseObject dnsmethod = null;
            foreach (ManagementObject mObj in mainClass.GetInstances())
            {
                var interfaceGuid = mObj[Consts.InterfaceSettingManagementPropertyName] as String;
                // new Guid accepts the SettingID text with or without braces; a null SettingID
                // makes it throw ArgumentNullException.
                id = new System.Guid(interfaceGuid);
                if (interfaceId.Equals(id))
                {
                    ret = new ReturnCodes(mObj.InvokeMethod(Consts.EnableDHCP_MethodName, null, null)[Consts.ReturnValuePropertyName]);
                    if (!ret.Code.Equals(0))
                    {
                        break;
                    }
                    dnsmethod = mObj.GetMethodParameters(Consts.SetDNSServerSearchOrder_MethodName);
                    dnsmethod[Consts.DNSServerSearchOrderPropertyName] = null;
                    ret = new ReturnCodes(mObj.InvokeMethod(Consts.SetDNSServerSearchOrder_MethodName, dnsmethod, null)[Consts.ReturnValuePropertyName]);
                    break;
                }
            }

            return ret.Equals(Consts.Successfull) || ret.Equals(Consts.SuccessfulButRestartRequired);
        }
        
        
        /// <summary>
        /// Sets address and mask through EnableStatic, each as a one-element string array, then
        /// adds the gateway with cost metric 1 through SetGateways.
        /// </summary>
        public static bool SetStaticIp(string interfaceName, IPAddress ipAddress, IPAddress subnetmask, IPAddress gateway)
        {
            var interfaceId = GetInterfaceId(interfaceName);
            ReturnCodes ret = null;
            var mainClass = new ManagementClass(Consts.ManagementClassName);
            ManagementBaseObject method = null;
            ManagementBaseObject gtmethod = null;
            foreach (ManagementObject mObj in mainClass.GetInstances())
            {
                var interfaceGuid = mObj[Consts.InterfaceSettingManagementPropertyName] as String;
                var id = new System.Guid(interfaceGuid);
                if (interfaceId.Equals(id))
                {
                    method = mObj.GetMethodParameters(Consts.EnableStatic_MethodName);
                    method[Consts.IPAddressPropertyName] = new string[] { ipAddress.ToString() };
                    method[Consts.SubnetMaskPropertyName] = new string[] { subnetmask.ToString() };
                    ret = new ReturnCodes(mObj.InvokeMethod(Consts.EnableStatic_MethodName, method, null)[Consts.ReturnValuePropertyName]);
                    // Only an exact 0 from EnableStatic goes on to the gateway step; a 1 (restart
                    // required) stops here yet still yields true below, and a null or
                    // IPAddress.Any gateway means no gateway is set.
                    if ((!ret.Equals(Consts.Successfull)) || (gateway == null) || gateway.Equals(IPAddress.Any))
                    {
                        break;
                    }
                    gtmethod = mObj.GetMethodParameters(Consts.SetGateways_MethodName);
                    gtmethod[Consts.DefaultIPGatewayPropertyName] = new string[] { gateway.ToString() };
                    gtmethod[Consts.GatewayCostMetricPropertyName] = new int[] { 1 };
                    ret = new ReturnCodes(mObj.InvokeMethod(Consts.SetGateways_MethodName, gtmethod, null)[Consts.ReturnValuePropertyName]);
                    break;
                }
            }

            return ret.Equals(Consts.Successfull) || ret.Equals(Consts.SuccessfulButRestartRequired);
        }
        
        
        /// <summary>
        /// Reads the first entry of the IPAddress, IPSubnet and DefaultIPGateway arrays and the
        /// DHCPEnabled flag from the matching instance; each address is null when its array is
        /// missing, empty or unparsable.
        /// </summary>
        public static InterfaceDetails GetCurrentConfiguration(string interfaceName)
        {
            var interfaceId = GetInterfaceId(interfaceName);
            InterfaceDetails id = null;
            
            IPAddress ipaddress = null;
            IPAddress subnet = null;
            IPAddress gateway = null;
            bool enableDhcp = false;
                
            var mainClass = new ManagementClass(Consts.ManagementClassName);
            foreach (ManagementObject mObj in mainClass.GetInstances())
            {
                var interfaceGuid = mObj[Consts.InterfaceSettingManagementPropertyName] as String;
                var id2 = new System.Guid(interfaceGuid);
                if (interfaceId.Equals(id2))
                {
                    ipaddress = UnravelIPAddress(mObj, Consts.IPAddressPropertyName);
                    subnet = UnravelIPAddress(mObj, Consts.IPSubnetPropertyName);
                    gateway = UnravelIPAddress(mObj, Consts.DefaultIPGatewayPropertyName);
                    enableDhcp = (bool)mObj[Consts.DhcpEnabledPropertyName];
                    break;
                }
            }
            if ((ipaddress != IPAddress.Any) && (subnet != IPAddress.Any))
            {
                id = new InterfaceDetails();
                id.IPAddress = ipaddress;
                id.Subnet = subnet;
                id.Gateway = gateway;
                id.Dhcp = enableDhcp;
            }

            return id;
        }
        
        
        /// <summary>
        /// Rebuilds the map from every instance that has an IPAddress value, naming each by its
        /// registry connection name; Dictionary.Add throws if two adapters share a name or a name
        /// is null.
        /// </summary>
        public static string[] GetNetworkInterfaceNames()
        {
            _interfaces = new Dictionary<string, Guid>();
            var mainClass = new ManagementClass(Consts.ManagementClassName);
            foreach (ManagementObject mObj in mainClass.GetInstances())
            {
                if (mObj[Consts.IPAddressPropertyName] != null)
                {
                    var tgt = mObj[Consts.InterfaceSettingManagementPropertyName] as String;
                    var id2 = new System.Guid(tgt);
                    var name = RegistryHelper.GetInterfaceName(tgt);
                    _interfaces.Add(name, id2);
                }
            }
            var ret = new string[_interfaces.Count];
            _interfaces.Keys.CopyTo(ret,0);
            return ret;
        }
        
        
        /// <summary>
        /// Fills the map on first use only; a name not in it makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        internal static Guid GetInterfaceId(string interfaceName)
        {
            if (_interfaces == null)
            {
                GetNetworkInterfaceNames();
            }
            return (Guid)_interfaces[interfaceName];
        }
        
        
        /// <summary>
        /// Returns the first element parsed as an address, or null when the property is not a
        /// string array, is empty, or its first element is empty or not an address.
        /// </summary>
        private static IPAddress UnravelIPAddress(ManagementObject mObj, string propertyName)
        {
            IPAddress ipaddress = null;
            var ips = mObj[propertyName] as string[];
            if (ips != null)
            {
                if (ips.Length > 0)
                {
                    var ip = ips[0];
                    if (!String.IsNullOrEmpty(ip))
                    {
                        IPAddress.TryParse(ip, out ipaddress);
                    }
                }
            }
            return ipaddress;
        }
        
    }
}
