/*
 * Names of the WMI class, properties and methods that WmiHelper reads and invokes on network
 * adapter configuration objects, plus the two return values it counts as success.
 */
namespace Brinetra.Tools.NetworkInterfaceConfiguration
{
    public class Consts
    {
        /// <summary>
        /// WmiHelper compares these codes through ReturnCodes.Equals, where as boxed int constants
        /// they take its Int32 branch, so a returned uint of 0 or 1 both mean success.
        /// </summary>
        internal const int Successfull = 0;
        internal const int SuccessfulButRestartRequired = 1;
        internal const string ReturnValuePropertyName = "returnValue";
        internal const string ManagementClassName = "Win32_NetworkAdapterConfiguration";
        internal const string InterfaceSettingManagementPropertyName = "SettingID";
        internal const string IPAddressPropertyName = "IPAddress";
        internal const string DNSServerSearchOrderPropertyName = "DNSServerSearchOrder";
        internal const string SubnetMaskPropertyName = "SubnetMask";
        internal const string DefaultIPGatewayPropertyName = "DefaultIPGateway";
        internal const string IPSubnetPropertyName = "IPSubnet";
        internal const string DhcpEnabledPropertyName = "DHCPEnabled";
        internal const string GatewayCostMetricPropertyName = "GatewayCostMetric";
        internal const string EnableDHCP_MethodName = "EnableDHCP";
        internal const string EnableStatic_MethodName = "EnableStatic";
        internal const string SetDNSServerSearchOrder_MethodName = "SetDNSServerSearchOrder";
        internal const string SetGateways_MethodName = "SetGateways";
    }
}
