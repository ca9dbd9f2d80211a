/*
 * Wraps a WiPort that is created on first use. IsOpen, Open and the config methods all reach it
 * through one lazy property, and CloseWifiPort closes it and drops the reference so the next
 * access builds a new one. Dispose and the finalizer close it at most once, and config reads
 * translate some failures into PassThruException.
 */
using System;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.J2534;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.WiPort;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.J2534.Brinetra.PassThru
{
    public class DeviceHandler : IDisposable
    {
        private WiPort _wiPort;
        private bool disposed= false;

        /// <summary>
        /// Every member going through this property creates the WiPort if none exists, so even
        /// reading IsOpen allocates one.
        /// </summary>
        private WiPort WiPort
        {
            get 
            {
                if (_wiPort == null)
                {
                    _wiPort = new WiPort();
                }
                return _wiPort;
            }
        }

        public bool IsOpen
        {
            get { return WiPort.IsOpen; }
        }

        public DataTypes.Errors.Error GetWiPortConfig(out IWiPortConfig config)
        {
            DataTypes.Errors.Error err = null;

            config = new WiPortConfig();

            try
            {
                err = WiPort.GetWiPortConfig(config);
            }
            catch (Exception ex)
            {
                // Exceptions are matched by type name and by message text. An access violation
                // becomes a PassThruException saying the WiPort is not on the VCI, and a message
                // equal to the ERR_FAILED enum name becomes one carrying that code; anything else
                // is rethrown.
                if (ex.GetType().Name.Equals("AccessViolationException", StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new PassThruException("WiPort not on VCI", ex);
                }
                else if (ex.Message == J2534Error.ERR_FAILED.ToString())
                {
                    throw new PassThruException(J2534Error.ERR_FAILED);
                }
                else
                {
                    throw ex;
                }
            }
            return err;
        }

        public void SetWiPortConfig(IWiPortConfig config)
        {
            WiPort.SetWiPortConfig(config);
        }

        public J2534Error Open()
        {
                return WiPort.Open();
        }

        public void CloseWifiPort()
        {
            if (_wiPort != null)
            {
                if (_wiPort.IsOpen)
                {
                    _wiPort.Close();
                }
                // The reference is dropped even when the port was not open, so the next WiPort
                // access creates a fresh instance.
                _wiPort = null;
            }
        }

        /// <summary>
        /// The finalizer and Dispose share the disposed flag, so CloseWifiPort runs at most once
        /// per instance; Dispose also suppresses finalization.
        /// </summary>
        ~DeviceHandler()
        {
            if (disposed == false)
            {
                CloseWifiPort();
                disposed = true;
            }
        }

        public void Dispose()
        {
            if (disposed == false)
            {
                CloseWifiPort();
                System.GC.SuppressFinalize(this);
                disposed = true;
            }
        }
    }
}
