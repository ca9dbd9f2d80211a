// Stand-in for 32feet.NET's InTheHand.Net.BluetoothAddress: a 48-bit device address, parsed from
// 12 hex digits with or without ':' or '-' separators, written back as 12 upper-case hex digits.
using System;
using System.Globalization;

namespace InTheHand.Net
{
    /// <summary>
    /// Holds a 48-bit address masked from a ulong. TryParse accepts 12 hex digits, or 17 characters
    /// with ':' or '-' at every third position. Null or any other form gives false, and Parse
    /// throws instead. ToString writes 12 upper-case hex digits.
    /// </summary>
    public sealed class BluetoothAddress
    {
        private readonly ulong _value;

        public BluetoothAddress(ulong value)
        {
            _value = value & 0xFFFFFFFFFFFFUL;
        }

        public static bool TryParse(string s, out BluetoothAddress result)
        {
            result = null;
            if (s == null)
            {
                return false;
            }

            var digits = s.Trim();
            if (digits.Length == 17)
            {
                // Six pairs with a separator after each of the first five.
                for (var i = 2; i < 17; i += 3)
                {
                    if (digits[i] != ':' && digits[i] != '-')
                    {
                        return false;
                    }
                }

                digits = digits.Replace(":", string.Empty).Replace("-", string.Empty);
            }

            if (digits.Length != 12 || !ulong.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var value))
            {
                return false;
            }

            result = new BluetoothAddress(value);
            return true;
        }

        public static BluetoothAddress Parse(string s)
        {
            if (s == null)
            {
                throw new ArgumentNullException(nameof(s));
            }

            if (!TryParse(s, out var result))
            {
                throw new FormatException("Not a Bluetooth address: " + s);
            }

            return result;
        }

        public override string ToString()
        {
            return _value.ToString("X12", CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is BluetoothAddress other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }
    }
}
