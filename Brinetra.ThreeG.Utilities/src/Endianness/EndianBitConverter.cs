using System;

namespace Brinetra.ThreeG.Utilities.Endianness
{
    /// <summary>
    /// Converts between values and bytes in the byte order of the derived converter, whatever the
    /// byte order of the machine. The derived converters only place and read the bytes.
    /// </summary>
    public abstract class EndianBitConverter
    {
        static readonly LittleEndianBitConverter _little = new LittleEndianBitConverter();
        static readonly BigEndianBitConverter _big = new BigEndianBitConverter();

        /// <summary>A little-endian converter.</summary>
        public static LittleEndianBitConverter Little { get { return _little; } }

        /// <summary>A big-endian converter.</summary>
        public static BigEndianBitConverter Big { get { return _big; } }

        /// <summary>Whether this converter is little-endian.</summary>
        public abstract bool IsLittleEndian();

        /// <summary>The byte order of this converter.</summary>
        public abstract Endianness Endianness { get; }

        /// <summary>Stores the low <paramref name="bytes"/> bytes of value in buffer at index.</summary>
        protected abstract void CopyBytesImpl(long value, int bytes, byte[] buffer, int index);

        /// <summary>Builds a value from <paramref name="bytesToConvert"/> bytes of buffer at startIndex.</summary>
        protected abstract long FromBytes(byte[] buffer, int startIndex, int bytesToConvert);

        public short ToInt16(byte[] value, int startIndex) { return unchecked((short)CheckedFromBytes(value, startIndex, 2)); }
        public ushort ToUInt16(byte[] value, int startIndex) { return unchecked((ushort)CheckedFromBytes(value, startIndex, 2)); }
        public int ToInt32(byte[] value, int startIndex) { return unchecked((int)CheckedFromBytes(value, startIndex, 4)); }
        public uint ToUInt32(byte[] value, int startIndex) { return unchecked((uint)CheckedFromBytes(value, startIndex, 4)); }
        public long ToInt64(byte[] value, int startIndex) { return CheckedFromBytes(value, startIndex, 8); }
        public ulong ToUInt64(byte[] value, int startIndex) { return unchecked((ulong)CheckedFromBytes(value, startIndex, 8)); }

        public byte[] GetBytes(short value) { return GetBytes(value, 2); }
        public byte[] GetBytes(ushort value) { return GetBytes(value, 2); }
        public byte[] GetBytes(int value) { return GetBytes(value, 4); }
        public byte[] GetBytes(uint value) { return GetBytes(value, 4); }
        public byte[] GetBytes(long value) { return GetBytes(value, 8); }
        public byte[] GetBytes(ulong value) { return GetBytes(unchecked((long)value), 8); }

        /// <summary>
        /// Stores the low <paramref name="bytes"/> bytes of value in buffer at index.
        /// </summary>
        public void CopyBytes(long value, int bytes, byte[] buffer, int index)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (index < 0 || buffer.Length - bytes < index)
                throw new ArgumentOutOfRangeException("index", "The buffer is too small for the value at this index.");
            CopyBytesImpl(value, bytes, buffer, index);
        }

        byte[] GetBytes(long value, int bytes)
        {
            byte[] buffer = new byte[bytes];
            CopyBytesImpl(value, bytes, buffer, 0);
            return buffer;
        }

        long CheckedFromBytes(byte[] value, int startIndex, int bytesToConvert)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (startIndex < 0 || startIndex > value.Length - bytesToConvert)
                throw new ArgumentOutOfRangeException("startIndex", "Too few bytes after startIndex.");
            return FromBytes(value, startIndex, bytesToConvert);
        }
    }
}
