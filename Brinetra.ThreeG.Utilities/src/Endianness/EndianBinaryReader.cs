/*
 * Reads raw bytes and 16- or 32-bit integers from a readable stream, decoding each integer with
 * the EndianBitConverter it was given, so the byte order is the converter's and not the machine's.
 * Integer reads first fill a private buffer with exactly the bytes needed, then pass that buffer
 * to the converter at index 0. Byte-array reads return a shorter array at the end of the stream
 * instead of throwing. Disposing or closing the reader disposes the stream.
 */
using System;
using System.IO;

namespace Brinetra.ThreeG.Utilities.Endianness
{
    /// <summary>
    /// Reads bytes and values from a stream in the byte order of the given converter.
    /// </summary>
    public class EndianBinaryReader : IDisposable
    {
        readonly EndianBitConverter _bitConverter;
        readonly Stream _stream;
        /// <summary>
        /// This buffer is reused by every integer read, so one reader must not serve two threads at
        /// once.
        /// </summary>
        readonly byte[] _buffer = new byte[8];

        public EndianBinaryReader(EndianBitConverter bitConverter, Stream stream)
        {
            if (bitConverter == null)
                throw new ArgumentNullException("bitConverter");
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (!stream.CanRead)
                throw new ArgumentException("Stream isn't readable", "stream");
            _bitConverter = bitConverter;
            _stream = stream;
        }

        public EndianBitConverter BitConverter { get { return _bitConverter; } }

        public Stream BaseStream { get { return _stream; } }

        /// <summary>Reads one byte; throws at the end of the stream.</summary>
        public byte ReadByte()
        {
            int value = _stream.ReadByte();
            if (value < 0)
                throw new EndOfStreamException();
            return (byte)value;
        }

        /// <summary>Reads up to count bytes; fewer come back at the end of the stream.</summary>
        public byte[] ReadBytes(int count)
        {
            if (count < 0)
                throw new ArgumentOutOfRangeException("count");
            byte[] result = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(result, read, count - read);
                if (n == 0)
                    break;
                read += n;
            }
            // ReadBytes(4) with two bytes left returns a two-byte array. A count of zero returns
            // an empty array.
            if (read < count)
                Array.Resize(ref result, read);
            return result;
        }

        public short ReadInt16() { Fill(2); return _bitConverter.ToInt16(_buffer, 0); }
        public ushort ReadUInt16() { Fill(2); return _bitConverter.ToUInt16(_buffer, 0); }
        public int ReadInt32() { Fill(4); return _bitConverter.ToInt32(_buffer, 0); }
        public uint ReadUInt32() { Fill(4); return _bitConverter.ToUInt32(_buffer, 0); }

        public void Close() { Dispose(); }

        public void Dispose() { _stream.Dispose(); }

        void Fill(int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(_buffer, read, count - read);
                // A stream that runs short throws only after its last bytes were consumed. The
                // position has then moved past them, and the partial value is lost.
                if (n == 0)
                    throw new EndOfStreamException();
                read += n;
            }
        }
    }
}
