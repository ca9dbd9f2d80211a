/*
 * Extends the base J2534 device with J1962 pin selection, CAN mixed format, TP2.0 settings and
 * echo-byte UART timings. CreateDeviceConfigs builds the SetConfig parameter list for a channel.
 * It adds the pin word and the mixed-format value once each, then hands protocols other than
 * pin-switched TP2.0 to the base class. SetConfig marks the channel after a successful call so
 * those two parameters are not sent again. GetProtocolId rewrites the protocol name with a channel
 * suffix or a pin-switched suffix before parsing it into the adapter's protocol enumeration. The
 * private readers take optional values from the channel's Config and fall back to defaults when a
 * value is out of range or not an enum member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Registry;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Conversion;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Brinetra
{
    public class BrinetraJ2534DashTwoDevice : BrinetraJ2534DashOneDevice
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrinetraJ2534DashTwoDevice"/>
        ///  class.
        /// </summary>
        public BrinetraJ2534DashTwoDevice(J2534DeviceInformation info)
            : base(info)
        {
        }

        #region SC_SetConfig Implementation

        /// <summary>
        /// Creates the device specific configurations for a specific protocol
        /// </summary>
        protected internal override List<DeviceConfig> CreateDeviceConfigs(Channel channel)
        {
            var configs = new List<DeviceConfig>();
            uint value;

            // Config valid for all communications

            // J1962 pin configuration
            ushort mod_value = (channel as J2534Channel).PinsConfigured ? (ushort)0 : GetJ1962Pins(channel);
            // A channel whose pins were already set gets 0 here, and 0 adds no J1962_PINS entry.
            // The PinsConfigured flag is set by SetConfig only after a successful call.
            value = mod_value;
            if (value > 0)
                configs.Add(new DeviceConfig("J1962_PINS", value));

            // CAN Mixed Format
            if (GetCanMixedFormat(channel, out value) && !(channel as J2534Channel).IsCanMixedFormatConfigured)
            {
                // GetCanMixedFormat runs first and fills value. The entry is skipped once
                // SetConfig has recorded a successful send for this channel.
                configs.Add(new DeviceConfig("CAN_MIXED_FORMAT", value));
            }

            // Config valid for specific protocols
            var protocolId = EnumUtil.Parse<BrinetraJ2534DashTwoProtocolId>(channel.Protocol.Name);

            // Config for TP20
            if (protocolId == BrinetraJ2534DashTwoProtocolId.TP2_0_PS)
            {
                // The protocol name must parse as a member of the adapter's enumeration.
                // Pin-switched TP2.0 gets its own settings and does not receive the base class
                // configs.
                configs.AddRange(CreateTP20DeviceConfigs(channel));
            }
            else
            {
                // For the rest, let Dash 1 create them
                configs.AddRange(base.CreateDeviceConfigs(channel));
            }

            // The common pin and mixed-format entries always come before the protocol-specific
            // ones.
            return configs;
        }

        protected bool J1962PinConfigurationPresent(DeviceConfig[] configs)
        {
            return configs.Where(x => x.Parameter == "J1962_PINS").Count() > 0;
        }

        protected bool IsCanMixedFormatPresent(DeviceConfig[] configs)
        {
            return configs.Where(x => x.Parameter == "CAN_MIXED_FORMAT").Any();
        }

        public override Error SetConfig(Channel channel, DeviceConfig[] configs)
        {
            // The channel flags change only when the base returns null, meaning no error. A failed
            // call leaves them clear, so the next CreateDeviceConfigs includes the pins and mixed
            // format again.
            var result = base.SetConfig(channel, configs);
            if (result == null && J1962PinConfigurationPresent(configs))
                (channel as J2534Channel).PinsConfigured = true;
            if (result == null && IsCanMixedFormatPresent(configs))
                (channel as J2534Channel).IsCanMixedFormatConfigured = true;
            return result;
        }
        #endregion

        #region SC_ConnectChannel Implementation

        /// <summary>
        /// Builds the adapter's protocol name before parsing it. When the config has a
        /// "ChannelNumber", "_CH" plus that number is appended, e.g. "ISO15765" with channel 2
        /// becomes "ISO15765_CH2". Otherwise a configured "J1962PrimaryPin" selects the
        /// pin-switched "_PS" variant, added only once. The result must name a
        /// BrinetraJ2534DashTwoProtocolId member.
        /// </summary>
        protected override uint GetProtocolId(Channel channel, string protocolName)
        {
            if (channel.Config.KeyExists("ChannelNumber"))
            {
                // ChannelNumber takes precedence. When it is present, J1962PrimaryPin is ignored
                // and no _PS suffix is added.
                protocolName = protocolName + "_CH" + channel.Config["ChannelNumber"];
            }
            else
            {
                if (channel.Config.KeyExists("J1962PrimaryPin") && !protocolName.EndsWith("_PS"))
                {
                    protocolName += "_PS";
                }
            }
            return (uint)EnumUtil.Parse<BrinetraJ2534DashTwoProtocolId>(protocolName);
        }

        protected override uint GetProtocolId(Channel channel)
        {
            // Uses the protocol's own name as the starting point for the suffix rules.
            return GetProtocolId(channel, channel.Protocol.Name);
        }
        #endregion

        #region Private methods

        private ushort GetJ1962Pins(Channel channel)
        {
            ushort j1962Pins = 0;
            if (channel.Config.KeyExists("J1962PrimaryPin"))
                j1962Pins = (ushort)(channel.Config["J1962PrimaryPin"].ToUInt16() << 8);

            if (channel.Config.KeyExists("J1962SecondaryPin"))
                j1962Pins += channel.Config["J1962SecondaryPin"].ToUInt16();

            return j1962Pins;
        }

        private bool GetCanMixedFormat(Channel channel, out uint value)
        {
            bool valid = false;
            value = 0;

            // Only the three CAN-based ISO 15765 layers accept this setting. Other layers return
            // false with value 0.
            if (channel.PhysicalLayer == PhysicalLayer.ISO15765 ||
                channel.PhysicalLayer == PhysicalLayer.SW_ISO15765 ||
                channel.PhysicalLayer == PhysicalLayer.FT_ISO15765)
            {
                if (channel.Config.KeyExists("CANMixedFormat"))
                {
                    value = (uint)channel.Config["CANMixedFormat"].ToUInt16();
                    // An undefined value becomes 0, but the method still returns true, so a
                    // present key still produces an entry carrying 0.
                    if (!Enum.IsDefined(typeof(J2534CanMixedFormat), value))
                        value = 0;
                    valid = true;
                }
            }
            return valid;
        }

        private bool GetSWCANHighSpeedDataRate(Channel channel, out uint value)
        {
            bool valid = false;
            // 83333 is returned when the layer does not match, the key is absent, or the
            // configured rate falls outside 5..500000. For example, 1000000 reverts to 83333 while
            // the method still returns true.
            value = 83333;

            if (channel.PhysicalLayer == PhysicalLayer.SW_ISO15765 ||
                channel.PhysicalLayer == PhysicalLayer.SW_CAN)
            {

                if (channel.Config.KeyExists("SW_CAN_HS_Data_Rate"))
                {
                    value = (uint)channel.Config["SW_CAN_HS_Data_Rate"].ToUInt32();
                    if (value < 5 || value > 500000)
                        value = 83333;
                    valid = true;
                }
            }
            return valid;
        }

        private bool GetSWCANSpeedChangeEnable(Channel channel, out uint value)
        {
            bool valid = false;
            value = 0;
            // Follows the mixed-format reader's pattern. Values not defined in
            // J2534SWCanSpeedChange become 0 yet still count as present.
            if (channel.PhysicalLayer == PhysicalLayer.SW_ISO15765 ||
                channel.PhysicalLayer == PhysicalLayer.SW_CAN)
            {

                if (channel.Config.KeyExists("SW_CAN_SpeedChange_Enable"))
                {
                    value = (uint)channel.Config["SW_CAN_SpeedChange_Enable"].ToUInt16();
                    if (!Enum.IsDefined(typeof(J2534SWCanSpeedChange), value))
                        value = 0;
                    valid = true;
                }
            }
            return valid;
        }

        private bool GetSWCANResSwitch(Channel channel, out uint value)
        {
            bool valid = false;
            value = 0;
            // Follows the same pattern. Values not defined in J2534SWCanResSwitch become 0 and the
            // method still returns true.
            if (channel.PhysicalLayer == PhysicalLayer.SW_ISO15765 ||
                channel.PhysicalLayer == PhysicalLayer.SW_CAN)
            {

                if (channel.Config.KeyExists("SW_CAN_Res_Switch"))
                {
                    value = (uint)channel.Config["SW_CAN_Res_Switch"].ToUInt16();
                    if (!Enum.IsDefined(typeof(J2534SWCanResSwitch), value))
                        value = 0;
                    valid = true;
                }
            }
            return valid;
        }

        #region TP20

        private List<DeviceConfig> CreateTP20DeviceConfigs(Channel channel)
        {
            var configs = new List<DeviceConfig>();
            // These TP2.0 parameters are fixed and are added for every pin-switched TP2.0 channel,
            // whatever the channel's config says.
            configs.Add(new DeviceConfig("TP2_0_T_BR_INT", 20));
            configs.Add(new DeviceConfig("TP2_0_T_E", 100));
            configs.Add(new DeviceConfig("TP2_0_MNTC", 10));
            configs.Add(new DeviceConfig("TP2_0_T_CTA", 1000));
            configs.Add(new DeviceConfig("TP2_0_MNCT", 5));
            configs.Add(new DeviceConfig("TP2_0_MNTB", 5));
            configs.Add(new DeviceConfig("TP2_0_MNT", 2));
            configs.Add(new DeviceConfig("TP2_0_T_WAIT", 100));
            // T1 and T3 depend on which adapter the DeviceFactory reports is in use. The
            // BrinetraJ2534 adapter gets 138/50; every other adapter gets 100/5.
            if (DeviceFactory.Instance.DeviceInUse == AvailableDevices.BrinetraJ2534)
            {
                configs.Add(new DeviceConfig("TP2_0_T1", 138));
                configs.Add(new DeviceConfig("TP2_0_T3", 50));
            }
            else
            {
                configs.Add(new DeviceConfig("TP2_0_T1", 100));
                configs.Add(new DeviceConfig("TP2_0_T3", 5));
            }

            configs.Add(new DeviceConfig("TP2_0_IDENTIFIER", 0));
            configs.Add(new DeviceConfig("TP2_0_RXIDPASSIVE", 0));
            // The acknowledgement delay entry is added only for one specific other adapter
            // reported by the factory.
            if (DeviceFactory.Instance.DeviceInUse == AvailableDevices.DrewVCI2J2534)
                configs.Add(new DeviceConfig("TP2_0_ACK_DELAY", 14));

            // Block-indication and fast-comms entries come from channel-dependent helpers and are
            // appended after all the fixed values.
            configs.AddRange(SetBlockIndications(channel));

            // Fast Commms mode
            configs.AddRange(SetFastCommsMode(channel));

            return configs;
        }
        #endregion

        protected override List<DeviceConfig> SetTimings(Channel channel)
        {
            // Starts from the base timing list and appends to it, so base entries come first. For
            // any physical layer other than UART_ECHO_BYTE, the base list is returned unchanged.
            List<DeviceConfig> configs = base.SetTimings(channel);
            switch (channel.PhysicalLayer)
            {
                case Enumerations.PhysicalLayer.UART_ECHO_BYTE:

                    // Each echo-byte timing is optional. It is added only when its key is present
                    // in the channel config, converted to an unsigned 32-bit value.
                    if (channel.Config.KeyExists("UEB_T0_MIN"))
                        configs.Add(new DeviceConfig("UEB_T0_MIN", Convert.ToUInt32(channel.Config["UEB_T0_MIN"])));

                    if (channel.Config.KeyExists("UEB_T1_MAX"))
                        configs.Add(new DeviceConfig("UEB_T1_MAX", Convert.ToUInt32(channel.Config["UEB_T1_MAX"])));

                    if (channel.Config.KeyExists("UEB_T2_MAX"))
                        configs.Add(new DeviceConfig("UEB_T2_MAX", Convert.ToUInt32(channel.Config["UEB_T2_MAX"])));

                    if (channel.Config.KeyExists("UEB_T3_MAX"))
                        configs.Add(new DeviceConfig("UEB_T3_MAX", Convert.ToUInt32(channel.Config["UEB_T3_MAX"])));

                    if (channel.Config.KeyExists("UEB_T4_MIN"))
                        configs.Add(new DeviceConfig("UEB_T4_MIN", Convert.ToUInt32(channel.Config["UEB_T4_MIN"])));

                    if (channel.Config.KeyExists("UEB_T5_MAX"))
                        configs.Add(new DeviceConfig("UEB_T5_MAX", Convert.ToUInt32(channel.Config["UEB_T5_MAX"])));

                    if (channel.Config.KeyExists("UEB_T6_MAX"))
                        configs.Add(new DeviceConfig("UEB_T6_MAX", Convert.ToUInt32(channel.Config["UEB_T6_MAX"])));

                    if (channel.Config.KeyExists("UEB_T7_MIN"))
                        configs.Add(new DeviceConfig("UEB_T7_MIN", Convert.ToUInt32(channel.Config["UEB_T7_MIN"])));

                    if (channel.Config.KeyExists("UEB_T7_MAX"))
                        configs.Add(new DeviceConfig("UEB_T7_MAX", Convert.ToUInt32(channel.Config["UEB_T7_MAX"])));

                    if (channel.Config.KeyExists("UEB_T9_MIN"))
                        configs.Add(new DeviceConfig("UEB_T9_MIN", Convert.ToUInt32(channel.Config["UEB_T9_MIN"])));

                    break;

            }
            return configs;
        }

        #endregion
    }
}
