/*
 * Holds an Intel hex record that HexRecord.Create builds for the data type, parsing its
 * colon-prefixed ASCII text into fields and a calculated checksum.
 */
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Endianness;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.IntelHex
{
    public class DataRecord : HexRecord
    {
        public DataRecord(string hexRecord) : base(hexRecord)
        {
            if (hexRecord[0] == ':')
            {
                hexRecord = hexRecord.Remove(0, 1);
            }

            var hexRecordBytes = ConvertASCIITextToBytes(hexRecord);

            Parse(hexRecordBytes);

            CalculatedChecksum = CalculateChecksum(hexRecordBytes);
        }

        /// <summary>
        /// Uses the 16-bit Offset field as the address and always returns no error.
        /// </summary>
        public Error GetAddress(out uint address)
        {
            address = Offset;

            return null;
        }
    }
}
