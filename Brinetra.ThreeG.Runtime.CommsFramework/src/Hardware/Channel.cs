using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware
{
    /// <summary>
    /// Data received on a channel.
    /// </summary>
    public class ReceivedDataEventArgs : EventArgs
    {
        public ReceivedDataEventArgs(Message message)
        {
            Message = message;
        }

        public Message Message { get; private set; }
    }

    /// <summary>
    /// A logical connection to one ECU through a device: the device does the transfer, the
    /// protocol wraps and unwraps the messages, and the configuration holds the channel settings
    /// (PhysicalLayer, DataRate, WakeUpMode, RxTimeout, ...).
    /// </summary>
    public abstract class Channel
    {
        protected Device _device;
        protected Protocol _protocol;
        protected Configuration _config;
        protected int? _id;
        protected bool _isCommsRunning;
        protected bool _isOpen;
        protected int _rxTimeout = 1000;

        protected Channel(Device device, Protocol protocol, Configuration config)
        {
            _device = device;
            _protocol = protocol;
            _config = config ?? new Configuration();
            if (_config.KeyExists("RxTimeout"))
            {
                _rxTimeout = Convert.ToInt32(_config["RxTimeout"]);
            }
        }

        public event EventHandler<ReceivedDataEventArgs> ReceivedData;

        public Device Device
        {
            get { return _device; }
        }

        public Protocol Protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }

        public Configuration Config
        {
            get { return _config; }
            set { _config = value; }
        }

        /// <summary>
        /// The device's handle of the connected hardware channel; null while not connected.
        /// </summary>
        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string EcuMnemonic { get; set; }

        public bool IsCommsRunning
        {
            get { return _isCommsRunning; }
        }

        public bool IsOpen
        {
            get { return _isOpen; }
        }

        public int RxTimeout
        {
            get { return _rxTimeout; }
            set { _rxTimeout = value; }
        }

        /// <summary>
        /// The "PhysicalLayer" setting; None when absent or not a known layer.
        /// </summary>
        public PhysicalLayer PhysicalLayer
        {
            get
            {
                PhysicalLayer layer;
                if (_config.KeyExists("PhysicalLayer") && Enum.TryParse(_config["PhysicalLayer"], true, out layer))
                {
                    return layer;
                }

                return PhysicalLayer.None;
            }
        }

        /// <summary>
        /// The "DataRate" setting in bits per second, 0 when absent.
        /// </summary>
        public int DataRate
        {
            get { return _config.KeyExists("DataRate") ? Convert.ToInt32(_config["DataRate"]) : 0; }
        }

        public WakeUpType WakeUpMode
        {
            get
            {
                WakeUpType mode;
                if (_config.KeyExists("WakeUpMode") && Enum.TryParse(_config["WakeUpMode"], true, out mode))
                {
                    return mode;
                }

                return WakeUpType.None;
            }
        }

        /// <summary>
        /// Connects the channel on its device and sets up the protocol's filters.
        /// </summary>
        public virtual Error Open()
        {
            Error error = _device.Connect(this);
            if (error == null)
            {
                error = InitChannel();
            }

            if (error == null && _protocol != null)
            {
                List<Filter> filters = _protocol.GetFilters();
                if (filters != null && filters.Count > 0)
                {
                    error = _device.AddFilters(this, filters);
                }
            }

            _isOpen = error == null;
            return error;
        }

        /// <summary>
        /// Opens the channel when asked to and it is not yet open.
        /// </summary>
        public virtual Error Configure(bool configureChannel = true)
        {
            Error error = null;
            if (configureChannel && !_isOpen)
            {
                error = Open();
            }

            return error;
        }

        public abstract Error InitChannel();
        public abstract Error Close();
        public abstract Error Reset();
        public abstract Error TesterPresent();

        /// <summary>
        /// Keeps the ECU awake: sends the tester-present message while comms run.
        /// </summary>
        public virtual Error StartKeepAwake()
        {
            return _isCommsRunning ? TesterPresent() : null;
        }

        /// <summary>
        /// Wakes the ECU (the device runs the channel's wake-up) and, when a request is given,
        /// sends it and reads the unwrapped answer.
        /// </summary>
        public virtual Error StartComms(Message request, out Message response)
        {
            response = null;
            Message wrapped = request == null ? null : _protocol.WrapMessage(request);
            Message raw;
            Error error = _device.StartComms(this, wrapped, out raw);
            if (error == null && raw != null)
            {
                response = _protocol.UnwrapMessage(raw);
            }

            _isCommsRunning = error == null;
            return error;
        }

        public virtual Error StopComms(Message request, out Message response)
        {
            response = null;
            Error error = null;
            if (request != null)
            {
                Message raw;
                error = _device.StopComms(this, _protocol.WrapMessage(request), out raw);
                if (error == null && raw != null)
                {
                    response = _protocol.UnwrapMessage(raw);
                }
            }

            _isCommsRunning = false;
            return error;
        }

        /// <summary>
        /// Wraps and sends one request.
        /// </summary>
        public virtual Error Send(Message request)
        {
            return _device.Send(this, _protocol.WrapMessage(request));
        }

        /// <summary>
        /// Has the device repeat a message (e.g. tester present) while comms run; the base sends
        /// it once.
        /// </summary>
        public virtual Error StartPeriodicMessage(Message message, out int messageId)
        {
            messageId = -1;
            return Send(message);
        }

        public virtual Error StopPeriodicMessage(int messageId)
        {
            return null;
        }

        public abstract Error Receive(out Message response);
        public abstract Error ReceiveMultiple(out Message[] responses, int pNumMsgs);

        protected virtual void OnReceivedData(ReceivedDataEventArgs e)
        {
            EventHandler<ReceivedDataEventArgs> handler = ReceivedData;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
