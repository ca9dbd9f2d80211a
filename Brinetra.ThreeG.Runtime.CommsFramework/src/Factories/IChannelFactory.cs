/*
 * Contract for building a hardware Channel from a selected device kind, an already obtained
 * Device, a Protocol and a Configuration.
 */
using Hardware = Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Configurations = Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Protocols = Brinetra.ThreeG.Runtime.CommsFramework.Protocols;
using Enumerations = Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Factories
{
    /// <summary>
    /// Channel Factory Class.
    /// </summary>
    public interface IChannelFactory
    {
        /// <summary>
        /// The channel is the return value itself, with no Error result alongside it.
        /// </summary>
        Hardware.Channel GetChannel(Enumerations.AvailableDevices selectedDevice, Hardware.Device device, Protocols.Protocol protocol, Configurations.Configuration config);
    }
}
