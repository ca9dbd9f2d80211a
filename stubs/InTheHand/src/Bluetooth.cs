// Stand-in for 32feet.NET's InTheHand.Net.Bluetooth radio and pairing API. The radio is a device
// this machine does not have, so there is no default radio and pairing requests fail.
namespace InTheHand.Net.Bluetooth
{
    public enum RadioMode
    {
        PowerOff,
        Connectable,
        Discoverable
    }

    public sealed class BluetoothRadio
    {
        private BluetoothRadio()
        {
        }

        /// <summary>The machine's primary radio, or null when it has none (always here).</summary>
        public static BluetoothRadio Default => null;

        public RadioMode Mode { get; set; }
    }

    public static class BluetoothSecurity
    {
        public static bool PairRequest(BluetoothAddress device, string pin)
        {
            return false;
        }

        public static bool RemoveDevice(BluetoothAddress device)
        {
            return false;
        }
    }
}
