using System;
using System.Collections.Generic;
using System.Globalization;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// The bytes of one request sent to, or response read from, a control unit, with the bus
    /// addresses they came from or go to when the physical layer gives them.
    /// </summary>
    public class Message
    {
        private byte[] _data;

        public Message()
            : this(new byte[0])
        {
        }

        public Message(byte[] data)
        {
            _data = data ?? new byte[0];
        }

        /// <summary>
        /// Takes the first length bytes of data.
        /// </summary>
        public Message(byte[] data, int length)
        {
            _data = new byte[length];
            Array.Copy(data, _data, length);
        }

        public Message(List<byte> data)
            : this(data.ToArray())
        {
        }

        public Message(List<byte> data, int destAddr)
            : this(data.ToArray())
        {
            DestAddr = destAddr;
        }

        /// <summary>
        /// Reads bytes written as hex, e.g. "7E 01 A0" or "7E01A0".
        /// </summary>
        public Message(string hexBytes)
        {
            string hex = (hexBytes ?? string.Empty).Replace(" ", string.Empty);
            _data = new byte[hex.Length / 2];
            for (int i = 0; i < _data.Length; i++)
            {
                _data[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
        }

        public byte[] Data { get { return _data; } set { _data = value ?? new byte[0]; } }

        public int Length { get { return _data.Length; } }

        public byte this[int index] { get { return _data[index]; } set { _data[index] = value; } }

        public int? SrcAddr { get; set; }

        public int? DestAddr { get; set; }

        public void SetDataByte(byte value, int position)
        {
            _data[position] = value;
        }

        public override string ToString()
        {
            return BitConverter.ToString(_data).Replace("-", " ");
        }
    }
}
