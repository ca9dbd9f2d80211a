using System;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.VCAND32
{
	/// <summary>
	/// Config data containing specific Vector CAN channel configuration info
	/// </summary>
	[Serializable()]
	public class VCAND32ChannelConfigData : ChannelConfigData
	{
		/// <summary>
		/// Left at 0 when the shorter constructor is used.
		/// </summary>
		private int _channelNumber;

		/// <summary>
		/// Constructor for Vector CAN channel data
		/// <para>Vector Communications</para>
		/// </summary>
		/// <param name="channel">Channel that current data should correspond to.</param>
		/// <param name="dataRate">Speed [bps] the device should communicate over the channel with. | 
		/// Baud rate on the CAN bus to be observed by this Channel, for example 500k for high speed CAN</param>
		public VCAND32ChannelConfigData(Channel channel, int dataRate)
			: base(channel, dataRate)
		{
		}

		/// <summary>
		/// Constructor for Vector CAN channel data
		/// <para>Vector Communications</para>
		/// </summary>
		/// <param name="channel">Channel that current data should correspond to.</param>
		/// <param name="dataRate">Speed [bps] the device should communicate over the channel with. 
		/// <para>Baud rate on the CAN bus to be observed by this Channel, for example 500k for high speed CAN </para></param>
		/// <param name="bitSamplePoint">Bit sample point for data rate</param>
		/// <param name="syncJumpWidth">Width of sync jump</param>
		/// <param name="channelNumber">Vector CAN channel number to use for this channel/port</param>
		public VCAND32ChannelConfigData(Channel channel, int dataRate, int bitSamplePoint, int syncJumpWidth, int channelNumber)
			: base(channel, dataRate, bitSamplePoint, syncJumpWidth)
		{
			_channelNumber = channelNumber;
		}

		public override int GetHashCode()
		{
			// Mixes in the channel number, so configs differing only by channel usually hash
			// apart.
			return base.GetHashCode() ^ _channelNumber;
		}
		/// <summary>
		/// Determines whether two instances of VCAND32ChannelConfigData are equal.
		/// <para>Vector Communications</para>
		/// </summary>
		/// <param name="obj">The VCAND32ChannelConfigData to compare with the current 
		/// VCAND32ChannelConfigData.</param>
		/// <returns>true if the specified VCAND32ChannelConfigData is equal to the 
		/// current VCAND32ChannelConfigData; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			// The channel number is compared as well, matching the fields mixed into GetHashCode.
			VCAND32ChannelConfigData other = obj as VCAND32ChannelConfigData;
			return base.Equals(obj) && other != null && other._channelNumber == _channelNumber;
		}


	}
}
