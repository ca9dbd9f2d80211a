/*
 * Byte-sized decoder kinds numbered 0 to 3; Numeric is the default.
 */
namespace Brinetra.ThreeG.DataTypes
{
    public enum DecoderType : byte
    {
        Numeric = 0x00,
        ASCII = 0x01,
        Hex = 0x02,
        AssignedString = 0x03
    }
}
