/*
 * Holds a start linear address record and assembles its four payload bytes into one 32-bit
 * address. GetAddress is protected, reads Data that Parse fills during construction, and reports
 * problems as an Error instead of throwing.
 */
using System;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Endianness;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.IntelHex
{
    public class StartLinearAddressRecord : HexRecord
    {
        public StartLinearAddressRecord(string hexRecord) : base(hexRecord)
        {
            if (hexRecord[0] == ':')
            {
                hexRecord = hexRecord.Remove(0, 1);
            }

            var hexRecordBytes = ConvertASCIITextToBytes(hexRecord);

            Parse(hexRecordBytes);

            CalculatedChecksum = CalculateChecksum(hexRecordBytes);
        }

        protected Error GetAddress(out uint address)
        {
            Error error = null;
            address = 0;
            try
            {
                if (Data.Length == 4)
                {
                    // Bytes combine big-endian, so {0x00, 0x01, 0x02, 0x03} gives 0x00010203.
                    address = (uint) ((Data[0] << 24) + (Data[1] << 16) + (Data[2] << 8) + Data[3]);
                }
                else
                {
                    // Any payload length other than four leaves address at 0 and returns this
                    // error.
                    error = new Error(null, ErrorLevel.CRITICAL, ErrorNumberType.HEX_RECORD_PARSE_ERROR,
                        "Incorrect Data length for Address", $"Address = 0x{address:X}");
                }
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
