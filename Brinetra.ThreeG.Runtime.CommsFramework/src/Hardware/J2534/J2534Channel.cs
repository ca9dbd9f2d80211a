using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534
{
    /// <summary>
    /// A channel on a J2534 device.
    /// </summary>
    public class J2534Channel : Channel
    {
        public J2534Channel(Device device, Protocol protocol, Configuration config)
            : base(device, protocol, config)
        {
        }

        /// <summary>
        /// Set once the J1962 pins have been sent to the device for this channel.
        /// </summary>
        public bool PinsConfigured { get; set; }

        /// <summary>
        /// Set once CAN mixed format has been sent to the device for this channel.
        /// </summary>
        public bool IsCanMixedFormatConfigured { get; set; }

        public override Error InitChannel()
        {
            return null;
        }

        public override Error Close()
        {
            _isOpen = false;
            _isCommsRunning = false;
            PinsConfigured = false;
            IsCanMixedFormatConfigured = false;
            return Id.HasValue ? _device.Disconnect(this) : null;
        }

        public override Error Reset()
        {
            return ((J2534Device)_device).ClearReceiveBuffer(this);
        }

        /// <summary>
        /// Sends the protocol's keep-awake message (tester present 3E when it has none) and reads
        /// the answer.
        /// </summary>
        public override Error TesterPresent()
        {
            Message request = _protocol.KeepAwakeMessage ?? new Message(new byte[] { 0x3E, 0x00 });
            _protocol.IsKeepAwakeMessage = true;
            try
            {
                Message response;
                Error error = Send(request);
                return error ?? Receive(out response);
            }
            finally
            {
                _protocol.IsKeepAwakeMessage = false;
            }
        }

        /// <summary>
        /// Has the interface repeat the message every "PeriodicInterval" ms (2000 when not set).
        /// </summary>
        public override Error StartPeriodicMessage(Message message, out int messageId)
        {
            return ((J2534Device)_device).StartPeriodicMessage(this, _protocol.WrapMessage(message), _config.KeyExists("PeriodicInterval") ? Convert.ToInt32(_config["PeriodicInterval"]) : 2000, out messageId);
        }

        public override Error StopPeriodicMessage(int messageId)
        {
            return ((J2534Device)_device).StopPeriodicMessage(this, messageId);
        }

        /// <summary>
        /// Reads the next answer, unwrapped.
        /// </summary>
        public override Error Receive(out Message response)
        {
            Message raw;
            Error error = _device.Receive(this, out raw);
            response = error == null ? _protocol.UnwrapMessage(raw) : null;
            return error;
        }

        public override Error ReceiveMultiple(out Message[] responses, int pNumMsgs)
        {
            Message[] raw;
            Error error = _device.ReceiveMultiple(this, out raw, pNumMsgs);
            List<Message> messages = new List<Message>();
            foreach (Message message in raw)
            {
                messages.Add(_protocol.UnwrapMessage(message));
            }

            responses = messages.ToArray();
            return error;
        }
    }
}
