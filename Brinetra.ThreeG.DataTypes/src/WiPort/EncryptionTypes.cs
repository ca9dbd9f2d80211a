/*
 * Hexadecimal codes; each mixed method shares its high byte with the first method named.
 */
namespace Brinetra.ThreeG.DataTypes.WiPort
{
    public enum EncryptionTypes
    {
        None = 0x0000,
        WEP64 = 0x0100,
        WEP128 = 0x0200,
        TKIP = 0x0303,
        TKIP_WEP = 0x0301,
        CCMP = 0x0404,
        CCMP_WEP = 0x0401,
        CCMP_TKIP = 0x0403
    }
}
