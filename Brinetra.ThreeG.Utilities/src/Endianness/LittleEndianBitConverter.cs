namespace Brinetra.ThreeG.Utilities.Endianness
{
    /// <summary>
    /// Equivalent of System.BitConverter, but with little-endian byte order.
    /// This class is used to convert a byte array to a value type
    /// such as Single, int, or ulong, as well as back again.
    /// </summary>
    public sealed class LittleEndianBitConverter : EndianBitConverter
    {
        /// <summary>
        /// Indicates the byte order ("endianness") in which data is converted using this class.
        /// </summary>
        /// <remarks>
        /// Different computer architectures store data using different byte orders. "Big-endian"
        /// means the most significant byte is on the left end of a word. "Little-endian" means the
        /// most significant byte is on the right end of a word.
        /// </remarks>
        /// <returns>true if this converter is little endian, false otherwise.</returns>
        public sealed override bool IsLittleEndian()
        {
            return true;
        }

        /// <summary>
        /// Endianness enum value indicating Endianness.LittleEndian
        /// </summary>
        public sealed override Endianness Endianness
        {
            get { return Endianness.LittleEndian; }
        }
        #region Overridden methods

        /// <summary>
        /// Stores the given value in bytes at the given location.
        /// </summary>
        /// <param name="value">The value to store</param>
        /// <param name="bytes">The number of bytes to store</param>
        /// <param name="buffer">The byte array to store the value in</param>
        /// <param name="index">The index at which to store the value</param>
        protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
        {
            // Bytes are written lowest first, so 0x1234 with bytes = 2 stores 0x34 at index and
            // 0x12 at index + 1. Only the low "bytes" bytes of value are kept; higher ones are
            // dropped without error.
            for (int i = 0; i < bytes; i++)
            {
                buffer[i + index] = (byte)(value & 0xff);
                // The shift is arithmetic, so a negative value keeps filling later bytes with
                // 0xff.
                value >>= 8;
            }
        }

        /// <summary>
        /// Builds a value from the given bytes, read in little-endian order.
        /// </summary>
        /// <param name="buffer">Buffer containing the bytes to use</param>
        /// <param name="startIndex">The index of the first byte to look at</param>
        /// <param name="bytesToConvert">The number of bytes to use. It is
        /// assumed that the the buffer is long enough.</param>
        /// <returns>The bytes converted to a long</returns>
        protected override long FromBytes(byte[] buffer, int startIndex, int bytesToConvert)
        {
            long ret = 0;

            for (int i = 0; i < bytesToConvert; i++)
            {
                // The loop walks from the last byte back to the first, so the byte at startIndex
                // ends up least significant: { 0x34, 0x12 } gives 0x1234. No sign extension is
                // done, so a 4-byte read of 0xff bytes gives 0xffffffff, not -1.
                ret = (ret << 8) | buffer[startIndex + bytesToConvert - 1 - i];
            }

            return ret;
        }

        #endregion
    }
}
