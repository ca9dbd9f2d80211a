/*
 * Keeps one process-wide instance that creates communication devices on demand and caches each by
 * its requested kind, so later requests for that kind get the same object until ClearDownDevices
 * empties the cache. GetDevice also records the requested kind as DeviceInUse, which the system
 * factory falls back on when a configuration names no device. J2534 kinds are resolved through the
 * pass-thru registry lookup, using explicit arguments or application settings.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.RS232;
using Brinetra.ThreeG.Utilities.Configuration;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Factories
{
    /// <summary>
    /// Hands out the communication devices and keeps one of each. Every J2534 kind is the
    /// pass-thru device that the PassThruName, PassThruVersion and (optional) PassThruRegistry
    /// settings name; RS232 is the serial device.
    /// </summary>
    public sealed class DeviceFactory : IDeviceFactory
    {
        private static readonly DeviceFactory _instance = new DeviceFactory();

        /// <summary>
        /// Keyed by requested kind, not by hardware: asking for J2534 and then BrinetraJ2534 gives
        /// two separate device objects.
        /// </summary>
        private readonly Dictionary<AvailableDevices, Device> _devices = new Dictionary<AvailableDevices, Device>();
        /// <summary>
        /// Starts as VCD, which the switch sends to the J2534 default case.
        /// </summary>
        private AvailableDevices _deviceInUse = AvailableDevices.VCD;

        private DeviceFactory()
        {
        }

        public static DeviceFactory Instance
        {
            get { return _instance; }
        }

        public AvailableDevices DeviceInUse
        {
            get { return _deviceInUse; }
            set { _deviceInUse = value; }
        }

        public Error GetDevice(AvailableDevices selectedDevice, out Device device, params string[] args)
        {
            Error error = null;
            // Set before creation, so a failed request still changes DeviceInUse.
            _deviceInUse = selectedDevice;
            // A cached device is returned as is; args are then ignored, even if they name a
            // different pass-thru.
            if (!_devices.TryGetValue(selectedDevice, out device))
            {
                try
                {
                    switch (selectedDevice)
                    {
                        case AvailableDevices.RS232:
                            device = new RS232Device();
                            break;
                        case AvailableDevices.VCAND32:
                        case AvailableDevices.IXXAT:
                        case AvailableDevices.VCAN:
                        case AvailableDevices.MVCI:
                        case AvailableDevices.CANQuery:
                            // device stays null here, so nothing is cached and the next request
                            // returns the same error.
                            error = new Error(new NotSupportedException(selectedDevice.ToString()), ErrorLevel.Fatal, ErrorNumberType.UnknownDeviceCreationFailure, "The device factory does not create " + selectedDevice + " devices", string.Empty);
                            break;
                        default:
                            J2534DeviceInformation info;
                            // With two or more args they are name, version and optional registry
                            // key (args[2]); with fewer, all three come from the PassThruName,
                            // PassThruVersion and PassThruRegistry settings, absent ones as empty
                            // strings.
                            error = args.Length >= 2
                                ? J2534Information.GetJ2534RegistryInfo(args[0], args[1], args.Length > 2 ? args[2] : string.Empty, out info)
                                : J2534Information.GetJ2534RegistryInfo(Setting("PassThruName"), Setting("PassThruVersion"), Setting("PassThruRegistry"), out info);
                            if (error == null)
                            {
                                device = J2534Device.Create(info);
                            }

                            break;
                    }
                }
                catch (Exception ex)
                {
                    error = new Error(ex, ErrorLevel.FatalError, ErrorNumberType.UnknownDeviceCreationFailure, "Unable to create the device: " + ex.Message, string.Empty);
                }

                // Only successes are cached, so a failed kind is tried again on the next call.
                if (device != null)
                {
                    _devices[selectedDevice] = device;
                }
            }

            return error;
        }

        /// <summary>
        /// Closes the open devices and forgets them, so the next request creates them anew. A
        /// programming run closes them from its own thread, so closing is done by one at a time.
        /// </summary>
        public Error ClearDownDevices()
        {
            Error error = null;
            lock (_devices)
            {
                foreach (Device device in _devices.Values)
                {
                    if (device.IsOpen)
                    {
                        Error closeError = device.Close();
                        // Keeps the first close error but still closes the remaining devices.
                        error = error ?? closeError;
                    }
                }

                // Cleared even when a close failed, so no failed device stays cached.
                _devices.Clear();
            }

            return error;
        }

        private static string Setting(string name)
        {
            string value;
            return ConfigurationSettings.AppSettings.TryGetValue(name, out value) ? value : string.Empty;
        }
    }
}
