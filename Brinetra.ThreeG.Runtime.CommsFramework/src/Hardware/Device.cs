/*
 * Defines the operations every interface implements, plus shared logic for channels and filters.
 * Connecting a channel first asks a PhysicalChannelManager for an existing matching hardware
 * channel. The subclass's ConnectChannel runs only if none is found. Filters are counted through
 * the same manager as they are created or removed. Starting and stopping communications default to
 * one send followed by one receive. Subclasses set the open flag, which gates Connect through
 * CheckForValidChannelId.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware
{
    /// <summary>
    /// A communications device (vehicle interface) that channels are connected through. Every
    /// operation returns an Error, or null when it succeeded.
    /// </summary>
    public abstract class Device
    {
        protected uint _id;
        protected bool _isOpen;
        protected bool _inError;
        protected bool _driverLoaded;
        /// <summary>
        /// There is one manager per device instance. Connect, Disconnect and the filter methods all
        /// pass it this device, the channel's Config and the channel.
        /// </summary>
        protected PhysicalChannelManager _physicalChannelManager = new PhysicalChannelManager();

        public uint Id
        {
            get { return _id; }
        }

        public bool IsOpen
        {
            get { return _isOpen; }
        }

        public bool InError
        {
            get { return _inError; }
        }

        public bool DriverLoaded
        {
            get { return _driverLoaded; }
        }

        public abstract Error Ping();
        public abstract Error Open();
        public abstract Error Close();
        public abstract Error Reset();

        /// <summary>
        /// Connects the channel, sharing an already connected physical channel with the same
        /// settings; a new hardware channel is opened and recorded otherwise.
        /// </summary>
        public virtual Error Connect(Channel channel)
        {
            Error error = CheckForValidChannelId(channel, "Connect");
            if (error == null)
            {
                // This lookup may give the channel an Id. The Id test below treats a channel that
                // has one as already served and opens no second hardware channel.
                error = _physicalChannelManager.GetChannelId(this, channel.Config, channel);
            }

            // A channel already carrying an Id skips the hardware connection. Only a successful
            // ConnectChannel is followed by AddChannel, so a failed open is never recorded with
            // the manager.
            if (error == null && !channel.Id.HasValue)
            {
                error = ConnectChannel(channel);
                if (error == null)
                {
                    error = _physicalChannelManager.AddChannel(this, channel.Config, channel);
                }
            }

            return error;
        }

        protected abstract Error ConnectChannel(Channel channel);

        public virtual Error Disconnect(Channel channel)
        {
            // Removal goes only through the manager, with the same device, Config and channel
            // arguments that Connect used.
            return _physicalChannelManager.RemoveChannel(this, channel.Config, channel);
        }

        public abstract Error DeleteChannel(Channel channel);

        public virtual Error StartComms(Channel channel, Message request, out Message response)
        {
            // Unless overridden, starting and stopping communications are the same exchange: send
            // the request, then read one answer.
            return Dispatch(channel, request, out response);
        }

        public virtual Error StopComms(Channel channel, Message request, out Message response)
        {
            return Dispatch(channel, request, out response);
        }

        public abstract Error Send(Channel channel, Message message);
        public abstract Error SendMultiple(Channel channel, Message[] messages);
        public abstract Error Receive(Channel channel, out Message response);
        public abstract Error ReceiveMultiple(Channel channel, out Message[] response, int pNumMsgs);

        public abstract Error SetConfig(Channel channel, DeviceConfig[] configs);
        public abstract Error GetConfig(Channel channel, ref DeviceConfig[] configs);

        /// <summary>
        /// Creates each filter on the channel, stopping at the first failure; the physical
        /// channel manager counts them against the protocol's limit.
        /// </summary>
        public virtual Error AddFilters(Channel channel, List<Filter> filters)
        {
            Error error = null;
            // The loop condition ends at the first error, so filters after a failed one are
            // neither counted nor created. For each filter the manager is asked first, and
            // CreateFilter runs only if the manager returned null.
            for (int i = 0; error == null && i < filters.Count; i++)
            {
                error = _physicalChannelManager.AddFilter(channel);
                if (error == null)
                {
                    error = CreateFilter(channel, filters[i]);
                }
            }

            return error;
        }

        public abstract Error CreateFilter(Channel channel, Filter requiredFilter);

        public virtual Error RemoveFilters(Channel channel, List<Filter> filters)
        {
            Error error = null;
            for (int i = 0; error == null && i < filters.Count; i++)
            {
                // Only filters that received a device id are stopped on the device. The manager's
                // RemoveFilter still runs for every filter reached while no error has occurred.
                if (filters[i].FilterId.HasValue)
                {
                    error = DeleteFilter(channel, filters[i].FilterId.Value);
                    // The id is cleared right after the delete attempt, so a repeated call does
                    // not stop the same id again.
                    filters[i].FilterId = null;
                }

                if (error == null)
                {
                    error = _physicalChannelManager.RemoveFilter(channel);
                }
            }

            return error;
        }

        public abstract Error DeleteFilter(Channel channel, int filterId);
        public abstract Error AddToFunctLookupTable(Channel channel, byte address);

        /// <summary>
        /// Sends the request and reads one answer.
        /// </summary>
        protected virtual Error Dispatch(Channel channel, Message request, out Message response)
        {
            // Set first so the out parameter holds null when Send fails and Receive never runs.
            response = null;
            Error error = Send(channel, request);
            if (error == null)
            {
                error = Receive(channel, out response);
            }

            return error;
        }

        protected virtual Error CheckForValidChannelId(Channel channel, string p)
        {
            // Despite its name, this only checks for a null channel and then for an open device. p
            // names the caller in the message, e.g. "Connect: device not open".
            Error error = null;
            if (channel == null)
            {
                error = new Error(new ArgumentNullException("channel"), ErrorLevel.Fatal, ErrorNumberType.InvalidInput, p + ": no channel", string.Empty);
            }
            else if (!_isOpen)
            {
                error = new Error(new InvalidOperationException("Device not open"), ErrorLevel.Fatal, ErrorNumberType.Uninitialised, p + ": device not open", string.Empty);
            }

            return error;
        }
    }
}
