/*
 * Two interface choices; Ethernet is 0 and Wifi takes 1.
 */
namespace Brinetra.ThreeG.DataTypes.WiPort
{
    public enum NetworkInterfaces
    {
        Ethernet = 0,
        Wifi
    }
}
