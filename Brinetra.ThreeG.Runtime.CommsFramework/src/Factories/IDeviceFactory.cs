/*
 * Contract for obtaining and releasing hardware devices, with outcomes reported through Error
 * results.
 */
using Hardware = Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Enumerations = Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Factories
{
    /// <summary>
    /// Device Factory Class.
    /// </summary>
    public interface IDeviceFactory
    {
        Enumerations.AvailableDevices DeviceInUse { get; }
        Error ClearDownDevices();
        /// <summary>
        /// The device comes back through the out parameter while the Error reports the outcome;
        /// args may be empty.
        /// </summary>
        Error GetDevice(Enumerations.AvailableDevices selectedDevice, out Hardware.Device device, params string[] args);
    }
}
