/*
 * Holds one Bluetooth device built from an address-to-name pair, normalizing the address and
 * recording whether it parses as a Bluetooth address.
 */
using InTheHand.Net;
using System.Linq;

namespace ConfigurationUtility
{
    public class VCIDeviceDetail
    {
        private string _btAddress;
        private bool _isValid;

        public VCIDeviceDetail(System.Collections.Generic.KeyValuePair<string, string> deviceDetail)
        {
            BTAddress = deviceDetail.Key;
            DeviceFriendlyName = deviceDetail.Value;
        }
        public string BTAddress {
            get => _btAddress;
            // Every assignment re-runs parsing, so IsValid reflects the last value set, and an
            // unparsable value is stored as an empty string.
            set => _btAddress = ParseBTAddressString(value);
        }
        public string DeviceFriendlyName { get; set; }
        public string DisplayName { get => DeviceFriendlyName; }

        private string ParseBTAddressString(string btAddress)
        {
            // An address with no colons is split into pairs first; BluetoothAddress.TryParse then
            // decides validity.
            if (!btAddress.Contains(':'))
            {
                btAddress = FormatBTAddressString(btAddress);
            }
            
            if (BluetoothAddress.TryParse(btAddress, out BluetoothAddress address))
            {
                _isValid = true;
                return btAddress;
            }
            _isValid = false;
            return "";
        }

        private static string FormatBTAddressString(string str)
        {
            // Inserts a colon after every two characters; the step is 3 because each insert
            // lengthens the string by one. Example: "001122334455" becomes "00:11:22:33:44:55".
            for (int i = 2; i < str.Length; i += 3)
            {
                str = str.Insert(i, ":");
            }
            return str;
        }
        public bool IsValid { get => _isValid; }
    }
}
