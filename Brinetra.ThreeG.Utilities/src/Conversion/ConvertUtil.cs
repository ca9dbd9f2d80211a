using System;
using System.Globalization;
using System.Text;

namespace Brinetra.ThreeG.Utilities.Conversion
{
    /// <summary>
    /// Conversions between the text held in settings, routines and data files and the bytes and
    /// numbers sent to a vehicle. Byte text is hexadecimal ("7E", "00000219"); numbers are decimal
    /// unless written with a "0x" prefix.
    /// </summary>
    public static class ConvertUtil
    {
        public static short ToInt16(string value) { return (short)ParseNumber(value, short.MinValue, short.MaxValue); }

        public static int ToInt32(string value) { return (int)ParseNumber(value, int.MinValue, int.MaxValue); }

        public static uint ToUInt32(string value) { return (uint)ParseNumber(value, uint.MinValue, uint.MaxValue); }

        /// <summary>
        /// One byte written in hexadecimal, with or without "0x": "71" is 0x71.
        /// </summary>
        public static byte ToByte(string value)
        {
            return byte.Parse(StripHexPrefix(value.Trim()), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The bytes of a hexadecimal string, two digits a byte, white space ignored: "00 02 19" gives
        /// {0x00, 0x02, 0x19}. An odd number of digits is read as if it had a leading zero.
        /// </summary>
        public static byte[] ToByteArray(string hex)
        {
            StringBuilder digits = new StringBuilder();
            foreach (char c in StripHexPrefix(hex.Trim()))
                if (!char.IsWhiteSpace(c))
                    digits.Append(c);
            if (digits.Length % 2 != 0)
                digits.Insert(0, '0');

            byte[] bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(digits.ToString(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            return bytes;
        }

        /// <summary>
        /// The low <paramref name="length"/> bytes of value, most significant first when
        /// <paramref name="msbFirst"/> is set, least significant first otherwise.
        /// </summary>
        public static byte[] ToByteArray(long value, int length, bool msbFirst)
        {
            byte[] bytes = new byte[length];
            for (int i = 0; i < length; i++)
            {
                bytes[msbFirst ? length - 1 - i : i] = unchecked((byte)(value & 0xFF));
                value >>= 8;
            }
            return bytes;
        }

        /// <summary>
        /// The first <paramref name="length"/> bytes as upper-case hexadecimal text, with a space
        /// between bytes when <paramref name="spaced"/> is set: "7E 01" or "7E01".
        /// </summary>
        public static string HexBytestoStr(int length, bool spaced, byte[] data)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < length && i < data.Length; i++)
            {
                if (spaced && i > 0)
                    text.Append(' ');
                text.Append(data[i].ToString("X2", CultureInfo.InvariantCulture));
            }
            return text.ToString();
        }

        /// <summary>
        /// The first <paramref name="length"/> bytes read as ASCII characters.
        /// </summary>
        public static string HexBytestoASCII(int length, byte[] data)
        {
            return Encoding.ASCII.GetString(data, 0, Math.Min(length, data.Length));
        }

        static long ParseNumber(string value, long min, long max)
        {
            string text = value.Trim();
            long number;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                number = long.Parse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            else
                number = long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
            if (number < min || number > max)
                throw new OverflowException("Value was either too large or too small: " + value);
            return number;
        }

        static string StripHexPrefix(string text)
        {
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? text.Substring(2) : text;
        }
    }
}
