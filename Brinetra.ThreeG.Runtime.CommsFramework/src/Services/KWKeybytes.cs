namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    /// <summary>
    /// ISO 14230-2 key bytes as read little-endian (key byte 2 = 0x8F in the high byte). Key
    /// byte 1: bit 0 length in the format byte, bit 1 additional length byte, bit 2 header
    /// without addresses, bit 3 header with target and source address, bits 4/5 normal/extended
    /// timing, bit 6 set, bit 7 odd parity.
    /// </summary>
    public enum KWKeybytes : ushort
    {
        NO_INFORMATION_GIVEN = 0x8F40,
        NORMAL_NO_ADDRESSING_FORMAT_BYTE = 0x8FD5,
        NORMAL_NO_ADDRESSING_LENGTH_BYTE = 0x8FD6,
        NORMAL_NO_ADDRESSING_BOTH_LENGTH_MODES = 0x8F57,
        NORMAL_ADDRESSING_FORMAT_BYTE = 0x8FD9,
        NORMAL_ADDRESSING_LENGTH_BYTE = 0x8FDA,
        NORMAL_ADDRESSING_BOTH_LENGTH_MODES = 0x8F5B,
        NORMAL_BOTH_ADDRESS_MODES_FORMAT_BYTE = 0x8F5D,
        EXTENDED_NO_ADDRESSING_BOTH_LENGTH_MODES = 0x8F67
    }
}
