using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware
{
    /// <summary>
    /// Keeps track of the hardware channels a device has connected, so that channels with the
    /// same settings share one connection, a channel that needs other settings on the same
    /// hardware replaces the old one, and the filters per channel stay within the limit.
    /// </summary>
    public class PhysicalChannelManager
    {
        private class PhysicalChannel
        {
            public ChannelConfigData ConfigData;
            public Channel Owner;
            public int References;
            public int Filters;
        }

        protected int maxFiltersPerProtocol = 10;

        private readonly List<PhysicalChannel> _channels = new List<PhysicalChannel>();

        public PhysicalChannelManager()
        {
        }

        /// <summary>
        /// Physical layers that run on the same hardware as the given one.
        /// </summary>
        protected virtual List<PhysicalLayer> GetSamePhysicalLayerHW(PhysicalLayer physicalLayer)
        {
            switch (physicalLayer)
            {
                case PhysicalLayer.CAN:
                    return new List<PhysicalLayer> { PhysicalLayer.ISO15765 };
                case PhysicalLayer.ISO15765:
                    return new List<PhysicalLayer> { PhysicalLayer.CAN };
                case PhysicalLayer.SW_CAN:
                    return new List<PhysicalLayer> { PhysicalLayer.SW_ISO15765 };
                case PhysicalLayer.SW_ISO15765:
                    return new List<PhysicalLayer> { PhysicalLayer.SW_CAN };
                case PhysicalLayer.FT_CAN:
                    return new List<PhysicalLayer> { PhysicalLayer.FT_ISO15765 };
                case PhysicalLayer.FT_ISO15765:
                    return new List<PhysicalLayer> { PhysicalLayer.FT_CAN };
                case PhysicalLayer.ISO9141:
                    return new List<PhysicalLayer> { PhysicalLayer.ISO14230, PhysicalLayer.KLINE, PhysicalLayer.UART_ECHO_BYTE };
                case PhysicalLayer.ISO14230:
                    return new List<PhysicalLayer> { PhysicalLayer.ISO9141, PhysicalLayer.KLINE, PhysicalLayer.UART_ECHO_BYTE };
                default:
                    return new List<PhysicalLayer>();
            }
        }

        protected virtual ChannelConfigData CreateChannelConfig(Device device, Configuration config, Channel channel)
        {
            return new ChannelConfigData(channel, channel.DataRate);
        }

        /// <summary>
        /// Gives the channel the id of a connected hardware channel with the same settings. A
        /// connected channel on the same hardware with other settings is deleted first, and the
        /// channel's id stays null so that the device connects it anew.
        /// </summary>
        public Error GetChannelId(Device device, Configuration config, Channel channel)
        {
            Error error = null;
            try
            {
                ChannelConfigData data = CreateChannelConfig(device, config, channel);
                PhysicalChannel same = _channels.FirstOrDefault(c => c.ConfigData.Equals(data));
                if (same != null)
                {
                    if (!ReferenceEquals(same.Owner, channel))
                    {
                        same.References++;
                    }

                    channel.Id = same.Owner.Id;
                    return null;
                }

                channel.Id = null;
                List<PhysicalLayer> shared = GetSamePhysicalLayerHW(channel.PhysicalLayer);
                shared.Add(channel.PhysicalLayer);
                foreach (PhysicalChannel old in _channels.Where(c => shared.Any(l => l.ToString() == c.ConfigData.PhysicalLayer)).ToList())
                {
                    error = error ?? device.DeleteChannel(old.Owner);
                    _channels.Remove(old);
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErrorNumberType.DeviceError, "Unable to get the channel id: " + ex.Message, string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Records a newly connected hardware channel.
        /// </summary>
        public Error AddChannel(Device device, Configuration config, Channel channel)
        {
            Error error = null;
            try
            {
                _channels.Add(new PhysicalChannel { ConfigData = CreateChannelConfig(device, config, channel), Owner = channel, References = 1 });
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErrorNumberType.DeviceError, "Unable to add the channel: " + ex.Message, string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Releases the channel; the hardware channel is deleted when no channel uses it any more.
        /// </summary>
        public Error RemoveChannel(Device device, Configuration config, Channel channel)
        {
            Error error = null;
            PhysicalChannel entry = Find(channel);
            if (entry != null && --entry.References <= 0)
            {
                _channels.Remove(entry);
                error = device.DeleteChannel(entry.Owner);
            }

            channel.Id = null;
            return error;
        }

        public Error RemoveAllChannels(Device device)
        {
            Error error = null;
            foreach (PhysicalChannel entry in _channels.ToList())
            {
                Error e = device.DeleteChannel(entry.Owner);
                error = error ?? e;
                entry.Owner.Id = null;
            }

            _channels.Clear();
            return error;
        }

        /// <summary>
        /// Counts a filter against the channel's limit.
        /// </summary>
        public Error AddFilter(Channel channel)
        {
            PhysicalChannel entry = Find(channel);
            if (entry != null)
            {
                if (entry.Filters >= maxFiltersPerProtocol)
                {
                    return new Error(new InvalidOperationException("Too many filters"), ErrorLevel.Fatal, ErrorNumberType.DeviceError, "The channel has no filter left (" + maxFiltersPerProtocol + " at most)", string.Empty);
                }

                entry.Filters++;
            }

            return null;
        }

        public Error RemoveFilter(Channel channel)
        {
            PhysicalChannel entry = Find(channel);
            if (entry != null && entry.Filters > 0)
            {
                entry.Filters--;
            }

            return null;
        }

        private PhysicalChannel Find(Channel channel)
        {
            return _channels.FirstOrDefault(c => ReferenceEquals(c.Owner, channel))
                ?? (channel.Id.HasValue ? _channels.FirstOrDefault(c => c.Owner.Id == channel.Id) : null);
        }
    }
}
