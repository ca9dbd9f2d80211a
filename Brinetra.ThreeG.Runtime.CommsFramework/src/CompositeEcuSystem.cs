using System;
using System.Collections.Generic;

using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;

namespace Brinetra.ThreeG.Runtime.CommsFramework
{
    /// <summary>
    /// Comms framework representation of an ECU system.
    /// This handles the communications between the PC and an ECU.
    ///
    /// After creation of an Brinetra.ThreeG.Runtime.CommsFramework.EcuSystem you then need to call Open
    /// to Open the communications channel and StartComms to wake up communications with an ECU.
    ///
    /// Alot of the methods on an Brinetra.ThreeG.Runtime.CommsFramework.EcuSystem are asynchronous and fire events to
    /// feedback any information.
    /// </summary>
    public class CompositeEcuSystem : IEcuSystem
    {
        //needed if base ecu is used  - dependancy
        private byte[][] _keyBytes;

        /// <summary>
        /// ECU instances used in composte ECUs 
        /// ACTIVE - worker ECU
        /// BASE - birth ECU
        /// </summary>
        private Dictionary<string, EcuSystem> _ecuSystems;
        private CompositeService _services;

        /// <summary>
        /// Both arguments are kept by reference, so later changes the caller makes to the
        /// dictionary are seen here.
        /// </summary>
        public CompositeEcuSystem(Dictionary<string, EcuSystem> ecuSystems, CompositeService service)
        {
            _ecuSystems = ecuSystems;
            _services = service;
        }

        /// <summary>
        /// Closes the communications channel used by the EcuSystem (also implements IEcuSystem.Close)
        /// </summary>
        /// <returns>Error : Will be set if unable to close connection. Otherwise null.</returns>
        public Error Close()
        {
            // Sends stop communications first when comms are running, then closes the channel.
            return Close(true);
        }

        /// <summary>
        /// Closes the communications channel used by the EcuSystem (also implements IEcuSystem.Close)
        /// </summary>
        /// <param name="sendStopComms">bool : Indicated whether or not a stop communications message needs to be sent to the device. Defauls to true/</param>
        /// <returns>Error : Will be set if unable to close connection. Otherwise null.</returns>
        public Error Close(bool sendStopComms)
        {
            byte[] data;
            Error error = null;
            if (_services == null)
            {
                error = new Error(null, ErrorLevel.Fatal, ErrorNumberType.CFGeneric_CantConnect, "Device not connected. _services is null, can't close.", string.Empty);
            }
            else
            {
                // The stop message is only sent when comms are running, so closing an idle system
                // only closes the channel.
                if ((_services.IsCommsRunning) && sendStopComms)
                {
                    error = _services.StopComms(out data);
                }

                // Then close the communications channel
                error = _services.Close();
            }

            return error;
        }

        private event EventHandler<ErrorEventArgs> _commsErrorEvent;
        public event EventHandler<ErrorEventArgs> CommsErrorEvent
        {
            add
            {
                _commsErrorEvent += value;
            }
            remove { _commsErrorEvent -= value; }
        }

        /// <summary>
        /// The dictionary must hold an entry for DefaultEcuInstance, or this getter throws
        /// KeyNotFoundException.
        /// </summary>
        public Configuration Config
        {
            //use base ECU to retrieve base configuration as the configuration class is implemented along the birth operation
            get { return _ecuSystems[_services.DefaultEcuInstance].Config; }
        }

        public void Dispose()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public DownloaderContainer Downloader
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        private event EventHandler<FeedbackEventArgs> _ecuSystemFeedbackEvent;
        public event EventHandler<FeedbackEventArgs> EcuSystemFeedbackEvent
        {
            add
            {
                _ecuSystemFeedbackEvent += value;
            }
            remove { _ecuSystemFeedbackEvent -= value; }
        }

        public bool IsCommsRunning
        {
            get { return _services.IsCommsRunning; }
        }

        public Error Open(bool startComms)
        {
            Error error = null;

            if (_services == null)
            {
                error = new Error(null, ErrorLevel.Fatal, ErrorNumberType.CFGeneric_CantConnect, "Device not connected. _services is null, can't open.", string.Empty);
            }
            else
            {
                // An existing channel is reused rather than opened again, so Open can be called on
                // a channel that is already open.
                if (!_services.CheckChannelExists())
                {
                    error = _services.Channel.Open();
                }
            }
            if (error == null)
            {
                // Comms start only when no error has been set so far. That skips it if _services
                // is null or the channel failed to open.
                if (startComms == true)
                {
                    // The key bytes returned here are kept in _keyBytes for the base ECU.
                    error = _services.StartComms(out _keyBytes);
                }
            }

            return error;
        }

        public Error Reset()
        {
            // This returns an error rather than throwing, so callers must check the result.
            return new Error(new NotImplementedException(), ErrorLevel.FatalDeveloper, ErrorNumberType.CFGeneric_NotImplemented, "Method not implemented : Reset", string.Empty);
        }

        public Service Services
        {
            // Exposes the composite service as the base Service type. It is null if the system was
            // built without one.
            get { return _services; }
        }
    }
}
