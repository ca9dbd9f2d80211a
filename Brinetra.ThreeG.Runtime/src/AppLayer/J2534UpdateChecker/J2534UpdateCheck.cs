/*
 * Looks for a configured J2534 pass-through device and checks whether its firmware has an update,
 * then applies the update or closes the device. UpdateRequired reads PassThruName and
 * PassThruVersion from the app settings, finds the first installed device whose name and version
 * match, and creates and initialises an Updater from its registry details. The Updater is kept in
 * _updater, which ApplyUpdate and CloseDevice then use. The expected order is UpdateRequired, then
 * ApplyUpdate if an update is needed, then CloseDevice. Failures come back as Error objects rather
 * than exceptions.
 */
using System;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Runtime.CommsFramework.J2534FirmwareUpdater;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Registry;

namespace Brinetra.ThreeG.Runtime.AppLayer.J2534UpdateChecker
{
    public class J2534UpdateCheck
    {

        /// <summary>
        /// The four version fields are filled only when CheckForUpdate succeeds; the two firmware
        /// fields are cleared at the start of every UpdateRequired call.
        /// </summary>
        public string CurrentFWVersion = String.Empty;
        public string AvailableFWVersion = String.Empty;
        public string OmiPtDllVersion = String.Empty;
        public string APIVersion = String.Empty;
        public string exceptionText = String.Empty;

        /// <summary>
        /// Set only after a device matches and its registry lookup succeeds, and cleared by
        /// CloseDevice or by an exception in UpdateRequired.
        /// </summary>
        private Updater _updater;

        public Updater Updater
        {
            get { return _updater; }
        }

        /// <summary>
        /// The setter has no effect until UpdateRequired has created an Updater, so it must be set
        /// after that call.
        /// </summary>
        public bool EnableUpdaterLogging
        {
            set
            {
                if (_updater != null)
                {
                    _updater.EnableLogging = value;
                }
            }
        }


        public J2534UpdateCheck()
        {
        }


        public Error UpdateRequired(out bool updateRequired)
        {
            Error err = null;
            updateRequired = false;
            // Results from an earlier call are cleared so that a failed or unmatched check does
            // not report stale versions.
            CurrentFWVersion = string.Empty;
            AvailableFWVersion = string.Empty;
            _updater = null;

            try
            {
                string passThruName = ConfigurationSettings.AppSettings["PassThruName"];
                string passThruVersion = ConfigurationSettings.AppSettings["PassThruVersion"];
                string passThruRegistry = string.Empty;

                // The registry setting is optional; when it is absent an empty string is passed to
                // the registry lookup.
                if (ConfigurationSettings.AppSettings.ContainsKey("PassThruRegistry"))
                {
                    passThruRegistry = ConfigurationSettings.AppSettings["PassThruRegistry"];
                }

                string[] deviceNames = J2534Information.DeviceNames;
                if (deviceNames.Length >= 1)
                {

                    foreach (string devName in deviceNames)
                    {
                        // Each device name is split at '-', for example "Dev - 1.2" gives "Dev"
                        // and "1.2"; a name with no '-' makes the index throw, and the catch below
                        // returns that as an Error.
                        string Name = devName.Split('-')[0].TrimEnd();
                        string Version = devName.Split('-')[1].TrimStart();

                        if (Version == passThruVersion && Name == passThruName)
                        {
                            J2534DeviceInformation dInfo = null;
                            err = J2534Information.GetJ2534RegistryInfo(Name, Version, passThruRegistry, out dInfo);
                            if (err != null)
                            {
                                // A registry failure ends the search with err set and no Updater,
                                // so the update check below is skipped.
                                break;
                            }

                            _updater = new Updater();
                            err = _updater.Initialise(dInfo);

                            // Only the first device that matches is used, whether or not
                            // Initialise succeeds.
                            break;
                        }

                    }

                    // If no device matched, err stays null and updateRequired stays false, so the
                    // caller receives no error and no update.
                    if (_updater != null && err == null)
                    {
                        err = _updater.CheckForUpdate(ref updateRequired);
                        if (err == null)
                        {
                            CurrentFWVersion = _updater.CurrentFirmwareVersion;
                            AvailableFWVersion = _updater.AvailableFirmwareVersion;
                            OmiPtDllVersion = _updater.DllVersion;
                            APIVersion = _updater.ApiVersion;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                CurrentFWVersion = string.Empty;
                AvailableFWVersion = string.Empty;
                OmiPtDllVersion = string.Empty;
                _updater = null;
                updateRequired = false;
                this.exceptionText = Ex.Message;
                // Every exception in the lookup or check becomes a Severe APPLAYER_INTERNAL_ERROR,
                // and the message is also kept in exceptionText.
                err = new Error(Ex, ErrorLevel.Severe, ErrorNumberType.APPLAYER_INTERNAL_ERROR, "Exception whilst Checking For Update");
            }

            return err;
        }

        public Error CloseDevice()
        {
            Error ex = null;
            if (_updater != null)
            {
                try
                {
                    // The finally block clears _updater even when the close call throws, so
                    // another UpdateRequired is needed before the device can be used again.
                    ex = _updater.CloseDeviceCall();
                }
                catch (Exception Ex)
                {
                    ex = new Error(Ex, ErrorLevel.Severe, ErrorNumberType.APPLAYER_J2534_CLOSE_DEVICE_ERROR, "Exception whilst closing J2534 device");
                }
                finally
                {
                    _updater = null;
                }
            }
            else
            {
                // Calling CloseDevice with no Updater returns an error instead of doing nothing.
                ex = new Error(null, ErrorLevel.Severe, ErrorNumberType.APPLAYER_J2534_CLOSE_DEVICE_ERROR, "Error whilst closing J2534 device, _updater is null");
            }

            return ex;

        }

        public Error ApplyUpdate()
        {
            Error exInner = null;

            try
            {
                // If there is no Updater, nothing is flashed and null is returned.
                if (_updater != null)
                {
                    exInner = _updater.StartUpdate();
                    CurrentFWVersion = AvailableFWVersion;
                }
            }
            catch (Exception Ex)
            {
                // Closing the device here also clears _updater, so a later ApplyUpdate does
                // nothing until UpdateRequired runs again.
                exInner = CloseDevice();

                this.exceptionText = Ex.Message;
                exInner = new Error(Ex, ErrorLevel.Severe, ErrorNumberType.APPLAYER_J2534_FLASH_ERROR, "Exception whilst starting flash");
            }
            return exInner;
        }

    }
}
