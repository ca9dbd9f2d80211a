/*
 * Security choices numbered 0 to 3, with None as default.
 */
namespace Brinetra.ThreeG.DataTypes.WiPort
{
    public enum NetworkSecurtyTypes
    {
        None = 0,
        Wep,
        Wpa,
        Wpa2
    }
}
