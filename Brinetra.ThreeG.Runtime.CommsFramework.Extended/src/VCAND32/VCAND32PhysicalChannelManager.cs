/*
 * Adapts the physical channel manager to the VCAND32 device by allowing more filters per protocol
 * and by supporting only two CAN physical layers. The base class calls the two overrides.
 * GetSamePhysicalLayerHW reports which layers share hardware, and CreateChannelConfig builds a
 * VCAND32ChannelConfigData from the configuration entries and the channel's data rate. Any other
 * physical layer makes either override throw.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using vxlapi_NET20;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.VCAND32
{
    public class VCAND32PhysicalChannelManager : PhysicalChannelManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public VCAND32PhysicalChannelManager()
            : base()
        {
            //Because we are using the filters in the open method we need to use a large number
            //Otherwise we can only use a small set of filters on the channel.
            maxFiltersPerProtocol = 300;
        }

        protected override List<PhysicalLayer> GetSamePhysicalLayerHW(PhysicalLayer physicalLayer)
        {
            List<PhysicalLayer> samePhysicalLayer = new List<PhysicalLayer>();
            // REQUIRED_CAN500 and OPTIONAL_CAN125 each list only the other one as sharing
            // hardware. Any other layer throws, so callers must filter by layer beforehand or
            // catch the exception.
            switch (physicalLayer)
            {
                case PhysicalLayer.REQUIRED_CAN500:
                    samePhysicalLayer.Add(PhysicalLayer.OPTIONAL_CAN125);
                    break;
                case PhysicalLayer.OPTIONAL_CAN125:
                    samePhysicalLayer.Add(PhysicalLayer.REQUIRED_CAN500);
                    break;
                default:
                    throw new Exception("Cannot support the selected Physical Layer");
            }
            return samePhysicalLayer;
        }

        protected override ChannelConfigData CreateChannelConfig(Device device, Configuration config, Channel channel)
        {
            VCAND32ChannelConfigData channelConfig = null;
            switch (channel.PhysicalLayer)
            {
                case PhysicalLayer.REQUIRED_CAN500:
                case PhysicalLayer.OPTIONAL_CAN125:
                    // BitSamplePoint, SyncJumpWidth and ChannelNumber come from the configuration
                    // passed in, not from channel.Config, and they are converted to integers. The
                    // data rate comes from the channel itself.
                    channelConfig = new VCAND32ChannelConfigData(channel, channel.DataRate, ConvertUtil.ToInt32(config["BitSamplePoint"]), ConvertUtil.ToInt32(config["SyncJumpWidth"])
                                    , ConvertUtil.ToInt32(config["ChannelNumber"]));
                    break;
                default:
                    throw new Exception("Cannot support this physical layer");
            }
            return channelConfig;
        }

    }
}
