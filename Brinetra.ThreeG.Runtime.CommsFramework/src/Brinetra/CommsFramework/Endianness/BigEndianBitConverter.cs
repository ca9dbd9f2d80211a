using System;

namespace Brinetra.CommsFramework.Endianness
{
    /// <summary>
    /// Converts base data types to an array of bytes, and an array of bytes to base
    /// data types, in a big-endian format.
    /// </summary>
    public sealed class BigEndianBitConverter : EndianBitConverter
    {
        /// <summary>
        /// Indicates the endianness of the converter.
        /// </summary>
        /// <returns>Always false, indicating this converter is big-endian.</returns>
        public sealed override bool IsLittleEndian()
        {
            return false;
        }

        /// <summary>
        /// Indicates the endianness of the converter.
        /// </summary>
        public sealed override Endianness Endianness
        {
            get { return Endianness.BigEndian; }
        }

        /// <summary>
        /// Base implementation of Int64 version.
        /// </summary>
        protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
        {
            // The last byte of the range gets the least significant byte; for example 0x1234 with
            // bytes 2 writes 0x12 at index and 0x34 at index+1.
            int endOffset = index + bytes - 1;

            for (int i = 0; i < bytes; i++)
            {
                // Any bits above bytes*8 are dropped, so a value that does not fit is cut down to
                // its low bytes.
                buffer[endOffset - i] = (byte)(value & 0xff);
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
                // The first byte is the most significant. With fewer than 8 bytes there is no sign
                // extension, so {0xFF, 0xFE} gives 65534, not -2.
                ret = (ret << 8) | buffer[startIndex + i];
            }
            return ret;
        }
    }
}
