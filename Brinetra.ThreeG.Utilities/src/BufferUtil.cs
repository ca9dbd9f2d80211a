/*
 * Reads and writes bit fields, bytes, integers and strings at given offsets in byte arrays. Bits
 * count from the least significant bit of each byte, the order System.Collections.BitArray uses,
 * so GetBit and SetBit address the same bit. Setters change the caller's array in place, and the
 * integer getters and setters share BitConverter's platform byte order.
 */
using System;
using System.Collections;
using System.Text;

namespace Brinetra.ThreeG.Utilities
{
    public static class BufferUtil
    {
        private const byte BYTESIZE = 8;

        #region Get methods

        /// <summary>
        /// Extract bit value from buffer.
        /// </summary>
        public static bool GetBit(byte[] buffer, int byteIndex, int bitIndex)
        {
            // Copies the whole buffer on each call. The flat index lets bitIndex exceed 7: for
            // example, byteIndex 1 and bitIndex 3 read flat bit 11, which is bit 3 of buffer[1].
            var bitArray = new BitArray(buffer);

            var bitArrayIndex = byteIndex*BYTESIZE + bitIndex;

            return bitArray[bitArrayIndex];
        }

        public static uint GetBits(byte[] buffer, int byteIndex, int bitIndex, int length)
        {
            var bitArray = new BitArray(buffer);

            var firstBitArrayIndex = byteIndex*BYTESIZE + bitIndex;
            var lastBitArrayIndex = (byteIndex*BYTESIZE + bitIndex) + length;

            var value = 0u;

            // Walks from the highest bit down, ORing each bit into bit 0 and shifting before the
            // next one, so the first bit read ends up lowest. Example: buffer {0x06}, byteIndex 0,
            // bitIndex 1 and length 2 read bits 2 and 1, both set, giving 3. A length of 0 returns
            // 0.
            while (lastBitArrayIndex-- > firstBitArrayIndex)
            {
                value |= Convert.ToByte(bitArray[lastBitArrayIndex]);

                if (lastBitArrayIndex > firstBitArrayIndex) value <<= 1;
            }

            return value;
        }

        public static byte GetByte(byte[] buffer, int index)
        {
            return buffer[index];
        }

        public static byte[] GetBytes(byte[] buffer, int index, int length)
        {
            var newBuffer = new byte[length];
            Array.Copy(buffer, index, newBuffer, 0, length);

            return newBuffer;
        }

        /// <summary>
        /// Packs bit i into bit i%8 of byte i/8, the inverse of new BitArray(byte[]). Only whole
        /// bytes are kept, so 12 bits give a one-byte array.
        /// </summary>
        public static byte[] GetBytes(BitArray bits)
        {
            var buffer = new byte[bits.Length/BYTESIZE];

            var shift = 0;
            byte shiftedByte = 0x00;
            byte orValue;

            for (var i = 0; i < bits.Length; i++)
            {
                orValue = Convert.ToByte(bits[i] ? 1 : 0);
                orValue <<= shift++;
                shiftedByte |= orValue;

                if (shift == BYTESIZE)
                {
                    shift = 0;

                    // Here i is the last bit of the finished byte, so i/8 is that byte's index; i
                    // = 15 stores byte 1.
                    var index = i/BYTESIZE;
                    buffer[index] = shiftedByte;
                    shiftedByte = 0x00;
                }
            }

            return buffer;
        }

        /// <summary>
        /// The integer getters throw when fewer bytes than the type's size remain after index.
        /// </summary>
        public static short GetInt16(byte[] buffer, int index)
        {
            return BitConverter.ToInt16(buffer, index);
        }

        public static int GetInt32(byte[] buffer, int index)
        {
            return BitConverter.ToInt32(buffer, index);
        }

        public static long GetInt64(byte[] buffer, int index)
        {
            return BitConverter.ToInt64(buffer, index);
        }

        public static ushort GetUInt16(byte[] buffer, int index)
        {
            return BitConverter.ToUInt16(buffer, index);
        }

        public static uint GetUInt32(byte[] buffer, int index)
        {
            return BitConverter.ToUInt32(buffer, index);
        }

        public static ulong GetUInt64(byte[] buffer, int index)
        {
            return BitConverter.ToUInt64(buffer, index);
        }

        /// <summary>
        /// Maps each byte straight to the char with the same code, with no encoding, up to the
        /// first zero byte. If no zero byte follows, the read runs past the array and throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string GetCString(byte[] buffer, int index)
        {
            var identifier = new StringBuilder();

            var i = 0;
            while (buffer[index + i] != 0 && i < Int32.MaxValue)
            {
                identifier.Append((char) (buffer[index + (i++)]));
            }

            return identifier.ToString();
        }

        /// <summary>
        /// Also stops after length bytes, so a field filled to its full width is read whole.
        /// </summary>
        public static string GetCString(byte[] buffer, int index, int length)
        {
            var identifier = new StringBuilder();
            var i = 0;
            while (i < length && buffer[index + i] != 0)
            {
                identifier.Append((char) (buffer[index + (i++)]));
            }

            return identifier.ToString();
        }

        /// <summary>
        /// Reads exactly length bytes, zero bytes included.
        /// </summary>
        public static string GetString(byte[] buffer, int index, int length)
        {
            var identifier = new StringBuilder();
            var i = 0;

            while (i < length)
            {
                identifier.Append((char) (buffer[index + (i++)]));
            }

            return identifier.ToString();
        }

        #endregion
        
        #region Set methods

        /// <summary>
        /// Set bit value into buffer.
        /// </summary>
        public static void SetBit(byte[] buffer, int byteIndex, int bitIndex, bool value)
        {
            var data = buffer[byteIndex];

            byte bitMask = 0x01;

            // Example: bitIndex 3 gives 0x08, and for clearing it is inverted to 0xF7.
            bitMask <<= bitIndex;

            if (value)
            {
                buffer[byteIndex] |= bitMask;
            }
            else
            {
                bitMask ^= 0xFF;
                buffer[byteIndex] &= bitMask;
            }
        }

        /// <summary>
        /// Clears length bits at bitIndex in buffer[byteIndex], then ORs in value shifted to that
        /// position, so value must fit in length bits. Example: length 3 and bitIndex 2 build 0x07,
        /// shift it to 0x1C and invert it to 0xE3; a value of 5 lands as 0x14.
        /// </summary>
        public static void SetBits(byte[] buffer, int byteIndex, int bitIndex, int length,
            byte value)
        {
            // A length above 8 makes Convert.ToByte throw OverflowException.
            byte mask = Convert.ToByte(Math.Pow(2, length) - 1);
            mask <<= bitIndex;
            mask ^= 0xFF;
            buffer[byteIndex] &= mask;

            byte data = value;
            data <<= bitIndex;
            buffer[byteIndex] |= data;
        }

        public static void SetBits(byte[] buffer, int byteIndex, int bitIndex, int length,
            int value)
        {
            var mask = Convert.ToByte(Math.Pow(2, length) - 1);
            mask <<= bitIndex;
            mask ^= 0xFF;
            buffer[byteIndex] &= mask;

            // Convert.ToByte throws OverflowException for values outside 0 to 255.
            var data = Convert.ToByte(value);
            data <<= bitIndex;
            buffer[byteIndex] |= data;
        }

        public static void SetByte(byte[] buffer, int index, byte value)
        {
            buffer[index] = value;
        }

        public static void SetBytes(byte[] buffer, int index, byte[] value)
        {
            var valueIndex = index;

            for (var i = 0; i < value.Length; i++)
            {
                buffer[valueIndex] = value[i];
                valueIndex++;
            }
        }

        public static void SetInt16(byte[] buffer, int index, short value)
        {
            var bytes = BitConverter.GetBytes(value);
            SetBytes(buffer, index, bytes);
        }

        public static void SetInt32(byte[] buffer, int index, int value)
        {
            var bytes = BitConverter.GetBytes(value);
            SetBytes(buffer, index, bytes);
        }

        public static void SetInt64(byte[] buffer, int index, long value)
        {
            var bytes = BitConverter.GetBytes(value);
            SetBytes(buffer, index, bytes);
        }

        public static void SetUInt16(byte[] buffer, int index, ushort value)
        {
            var bytes = BitConverter.GetBytes(value);
            SetBytes(buffer, index, bytes);
        }

        public static void SetUInt32(byte[] buffer, int index, uint value)
        {
            var bytes = BitConverter.GetBytes(value);
            SetBytes(buffer, index, bytes);
        }

        public static void SetUInt64(byte[] buffer, int index, ulong value)
        {
            var bytes = BitConverter.GetBytes(value);
            SetBytes(buffer, index, bytes);
        }

        /// <summary>
        /// No terminating zero is written, because the field width equals the string length.
        /// </summary>
        public static void SetString(byte[] buffer, int index, string value)
        {
            SetCString(buffer, index, value.Length, value);
        }

        /// <summary>
        /// Writes an ASCII field exactly maxlength bytes wide: longer strings are cut, and shorter
        /// ones are padded with zero bytes, which GetCString stops at. Non-ASCII characters become
        /// '?'. Example: maxlength 5 with "AB" writes 41 42 00 00 00.
        /// </summary>
        public static void SetCString(byte[] buffer, int index, int maxlength, string value)
        {
            var bytes = new byte[maxlength];

            var value_ = string.Empty;
            if (value.Length > maxlength)
                value_ = value.Substring(0, maxlength);
            else
                value_ = value;

            Encoding.ASCII.GetBytes(value_).CopyTo(bytes, 0);

            SetBytes(buffer, index, bytes);
        }

        #endregion
    }
}
