/*
 * Holds the Intel hex end-of-file record that HexRecord.Create builds; its constructor strips the
 * colon, parses the fields and stores the calculated checksum, and the class adds no members.
 */
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities.Endianness;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.IntelHex
{
    public class EndOfFileRecord : HexRecord
    {
        public EndOfFileRecord(string hexRecord) : base(hexRecord)
        {
            if (hexRecord[0] == ':')
            {
                hexRecord = hexRecord.Remove(0, 1);
            }

            var hexRecordBytes = ConvertASCIITextToBytes(hexRecord);

            Parse(hexRecordBytes);

            CalculatedChecksum = CalculateChecksum(hexRecordBytes);
        }
    }
}
