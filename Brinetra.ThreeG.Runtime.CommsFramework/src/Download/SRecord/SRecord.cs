using System;
using Brinetra.ThreeG.Utilities.Conversion;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.SRecord
{
    /// <summary>
    /// Motorola S-record types.
    /// </summary>
    public enum SRecordType
    {
        S0, S1, S2, S3, S4, S5, S6, S7, S8, S9
    }

    /// <summary>
    /// One S-record line: "S", the type digit, the byte count, then address, data and checksum
    /// as hexadecimal pairs.
    /// </summary>
    public class SRecord
    {
        protected SRecord(SRecordType type, byte[] bytes)
        {
            Type = type;
            Bytes = bytes;
        }

        public SRecordType Type { get; private set; }

        /// <summary>
        /// The bytes after the count: address, data and checksum.
        /// </summary>
        protected byte[] Bytes { get; private set; }

        public bool IsTerminationRecord()
        {
            return Type == SRecordType.S7 || Type == SRecordType.S8 || Type == SRecordType.S9;
        }

        /// <summary>
        /// Parses a record; S1-S3 give a DataRecord. Throws FormatException on a bad count or
        /// checksum.
        /// </summary>
        public static SRecord Create(string text)
        {
            SRecordType type = (SRecordType)(text[1] - '0');
            int count = ConvertUtil.ToByte(text.Substring(2, 2));
            if (text.Length < 4 + (count * 2))
            {
                throw new FormatException("S-record shorter than its count: " + text);
            }

            byte[] bytes = ConvertUtil.ToByteArray(text.Substring(4, count * 2));
            int sum = count;
            for (int i = 0; i < count - 1; i++)
            {
                sum += bytes[i];
            }

            if ((byte)~sum != bytes[count - 1])
            {
                throw new FormatException("S-record checksum error: " + text);
            }

            switch (type)
            {
                case SRecordType.S1:
                case SRecordType.S2:
                case SRecordType.S3:
                    return new DataRecord(type, bytes);
                default:
                    return new SRecord(type, bytes);
            }
        }
    }

    /// <summary>
    /// An S1, S2 or S3 record: a 2, 3 or 4-byte address and its data.
    /// </summary>
    public class DataRecord : SRecord
    {
        internal DataRecord(SRecordType type, byte[] bytes)
            : base(type, bytes)
        {
            int addressLength = (int)type + 1;
            uint address = 0;
            for (int i = 0; i < addressLength; i++)
            {
                address = (address << 8) | bytes[i];
            }

            Address = address;
            Data = new byte[bytes.Length - addressLength - 1];
            Array.Copy(bytes, addressLength, Data, 0, Data.Length);
        }

        public uint Address { get; private set; }

        public byte[] Data { get; private set; }
    }
}
