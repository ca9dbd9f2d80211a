/*
 * Contract to connect to, check and reconnect a wireless link by SSID, with each call returning
 * success as a bool.
 */
namespace Brinetra.ThreeG.Utilities
{
    public interface IWLANHelper
    {
        bool ConnectToInterface(string VCI_SSID);
        bool IsConnectToInterface(string VCI_SSID, string laptopDeviceDescription);
        bool ReConnectToInterface(string VCI_SSID, string laptopDeviceDescription);
    }
}
