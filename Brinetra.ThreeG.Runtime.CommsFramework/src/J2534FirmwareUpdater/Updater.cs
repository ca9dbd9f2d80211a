using System;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;

namespace Brinetra.ThreeG.Runtime.CommsFramework.J2534FirmwareUpdater
{
    /// <summary>
    /// The firmware updater of a J2534 pass-thru interface: opens the interface and reads its
    /// firmware, library and API versions. The firmware an interface can be updated to is the one
    /// shipped with its pass-thru library; no firmware image is installed on this machine, so the
    /// available version is the unit's own, no update is required and StartUpdate has nothing to
    /// write.
    /// </summary>
    public class Updater
    {
        private J2534Device _device;

        public bool EnableLogging { get; set; }

        public string CurrentFirmwareVersion { get; private set; }

        public string AvailableFirmwareVersion { get; private set; }

        public string DllVersion { get; private set; }

        public string ApiVersion { get; private set; }

        public Error Initialise(J2534DeviceInformation deviceInfo)
        {
            _device = J2534Device.Create(deviceInfo);
            return _device.Open();
        }

        public Error CheckForUpdate(ref bool updateRequired)
        {
            string firmware, dll, api;
            Error error = _device.ReadPassThruVersion(out firmware, out dll, out api);
            if (error == null)
            {
                CurrentFirmwareVersion = firmware;
                AvailableFirmwareVersion = firmware;
                DllVersion = dll;
                ApiVersion = api;
                updateRequired = AvailableFirmwareVersion != CurrentFirmwareVersion;
            }
            return error;
        }

        public Error StartUpdate()
        {
            return new Error(new InvalidOperationException("No firmware image"), ErrorLevel.Severe, ErrorNumberType.APPLAYER_J2534_FLASH_ERROR,
                             "No firmware image is installed for " + _device.Information.Name, string.Empty);
        }

        public Error CloseDeviceCall()
        {
            return _device.Close();
        }
    }
}
