using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Brinetra
{
    /// <summary>
    /// The Brinetra vehicle interface (J2534 04.04 with vendor protocols and parameters).
    /// </summary>
    public class BrinetraJ2534DashOneDevice : J2534Device
    {
        public BrinetraJ2534DashOneDevice(J2534DeviceInformation info)
            : base(info)
        {
        }

        /// <summary>
        /// Standard protocols by their J2534 id, vendor ones (e.g. KW2000Star) by the interface's.
        /// </summary>
        protected override uint GetProtocolId(Channel channel, string protocolName)
        {
            return (uint)EnumUtil.Parse<BrinetraJ2534DashOneProtocolId>(protocolName);
        }

        /// <summary>
        /// The TP2.0 block indications the configuration sets.
        /// </summary>
        protected List<DeviceConfig> SetBlockIndications(Channel channel)
        {
            List<DeviceConfig> configs = new List<DeviceConfig>();
            AddIfConfigured(channel, configs, "BlockIndication", "TP2_0_BLOCK_INDICATION");
            return configs;
        }

        /// <summary>
        /// The interface's fast communication mode, when "EnableFastCommsMode" is true.
        /// </summary>
        protected List<DeviceConfig> SetFastCommsMode(Channel channel)
        {
            List<DeviceConfig> configs = new List<DeviceConfig>();
            if (channel.Config.KeyExists("EnableFastCommsMode") && Convert.ToBoolean(channel.Config["EnableFastCommsMode"]))
            {
                configs.Add(new DeviceConfig("FAST_COMMS_MODE", 1));
            }

            return configs;
        }
    }
}
