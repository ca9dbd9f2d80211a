// Stand-in for 32feet.NET's InTheHand.Net.Sockets discovery API. With no Bluetooth radio on this
// machine, discovery finds no devices.
using System.Collections.Generic;

namespace InTheHand.Net.Sockets
{
    public sealed class BluetoothDeviceInfo
    {
        public BluetoothDeviceInfo(BluetoothAddress address)
        {
            DeviceAddress = address;
        }

        public BluetoothAddress DeviceAddress { get; }

        public string DeviceName { get; private set; } = string.Empty;

        public void Refresh()
        {
        }
    }

    public sealed class BluetoothClient
    {
        public IReadOnlyCollection<BluetoothDeviceInfo> DiscoverDevices()
        {
            return new List<BluetoothDeviceInfo>();
        }
    }
}
