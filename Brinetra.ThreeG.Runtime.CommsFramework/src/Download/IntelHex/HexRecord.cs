using System;
using System.Globalization;
using System.IO;
using System.Text;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities.Endianness;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.IntelHex
{
    /// <summary>
    ///     Models an Intel hex format record with fields for the record offset,
    ///     type, length, and checksum values along with a payload(data) field that
    ///     could be zero or more bytes.
    /// </summary>
    public class HexRecord
    {
        /// <summary>
        /// Expects a record with or without a leading ':'. An empty string throws
        /// IndexOutOfRangeException.
        /// </summary>
        public HexRecord(string hexRecord)
        {
            if (hexRecord[0] == ':')
            {
                hexRecord = hexRecord.Remove(0, 1);
            }

            var hexRecordBytes = ConvertASCIITextToBytes(hexRecord);

            // The Error returned by Parse is discarded, so a malformed record still builds an
            // object whose fields are only partly set.
            Parse(hexRecordBytes);

            CalculatedChecksum = CalculateChecksum(hexRecordBytes);
        }

        /// <summary>
        ///     Number of bytes of data in the record.
        /// </summary>
        public byte Length { get; set; }

        /// <summary>
        ///     The 16-bit offset for where the payload(data) of the record should be loaded in memory.
        /// </summary>
        public ushort Offset { get; set; }

        /// <summary>
        ///     The record type of this record.
        /// </summary>
        public HexRecordType Type { get; set; }

        /// <summary>
        ///     Array of data captured from input file
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        ///     The checksum value read from the input record
        /// </summary>
        public byte Checksum { get; set; }


        /// <summary>
        ///     The calculated checksum value for the capture data
        /// </summary>
        public byte CalculatedChecksum { get; set; }

        public virtual bool IsDataRecord()
        {
            return false;
        }

        public virtual bool IsEndOfFileRecord()
        {
            return false;
        }

        public virtual bool IsExtendedSegmentAddressRecord()
        {
            return false;
        }

        public virtual bool IsStartSegmentAddressRecord()
        {
            return false;
        }

        public virtual bool IsExtendedLindearAddressRecord()
        {
            return false;
        }

        public virtual bool IsStartLinearAddressRecord()
        {
            return false;
        }

        /// <summary>
        ///     Parse the hex data bytes into a data record.
        /// </summary>
        /// <param name="charBytes">The array of byes representing the hex file record</param>
        /// <returns>
        ///     null if success else error.
        /// </returns>
        public Error Parse(byte[] charBytes)
        {
            Error error = null;

            // Fields are read in file order: length, offset, type, data, checksum. Each field is 2
            // ASCII characters per byte, so the order and the widths must match the record layout.
            var stream = new MemoryStream(charBytes);

            var reader = new EndianBinaryReader(EndianBitConverter.Big, stream);

            error = GetLength(reader);

            if (error == null)
            {
                error = GetOffset(reader);

                if (error == null)
                {
                    error = GetType(reader);

                    if (error == null)
                    {
                        // Length must be read first because it sets how many data characters to
                        // consume.
                        error = GetData(reader, Length);

                        if (error == null)
                        {
                            error = GetChecksum(reader);
                        }
                    }
                }
            }

            return error;
        }

        protected byte[] ConvertASCIITextToBytes(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);

            return bytes;
        }

        /// <summary>
        ///     Calculate the checksum of the record and return
        ///     the result.
        /// </summary>
        /// <returns>
        ///     byte calculated checksum value
        /// </returns>
        protected byte CalculateChecksum(byte[] charBytes)
        {
            // Convert pairs of ASCII hex characters into their byte values

            var charBytesA = ConvertASCIICharsToBytes(charBytes);
            UInt32 sum = 0;

            // Every byte except the last, which is the stored checksum, is summed. That covers
            // length, offset, type and data.
            for (var idx = 0; idx < charBytesA.Length - 1; ++idx)
            {
                sum += charBytesA[idx];
            }

            // Two's complement of the low byte. For example, a sum of 0x1C4 gives
            // (byte)(0x100-0x1C4), which is 0x3C.
            var checksum = (byte) (0x100 - sum);

            return checksum;
        }

        protected Error GetLength(EndianBinaryReader reader)
        {
            Error error = null;

            try
            {
                var bytes = reader.ReadBytes(2);
                Length = (byte) ConvertASCIICharsToInt(bytes);
            }

            catch (Exception e)
            {
                error = new Error(e, ErrorLevel.CRITICAL, ErrorNumberType.HEX_RECORD_PARSE_ERROR, "Exception obtaining record length", "");
            }

            return error;
        }

        protected Error GetOffset(EndianBinaryReader reader)
        {
            Error error = null;

            try
            {
                var bytes = reader.ReadBytes(4);
                Offset = (ushort) ConvertASCIICharsToInt(bytes);
            }

            catch (Exception e)
            {
                error = new Error(e, ErrorLevel.CRITICAL, ErrorNumberType.HEX_RECORD_PARSE_ERROR, "Exception obtaining record Offset", "");
            }

            return error;
        }

        protected Error GetType(EndianBinaryReader reader)
        {
            Error error = null;

            try
            {
                var bytes = reader.ReadBytes(2);
                Type = (HexRecordType) ConvertASCIICharsToInt(bytes);
            }

            catch (Exception e)
            {
                error = new Error(e, ErrorLevel.CRITICAL, ErrorNumberType.HEX_RECORD_PARSE_ERROR, "Exception obtaining record Type", "");
            }

            return error;
        }

        protected Error GetData(EndianBinaryReader reader, byte length)
        {
            Error error = null;

            try
            {
                // If the line is short, ReadBytes returns fewer characters, and Data comes out
                // shorter than Length without an error.
                var bytes = reader.ReadBytes(length*2);
                Data = ConvertASCIICharsToBytes(bytes);
            }

            catch (Exception e)
            {
                error = new Error(e, ErrorLevel.CRITICAL, ErrorNumberType.HEX_RECORD_PARSE_ERROR, "Exception obtaining record Data", "");
            }

            return error;
        }

        protected Error GetChecksum(EndianBinaryReader reader)
        {
            Error error = null;

            try
            {
                var bytes = reader.ReadBytes(2);
                Checksum = (byte) ConvertASCIICharsToInt(bytes);
            }

            catch (Exception e)
            {
                error = new Error(e, ErrorLevel.CRITICAL, ErrorNumberType.HEX_RECORD_PARSE_ERROR, "Exception obtaining record Checksum", "");
            }

            return error;
        }

        public static HexRecord Create(string hexRecord)
        {
            switch (GetRecordType(hexRecord))
            {
                case HexRecordType.DataRecord:
                    return new DataRecord(hexRecord);

                case HexRecordType.EndOfFileRecord:
                    return new EndOfFileRecord(hexRecord);

                case HexRecordType.ExtendedLinearAddressRecord:
                    return new ExtendedLinearAddressRecord(hexRecord);

                case HexRecordType.ExtendedSegmentAddressRecord:
                    return new ExtendedSegmentAddressRecord(hexRecord);

                case HexRecordType.StartLinearAddressRecord:
                    return new StartLinearAddressRecord(hexRecord);

                case HexRecordType.StartSegmentAddressRecord:
                    return new StartSegmentAddressRecord(hexRecord);

                default:
                    break;
            }

            return null;
        }


        /// <summary>
        ///     Convert an arry of ASCII bypes into their equivalent Byte values.
        /// </summary>
        /// <param name="ascii">
        ///     the array of ASCII bytes
        /// </param>
        /// <returns>
        ///     an array of bytes containing the equivalent byte values for the ASCII character pairs
        /// </returns>

        protected byte[] ConvertASCIICharsToBytes(byte[] ascii)
        {
            // Rounding up allows an odd count, but an odd count makes ascii[idx + 1] throw on the
            // last pair.
            var converted = new byte[(ascii.Length + 1)/2];

            var outIndex = 0;

            for (var idx = 0; idx < ascii.Length; idx += 2)
            {
                var input = new byte[2];

                input[0] = ascii[idx];
                input[1] = ascii[idx + 1];

                converted[outIndex] = (byte) ConvertASCIICharsToInt(input);

                outIndex++;
            }

            return converted;
        }

        /// <summary>
        ///     Convert an array of characters/numbers representing the hex digits of the offset,
        ///     data type, number of data bytes, data, and checksum bytes of a hex record into the
        ///     base 10 equivalent values.
        /// </summary>
        /// <param name="bytes">
        ///     Array of bytes representing a hex number.
        /// </param>
        /// <returns>
        ///     Unit32 representing the base 10 equivalent value for the the input byte hex array.
        /// </returns>
        protected static uint ConvertASCIICharsToInt(byte[] bytes)
        {
            // uint.Parse with HexNumber accepts upper or lower case digits. A non-hex character
            // throws FormatException, which the Get* callers catch.
            return uint.Parse(
                Encoding.UTF8.GetString(bytes, 0, bytes.Length),
                NumberStyles.HexNumber
            );
        }


        public bool IsChecksumValid()
        {
            // This is only meaningful after Parse and CalculateChecksum have both run, which the
            // constructors do.
            return CalculatedChecksum == Checksum;
        }

        /// <summary>
        ///     Return the record type of the record string passed in.
        ///     Will NOT modify the hexRecord parameter.
        /// </summary>
        /// <param name="hexRecord">
        ///     Input hex record to interpret.
        /// </param>
        /// <returns>
        ///     Enum representing the HexRecordType.
        /// </returns>
        private static HexRecordType GetRecordType(string hexRecord)
        {
            var temp = new byte[2];

            var stream = new MemoryStream(Encoding.UTF8.GetBytes(hexRecord));
            var reader = new EndianBinaryReader(EndianBitConverter.Big, stream);
            // Skips the ':', 2 length characters and 4 offset characters, so the input must still
            // carry its ':' prefix. Without it, the type is read from the wrong position.
            reader.ReadBytes(7);

            temp[0] = reader.ReadByte();
            temp[1] = reader.ReadByte();

            // A value not listed in HexRecordType is cast anyway, and Create then returns null for
            // it.
            return (HexRecordType) ConvertASCIICharsToInt(temp);
        }
    }
}
