/*
 * Holds an extended linear address record and turns its two payload bytes into the upper half of a
 * 32-bit address. GetAddress reads Data, which Parse fills during construction, and reports
 * problems as an Error instead of throwing.
 */
using System;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Endianness;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.IntelHex
{
    public class ExtendedLinearAddressRecord : HexRecord
    {
        public ExtendedLinearAddressRecord(string hexRecord) : base(hexRecord)
        {
            if (hexRecord[0] == ':')
            {
                hexRecord = hexRecord.Remove(0, 1);
            }

            var hexRecordBytes = ConvertASCIITextToBytes(hexRecord);

            Parse(hexRecordBytes);

            CalculatedChecksum = CalculateChecksum(hexRecordBytes);
        }

        public Error GetAddress(out uint address)
        {
            Error error = null;
            ushort finalvalue = 0;
            address = 0;

            try
            {
                if (Data.Length == 2)
                {
                    // The payload is big-endian, so {0x12, 0x34} gives 0x1234.
                    finalvalue = (ushort) ((Data[0] << 8) + Data[1]);
                }
                else
                {
                    error = new Error(null, ErrorLevel.CRITICAL, ErrorNumberType.HEX_RECORD_PARSE_ERROR,
                        "Incorrect Data length for Address", $"Address = 0x{address:X}");
                }

                // This also runs after a length error, where finalvalue is still 0 so address
                // stays 0; otherwise 0x1234 becomes 0x12340000.
                address = (uint) finalvalue << 16;
            }

            catch (Exception e)
            {
                // A null Data surfaces here as a caught exception.
                error = new Error(e, ErrorLevel.CRITICAL, ErrorNumberType.HEX_RECORD_PARSE_ERROR, "Exception in GetAddress", "");
            }

            return error;
        }
    }
}
