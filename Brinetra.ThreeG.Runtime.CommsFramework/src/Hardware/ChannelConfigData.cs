/*
 * Holds a channel's physical layer, data rate, bit sample point and sync jump width as one value
 * for equality and hashing. Channels whose four values all match compare equal and hash alike.
 */
using System;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware
{
    /// <summary>
    /// The settings that make a hardware channel: two channels with equal settings share one
    /// connection on the device.
    /// </summary>
    [Serializable]
    public class ChannelConfigData
    {
        private readonly string _physicalLayer;
        private readonly int _dataRate;
        private readonly int _bitSamplePoint;
        private readonly int _syncJumpWidth;

        public ChannelConfigData(Channel channel, int dataRate)
            : this(channel, dataRate, 0, 0)
        {
        }

        public ChannelConfigData(Channel channel, int dataRate, int bitSamplePoint, int syncJumpWidth)
        {
            // The physical layer is stored as its enum name, so Equals compares the strings
            // ordinally. A null channel throws here.
            _physicalLayer = channel.PhysicalLayer.ToString();
            _dataRate = dataRate;
            _bitSamplePoint = bitSamplePoint;
            _syncJumpWidth = syncJumpWidth;
        }

        public string PhysicalLayer
        {
            get { return _physicalLayer; }
        }

        public int DataRate
        {
            get { return _dataRate; }
        }

        public override bool Equals(object obj)
        {
            ChannelConfigData other = obj as ChannelConfigData;
            return other != null && other._physicalLayer == _physicalLayer && other._dataRate == _dataRate
                && other._bitSamplePoint == _bitSamplePoint && other._syncJumpWidth == _syncJumpWidth;
        }

        public override int GetHashCode()
        {
            // Equal instances always hash equal because all four fields go in. The shifts move the
            // small timing values above the rate's low bits. For example, 500000 fits in 19 bits,
            // so a bit sample point shifted left by 20 starts above it.
            return _physicalLayer.GetHashCode() ^ _dataRate ^ (_bitSamplePoint << 20) ^ (_syncJumpWidth << 26);
        }
    }
}
