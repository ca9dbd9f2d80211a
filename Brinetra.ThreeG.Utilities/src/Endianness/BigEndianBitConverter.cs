using System;

namespace Brinetra.ThreeG.Utilities.Endianness
{
    /// <summary>
    /// BigEndianConverter that should be used when writing computer generated data to an IDDSS file
    /// </summary>
    public sealed class BigEndianBitConverter : EndianBitConverter
    {
        /// <summary>
        /// Indicates whether this converter is little-endian.
        /// </summary>
        /// <returns>A Boolean value that is true if this converter is little-endian; false otherwise</returns>
        public sealed override bool IsLittleEndian()
        {
            return false;
        }

        /// <summary>
        /// Gets the endianness of this converter
        /// </summary>
        /// <returns>Endianness.BigEndian</returns>
        public sealed override Endianness Endianness
        {
            get { return Endianness.BigEndian; }
        }

        /// <summary>
        /// Copies the given number of bytes from value to buffer, starting at index.
        /// </summary>
        /// <param name="value">The value to copy</param>
        /// <param name="bytes">The number of bytes to copy</param>
        /// <param name="buffer">The buffer to copy the bytes into</param>
        /// <param name="index">The index to start at</param>
        protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
        {
            // Bytes are written most significant first, filling from the end backwards. For value
            // 0x1234 with 2 bytes at index 0, buffer[0] is 0x12 and buffer[1] is 0x34. Bytes above
            // the requested count are dropped.
            int endOffset = index + bytes - 1;
            for (int i = 0; i < bytes; i++)
            {
                buffer[endOffset - i] = unchecked((byte)(value & 0xFF));
                value >>= 8;
            }
        }

        /// <summary>
        /// Returns a value built from the specified number of bytes from the given buffer,
        /// starting at index.
        /// </summary>
        /// <param name="buffer">The data in byte array format</param>
        /// <param name="startIndex">Offset into the array at which to start</param>
        /// <param name="bytesToConvert">The number of bytes to convert</param>
        /// <returns></returns>
        protected override long FromBytes(byte[] buffer, int startIndex, int bytesToConvert)
        {
            long ret = 0;
            for (int i = 0; i < bytesToConvert; i++)
            {
                // Each byte shifts in below the previous ones, so {0x12, 0x34} gives 0x1234. Fewer
                // than 8 bytes are never sign-extended: {0xFF} gives 255.
                ret = unchecked((ret << 8) | buffer[startIndex + i]);
            }
            return ret;
        }
    }
}
