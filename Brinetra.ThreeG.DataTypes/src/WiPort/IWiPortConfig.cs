/*
 * Declares settings as get-set properties for IP addressing, the wireless radio link and security,
 * typed mostly by the enums in the same namespace.
 */
using System.Net;

namespace Brinetra.ThreeG.DataTypes.WiPort
{
    public interface IWiPortConfig
    {
        /// <summary>
        /// IPAddress can hold IPv4 or IPv6 values, so the type alone does not restrict the family.
        /// </summary>
        IPAddress IPAddress { get; set; }
        IPAddress SubnetMask { get; set; }
        IPAddress Gateway { get; set; }
        byte Channel { get; set; }
        string SSID { get; set; }
        NetworkInterfaces NetworkInterface { get; set; }
        TxPowerLevels TxPowerLevel { get; set; }
        TxDataRates TxDataRate { get; set; }
        bool AutoRate { get; set; }
        bool PowerManagementEnable { get; set; }
        NetworkTypes NetworkType { get; set; }
        NetworkSecurtyTypes SecurityType { get; set; }
        AuthenicationTypes Authentication { get; set; }
        EncryptionTypes EncryptionMethod { get; set; }
        bool DHCP { get; set; }
        string DhcpHostName { get; set; }
        byte[] EncryptionKey { get; set; }
        string PassPhrase { get; set; }
        bool KeyIsPassphrase { get; set; }

    }
}
