/*
 * Drives a serial port behind the generic Device calls. The port is created and opened only when a
 * channel connects, is shared by whatever channel holds id 1, and is closed by DeleteChannel,
 * which Close reaches through the physical channel manager; configuration, filter and lookup-table
 * calls succeed without effect.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.RS232
{
    /// <summary>
    /// A device on a serial port: "PortName" and "DataRate" of the channel's configuration
    /// (COM1 and 9600 when absent); one channel at a time, no filters.
    /// </summary>
    public class RS232Device : Device
    {
        /// <summary>
        /// Only one port exists at a time; each connect assigns a new one here.
        /// </summary>
        private SerialPort _port;

        public override Error Ping()
        {
            return null;
        }

        public override Error Open()
        {
            // Nothing is opened yet; the port comes with ConnectChannel.
            _isOpen = true;
            return null;
        }

        public override Error Close()
        {
            // The manager calls DeleteChannel for each recorded channel, which closes the port and
            // clears each owner's id.
            _physicalChannelManager.RemoveAllChannels(this);
            _isOpen = false;
            return null;
        }

        public override Error Reset()
        {
            // Buffers are discarded only on an open port; otherwise Reset does nothing.
            if (_port != null && _port.IsOpen)
            {
                _port.DiscardInBuffer();
                _port.DiscardOutBuffer();
            }

            return null;
        }

        protected override Error ConnectChannel(Channel channel)
        {
            try
            {
                // A DataRate of zero or less falls back to 9600 baud.
                _port = new SerialPort(channel.Config.KeyExists("PortName") ? channel.Config["PortName"] : "COM1", channel.DataRate > 0 ? channel.DataRate : 9600);
                // SerialPort takes the timeout in milliseconds; Receive relies on it to stop
                // waiting for the first byte.
                _port.ReadTimeout = channel.RxTimeout;
                _port.Open();
                // Every connection gets the same id, 1.
                channel.Id = 1;
                return null;
            }
            catch (Exception ex)
            {
                return new Error(ex, ErrorLevel.Fatal, ErrorNumberType.DeviceError, "Unable to open the serial port: " + ex.Message, string.Empty);
            }
        }

        public override Error DeleteChannel(Channel channel)
        {
            if (_port != null)
            {
                _port.Close();
                _port = null;
            }

            channel.Id = null;
            return null;
        }

        public override Error Send(Channel channel, Message message)
        {
            try
            {
                _port.Write(message.Data, 0, message.Length);
                return null;
            }
            catch (Exception ex)
            {
                return new Error(ex, ErrorLevel.Major, ErrorNumberType.CommsError, "Serial write failed: " + ex.Message, string.Empty);
            }
        }

        public override Error SendMultiple(Channel channel, Message[] messages)
        {
            Error error = null;
            // Sending stops at the first failing message; later ones are not sent.
            for (int i = 0; error == null && i < messages.Length; i++)
            {
                error = Send(channel, messages[i]);
            }

            return error;
        }

        /// <summary>
        /// Reads what has arrived, waiting up to the receive timeout for the first byte.
        /// </summary>
        public override Error Receive(Channel channel, out Message response)
        {
            response = null;
            try
            {
                // ReadByte blocks up to ReadTimeout; a timeout throws and comes back as a Minor
                // error with response still null. Bytes already buffered are then drained, so
                // anything arriving after the buffer empties is left for the next call.
                List<byte> bytes = new List<byte> { (byte)_port.ReadByte() };
                while (_port.BytesToRead > 0)
                {
                    bytes.Add((byte)_port.ReadByte());
                }

                response = new Message(bytes.ToArray());
                return null;
            }
            catch (Exception ex)
            {
                return new Error(ex, ErrorLevel.Minor, ErrorNumberType.CommsError, "Serial read failed: " + ex.Message, string.Empty);
            }
        }

        public override Error ReceiveMultiple(Channel channel, out Message[] response, int pNumMsgs)
        {
            Message message;
            Error error = Receive(channel, out message);
            // At most one message comes back; on failure the array is empty and the error is
            // returned with it.
            response = message == null ? new Message[0] : new[] { message };
            return error;
        }

        public override Error SetConfig(Channel channel, DeviceConfig[] configs)
        {
            return null;
        }

        public override Error GetConfig(Channel channel, ref DeviceConfig[] configs)
        {
            return null;
        }

        public override Error CreateFilter(Channel channel, Filter requiredFilter)
        {
            return null;
        }

        public override Error DeleteFilter(Channel channel, int filterId)
        {
            return null;
        }

        public override Error AddToFunctLookupTable(Channel channel, byte address)
        {
            return null;
        }
    }
}
