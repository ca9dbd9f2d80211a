/*
 * Intel HEX record type byte values, from 0x00 for data through 0x05 for start linear address.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.IntelHex
{
    public enum HexRecordType
    {
        DataRecord = 0x00,
        EndOfFileRecord = 0x01,
        ExtendedSegmentAddressRecord = 0x02,
        StartSegmentAddressRecord = 0x03,
        ExtendedLinearAddressRecord = 0x04,
        StartLinearAddressRecord = 0x05
    }
}
