using System;

namespace Brinetra.CommsFramework.Endianness
{
    /// <summary>
    /// Converts base data types to an array of bytes, and an array of bytes to base
    /// data types, in a little-endian format.
    /// </summary>
    public sealed class LittleEndianBitConverter : EndianBitConverter
    {
        /// <summary>
        /// Indicates the endianness of the converter.
        /// </summary>
        public sealed override bool IsLittleEndian()
        {
            return true;
        }

        /// <summary>
        /// Indicates the endianness of the converter.
        /// </summary>
        public sealed override Endianness Endianness
        {
            get { return Endianness.LittleEndian; }
        }

        /// <summary>
        /// Base implementation of Int64 version.
        /// </summary>
        protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
        {
            for (int i = 0; i < bytes; i++)
            {
                // The least significant byte goes to the lowest index; for example 0x1234 with
                // bytes 2 writes 0x34 then 0x12. Bits above bytes*8 are dropped.
                buffer[i + index] = (byte)(value & 0xff);
                value >>= 8;
            }
        }

        /// <summary>
        /// Base implementation of Int64 version.
        /// </summary>
        protected override long FromBytes(byte[] buffer, int startIndex, int bytesToConvert)
        {
            long ret = 0;
            for (int i = 0; i < bytesToConvert; i++)
            {
                // Reads from the last byte back to the first, so {0x34, 0x12} gives 0x1234. Fewer
                // than 8 bytes are not sign-extended.
                ret = (ret << 8) | buffer[startIndex + bytesToConvert - 1 - i];
            }
            return ret;
        }
    }
}
