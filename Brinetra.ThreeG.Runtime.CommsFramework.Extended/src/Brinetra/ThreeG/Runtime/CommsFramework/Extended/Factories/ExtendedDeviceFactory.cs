namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Factories
{
    using System;
    using System.Collections.Generic;
    using Brinetra.ThreeG.DataTypes.Errors;
    using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
    using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
    using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
    using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
    using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Registry;
    using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.RS232;
    using Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.IXXAT;
    using Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.VCAND32;
    using Brinetra.ThreeG.Utilities.Configuration;

    /// <summary>
    /// Factory class used to pass out devices
    /// </summary>
    public sealed class ExtendedDeviceFactory : IDeviceFactory
    {
        /// <summary>
        /// Local singleton reference
        /// </summary>
        private static readonly ExtendedDeviceFactory _instance;

        /// <summary>
        /// The device being used
        /// </summary>
        private AvailableDevices _deviceInUse = AvailableDevices.J2534Brinetra;

        /// <summary>
        /// Device collection
        /// </summary>
        private Dictionary<string, Device> _devices = new Dictionary<string, Device>();
       
        /// <summary>
        /// Initializes static members of the <see cref="ExtendedDeviceFactory"/> class. 
        /// </summary>
        static ExtendedDeviceFactory()
        {
            // The single instance is built once in the type initializer, which the runtime runs
            // once per application domain before Instance is first read.
            _instance = new ExtendedDeviceFactory();
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ExtendedDeviceFactory"/> class from being created.
        /// </summary>
        private ExtendedDeviceFactory()
        {
        }

        /// <summary>
        /// Gets the single instance of this factory class.
        /// </summary>
        public static ExtendedDeviceFactory Instance
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _instance; }
        }

        /// <summary>
        /// Gets the default device being used by the system
        /// </summary>
        public AvailableDevices DeviceInUse
        {
            get { return _deviceInUse; }
        }
       
        /// <summary>
        /// Factory method used to create and cache the device requested
        /// </summary>
        /// <param name="selectedDevice">Device that has to be returned</param>
        /// <param name="device">Device instance returned</param>
        /// <param name="args">Parameters to be used to create the device, passed as strings</param>
        /// <returns>An error instance if the process failed otherwise NULL</returns>
        public Error GetDevice(AvailableDevices selectedDevice, out Device device, params string[] args)
        {
            Error error = null;
            // DeviceInUse is updated before creation is tried, so it reflects the last requested
            // device even when that request fails.
            this._deviceInUse = selectedDevice;
            device = null;

            try
            {
                // Each case checks the cache and creates the device only when its key is absent.
                // Once a key exists, even with a null value, later calls return the cached value
                // and do not retry until ClearDownDevices empties the cache.
                switch (selectedDevice)
                {
                    case AvailableDevices.J2534Brinetra:
                        if (!this._devices.ContainsKey("J2534"))
                        {
                            // With no arguments the name, version and registry come from
                            // configuration. With exactly two, they are taken as name and version,
                            // and the registry name is fixed. Any other count creates nothing, so
                            // the lookup below throws and the catch turns that into an Error.
                            if (args.Length == 0)
                            {
                                error = CreateBrinetraJ2534DeviceFromSettings();
                            }
                            else if (args.Length == 2)
                            {
                                error = CreateBrinetraJ2534Device(args[0], args[1], "Brinetra Ltd. - OmiPassThru");
                            }
                        }

                        // A failed registry lookup caches null under this key, so the device can
                        // be null here while the returned error is set.
                        device = this._devices["J2534"];
                        break;
                    case AvailableDevices.ContinentalDAD:
                    case AvailableDevices.AutoDiagnos:
                    case AvailableDevices.J2534:
                        // The cache key is the configured PassThruName, the same key
                        // CreateStandardJ2534Device stores under, so the check and the lookup must
                        // read the same setting.
                        if (!this._devices.ContainsKey(ConfigurationSettings.AppSettings["PassThruName"]))
                        {
                            error = this.CreateStandardJ2534DeviceFromSettings();
                        }

                        device = this._devices[ConfigurationSettings.AppSettings["PassThruName"]];
                        break;
                    case AvailableDevices.J2534Drew:
                        if (!this._devices.ContainsKey("DREWJ2534"))
                        {
                            error = CreateDrewJ2534Device();
                        }

                        device = this._devices["DREWJ2534"];
                        break;
                    case AvailableDevices.VCAND32:
                        if (!this._devices.ContainsKey("VCAND32"))
                        {
                            error = this.CreateVCANDDevice();
                        }

                        device = this._devices["VCAND32"];
                        break;
                    case AvailableDevices.IXXAT:
                        if (!this._devices.ContainsKey("IXXAT"))
                        {
                            error = this.CreateIXXATDevice();
                        }

                        device = this._devices["IXXAT"];
                        break;
                    case AvailableDevices.RS232:
                        if (!this._devices.ContainsKey("RS232"))
                        {
                            error = this.CreateRS232Device();
                        }

                        device = this._devices["RS232"];
                        break;
                }
            }
            catch (Exception ex)
            {
                // This catches any exception thrown inside the switch, including a missing cache
                // key or missing configuration, and reports it as a fatal device-creation error
                // rather than letting it propagate.
                error = new Error(ex, ErrorLevel.FatalError, ErrorNumberType.UnknownDeviceCreationFailure, "Unknown Exception: Unable to create Device", string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Clear down the device collection if diagnostics has ended
        /// </summary>
        /// <returns>An error instance if the process failed otherwise NULL</returns>
        public Error ClearDownDevices()
        {
            Error error = null;

            try
            {
                // Clearing drops every cached device, so the next GetDevice call for each type
                // creates a new instance.
                this._devices.Clear();
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.FatalError, ErrorNumberType.CacheClearDownFailure, "Unable to clear down device collection", string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Create and cache the VCAND XL device
        /// </summary>
        /// <returns>An error instance if the process failed otherwise NULL</returns>
        private Error CreateVCANDDevice()
        {
            Device createdDevice;
            // The created device is cached whatever the returned error is, so a failed Create
            // still occupies the VCAND32 key.
            Error error = VCAND32Device.Create(VCAN32Devices.CANcardXLe, out createdDevice);
            this._devices["VCAND32"] = createdDevice;

            return error;
        }

        /// <summary>
        /// Create and cache the IXXAT device
        /// </summary>
        /// <returns>An error instance if the process failed otherwise NULL</returns>
        private Error CreateIXXATDevice()
        {
            // Creation here cannot report an error, so null is always returned.
            this._devices["IXXAT"] = new IXXATDevice();
            return null;
        }

        /// <summary>
        /// Create and cache the RS232 device
        /// </summary>
        /// <returns>An error instance if the process failed otherwise NULL</returns>
        private Error CreateRS232Device()
        {
            this._devices["RS232"] = new RS232Device();

            return null;
        }

        /// <summary>
        /// Wrapper method used to create the Brinetra J2534 device from settings.
        /// </summary>
        /// <returns>An error instance if the process failed otherwise NULL</returns>
        private Error CreateBrinetraJ2534DeviceFromSettings()
        {
            // PassThruRegistry is optional and becomes an empty string when absent. PassThruName
            // and PassThruVersion are read directly from AppSettings.
            return this.CreateBrinetraJ2534Device(
                                        ConfigurationSettings.AppSettings["PassThruName"],
                                        ConfigurationSettings.AppSettings["PassThruVersion"],
                                        ConfigurationSettings.AppSettings.ContainsKey("PassThruRegistry") ? ConfigurationSettings.AppSettings["PassThruRegistry"] : string.Empty);
        }

        /// <summary>
        /// Wrapper method used to create the standard J2534 device from settings.
        /// </summary>
        /// <returns>An error instance if the process failed otherwise NULL</returns>
        private Error CreateStandardJ2534DeviceFromSettings()
        {
            // PassThruRegistry is read the same way as for the Brinetra device. An empty value
            // here selects the name-only lookup in CreateStandardJ2534Device.
            return this.CreateStandardJ2534Device(
                                        ConfigurationSettings.AppSettings["PassThruName"],
                                        ConfigurationSettings.AppSettings["PassThruVersion"],
                                        ConfigurationSettings.AppSettings.ContainsKey("PassThruRegistry") ? ConfigurationSettings.AppSettings["PassThruRegistry"] : string.Empty);
        }

        /// <summary>
        /// Create and cache the Brinetra J2543 device
        /// </summary>
        /// <param name="passThruName">Pass Thru Name, i.e. GlobalPassThru</param>
        /// <param name="passThruVersion">Pass Thru Version, i.e. Brinetra OmiPassThru</param>
        /// <param name="passThruRegistry">Pass Thru Registry Name, i.e Brinetra Ltd. - OmiPassThru</param>
        /// <returns>An error instance if the process failed otherwise NULL</returns>
        private Error CreateBrinetraJ2534Device(string passThruName, string passThruVersion, string passThruRegistry)
        {
            Error error = null;

            J2534DeviceInformation deviceInfo;
            error = J2534Information.GetJ2534RegistryInfo(passThruName, passThruVersion, passThruRegistry, out deviceInfo);
            // The device is only created from deviceInfo when the lookup succeeded. Otherwise null
            // is cached so the key still exists.
            this._devices["J2534"] = (error == null) ? J2534Device.Create(deviceInfo) : null;

            return error;
        }

        /// <summary>
        /// Create and cache the standard J2543 device
        /// </summary>
        /// <param name="passThruName">Pass Thru Name, i.e. GlobalPassThru</param>
        /// <param name="passThruVersion">Pass Thru Version, i.e. Brinetra OmiPassThru</param>
        /// <param name="passThruRegistry">Pass Thru Registry Name, i.e Brinetra Ltd. - OmiPassThru</param>
        /// <returns>An error instance if the process failed otherwise NULL</returns>
        private Error CreateStandardJ2534Device(string passThruName, string passThruVersion, string passThruRegistry)
        {
            Error error = null;

            J2534DeviceInformation deviceInfo;
            // When a registry name is given, the lookup also uses the version. Without one, only
            // the pass-through name is used.
            if (!string.IsNullOrEmpty(passThruRegistry))
            {
                error = J2534Information.GetJ2534RegistryInfo(passThruName, passThruVersion, passThruRegistry, out deviceInfo);
            }
            else
            {
                error = J2534Information.GetJ2534RegistryInfo(passThruName, out deviceInfo);
            }

            // This is keyed by the pass-through name itself, not a fixed string, so GetDevice must
            // use the same name to find it.
            this._devices[passThruName] = (error == null) ? J2534Device.Create(deviceInfo) : null;

            return error;
        }

        /// <summary>
        /// Create and cache the Drew Technologies J2534 device
        /// </summary>        
        /// <returns>An error instance if the process failed otherwise NULL</returns>
        private Error CreateDrewJ2534Device()
        {
            Error error = null;

            J2534DeviceInformation deviceInfo;
            // The name, version and registry entry are fixed here, so this device ignores
            // configuration and arguments.
            error = J2534Information.GetJ2534RegistryInfo("AutoDiagnos VCI2", "DashTwo", "Drew Technologies Inc. - AutoDiagnos VCI2", out deviceInfo);
            this._devices["DREWJ2534"] = (error == null) ? J2534Device.Create(deviceInfo) : null;

            return error;
        }
    }
}
