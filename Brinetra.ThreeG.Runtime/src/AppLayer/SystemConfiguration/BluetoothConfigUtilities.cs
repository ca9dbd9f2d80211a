using InTheHand.Net.Sockets;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    /// <summary>
    /// Finds the VCI among the Bluetooth devices in range, through the Microsoft Bluetooth stack.
    /// </summary>
    public sealed class BluetoothConfigUtilities
    {
        private static readonly BluetoothConfigUtilities _instance = new BluetoothConfigUtilities();

        public static BluetoothConfigUtilities Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The address of a device in range named deviceName: the one at currentAddress when it is
        /// among them, else the first found; null when there is none.
        /// </summary>
        public string GetDeviceBluetoothAddress(string deviceName, string currentAddress)
        {
            string found = null;
            foreach (BluetoothDeviceInfo device in new BluetoothClient().DiscoverDevices())
            {
                if (device.DeviceName != deviceName)
                {
                    continue;
                }
                string address = device.DeviceAddress.ToString();
                if (address == currentAddress)
                {
                    return address;
                }
                if (found == null)
                {
                    found = address;
                }
            }
            return found;
        }
    }
}
