/*
 * Chooses the channel class by the device object's runtime type: a J2534Device gets a
 * J2534Channel, and any other device makes GetChannel throw.
 */
using System;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Factories
{
    /// <summary>
    /// Builds the channel for a device: a J2534 channel on a J2534 device.
    /// </summary>
    public class ChannelFactory : IChannelFactory
    {
        public Channel GetChannel(AvailableDevices selectedDevice, Device device, Protocol protocol, Configuration config)
        {
            if (device is J2534Device)
            {
                return new J2534Channel(device, protocol, config);
            }

            // selectedDevice only names the kind in the message; the system factory catches this
            // and returns it as an Error.
            throw new NotSupportedException("No channel for " + selectedDevice + " devices");
        }
    }
}
