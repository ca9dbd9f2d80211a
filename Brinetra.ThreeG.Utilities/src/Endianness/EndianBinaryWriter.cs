/*
 * Writes raw bytes and 16-, 24- and 32-bit integers to a writable stream, with the integers laid
 * out by the given EndianBitConverter. Each integer goes through WriteValue, which has the
 * converter place the value's low bytes in a private buffer and then writes just those bytes.
 * Dispose and Close dispose the stream.
 */
using System;
using System.IO;

namespace Brinetra.ThreeG.Utilities.Endianness
{
    /// <summary>
    /// Writes bytes and values to a stream in the byte order of the given converter.
    /// </summary>
    public class EndianBinaryWriter : IDisposable
    {
        readonly EndianBitConverter _bitConverter;
        readonly Stream _stream;
        /// <summary>
        /// This buffer is shared by every integer write, so one writer must not serve two threads
        /// at once.
        /// </summary>
        readonly byte[] _buffer = new byte[8];

        public EndianBinaryWriter(EndianBitConverter bitConverter, Stream stream)
        {
            if (bitConverter == null)
                throw new ArgumentNullException("bitConverter");
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (!stream.CanWrite)
                throw new ArgumentException("Stream isn't writable", "stream");
            _bitConverter = bitConverter;
            _stream = stream;
        }

        public EndianBitConverter BitConverter { get { return _bitConverter; } }

        public Stream BaseStream { get { return _stream; } }

        public void Write(byte value) { _stream.WriteByte(value); }

        public void Write(byte[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            _stream.Write(value, 0, value.Length);
        }

        public void Write(short value) { WriteValue(value, 2); }
        public void Write(ushort value) { WriteValue(value, 2); }
        public void Write(int value) { WriteValue(value, 4); }
        public void Write(uint value) { WriteValue(value, 4); }

        /// <summary>Writes the low three bytes of value, as a 24-bit address is sent.</summary>
        public void Write24BitWord(int value) { WriteValue(value, 3); }

        public void Flush() { _stream.Flush(); }

        public void Close() { Dispose(); }

        public void Dispose() { _stream.Dispose(); }

        void WriteValue(long value, int bytes)
        {
            // Only the low bytes are sent: Write24BitWord(0x01123456) writes 0x12, 0x34 and 0x56
            // in the converter's order and drops 0x01. CopyBytes checks that they fit the buffer.
            _bitConverter.CopyBytes(value, bytes, _buffer, 0);
            _stream.Write(_buffer, 0, bytes);
        }
    }
}
