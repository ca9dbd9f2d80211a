/*
 * Wraps a J2534 pass-thru library behind the Device contract. Create hands out one cached instance
 * per registry entry, Open loads the library and opens the interface, and ConnectChannel opens a
 * hardware channel and pushes its configured parameters with SET_CONFIG. Every library status goes
 * through Check, which turns a failure into an Error carrying the library's own description.
 * Channel operations other than ConnectChannel and DeleteChannel first pass CheckChannel, so the
 * device must be open and the channel must hold an Id. Messages cross the boundary as
 * PASSTHRU_MSG, built by ToPassThruMsg and read back by ToMessage. Ioctl arguments go into
 * unmanaged buffers that are freed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Brinetra;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534
{
    /// <summary>
    /// A J2534 04.04 pass-thru device, driven through the vendor library its registry entry names.
    /// </summary>
    public class J2534Device : Device
    {
        /// <summary>
        /// Used both as the connect flag for 29-bit channels and as the matching TxFlags bit on
        /// each outgoing message.
        /// </summary>
        protected const uint CAN_29BIT_ID = 0x100;
        /// <summary>
        /// Set in TxFlags when the config has a "FramePad" key or the channel's physical layer is
        /// ISO15765.
        /// </summary>
        protected const uint ISO15765_FRAME_PAD = 0x40;
        /// <summary>
        /// Together with the next two, these are RxStatus bits. Receive skips any message with one
        /// of them set, so only messages without them count as answers.
        /// </summary>
        protected const uint TX_MSG_TYPE = 0x01;
        protected const uint START_OF_MESSAGE = 0x02;
        protected const uint TX_INDICATION = 0x08;

        private readonly J2534DeviceInformation _info;
        /// <summary>
        /// Filled by PassThruOpen and mirrored into the base _id. Both go back to 0 on Close, and
        /// every device-level call uses this as its handle.
        /// </summary>
        private uint _deviceId;

        public J2534Device(J2534DeviceInformation info)
        {
            _info = info;
        }

        /// <summary>
        /// Static, so it is shared by every caller in the process. It is guarded by locking on
        /// itself in Create.
        /// </summary>
        private static readonly Dictionary<string, J2534Device> _created = new Dictionary<string, J2534Device>();

        /// <summary>
        /// The device for a registry entry: the J2534-2 Brinetra interface, the 04.04 Brinetra
        /// interface, or a plain J2534 device. A pass-thru library opens its interface once a
        /// process, so every factory asking for the same entry shares one device.
        /// </summary>
        public static J2534Device Create(J2534DeviceInformation info)
        {
            lock (_created)
            {
                J2534Device device;
                // A null registry key name maps to the empty string, so all such entries share one
                // device.
                string key = info.RegistryKeyName ?? string.Empty;
                // Once a key is cached, later calls return the first device, built from the first
                // info. The info passed in then is ignored.
                if (!_created.TryGetValue(key, out device))
                {
                    // The DashTwo layout is tested first, so it wins even when IsBrinetraVci is
                    // also true.
                    device = info.Layout == J2534Version.DashTwo ? new BrinetraJ2534DashTwoDevice(info)
                        : info.IsBrinetraVci ? new BrinetraJ2534DashOneDevice(info)
                        : new J2534Device(info);
                    _created[key] = device;
                }

                return device;
            }
        }

        public J2534DeviceInformation Information
        {
            get { return _info; }
        }

        public uint DeviceId
        {
            get { return _deviceId; }
        }

        /// <summary>
        /// Keeps the vendor library loaded when the device is closed.
        /// </summary>
        public bool PreventLibraryUnload { get; set; }

        public override Error Open()
        {
            // Opening an open device is a no-op, so repeated Open calls through the shared
            // instance are harmless.
            if (_isOpen)
            {
                return null;
            }

            if (!J2534Dll.LoadPassThruLibrary(_info))
            {
                // Marks the device in error and returns Fatal. _driverLoaded stays false and
                // PassThruOpen is never tried.
                _inError = true;
                return new Error(new DllNotFoundException(_info.FunctionLib), ErrorLevel.Fatal, ErrorNumberType.OpenDriver, "Unable to load the J2534 library " + _info.FunctionLib, _info.Name);
            }

            // Set before PassThruOpen, so a failed open still leaves the library flagged as loaded
            // until Close unloads it.
            _driverLoaded = true;
            uint deviceId = 0;
            // The id written by the library is kept only when the status is success. On failure
            // the device stays closed.
            Error error = Check(J2534Dll.PassThruOpen(null, ref deviceId), "PassThruOpen");
            if (error == null)
            {
                _deviceId = deviceId;
                _id = deviceId;
                _isOpen = true;
            }

            return error;
        }

        public override Error Close()
        {
            Error error = null;
            if (_isOpen)
            {
                // Channels are released before PassThruClose, while the device id is still valid.
                error = _physicalChannelManager.RemoveAllChannels(this);
                Error closeError = Check(J2534Dll.PassThruClose(_deviceId), "PassThruClose");
                // The first error wins. The close still happens, and the open state and ids are
                // reset regardless of either result.
                error = error ?? closeError;
                _isOpen = false;
                _deviceId = 0;
                _id = 0;
            }

            // Runs whether or not the device was open, so Close also unloads a library whose
            // PassThruOpen failed, unless PreventLibraryUnload is set.
            if (!PreventLibraryUnload)
            {
                J2534Dll.UnloadPassThruDll();
                _driverLoaded = false;
            }

            return error;
        }

        /// <summary>
        /// Reads the interface's firmware version, its library's version and the J2534 API version.
        /// </summary>
        public virtual Error ReadPassThruVersion(out string firmwareVersion, out string dllVersion, out string apiVersion)
        {
            // The outputs default to empty strings, so callers always get non-null values even
            // when the device is closed or the call fails.
            firmwareVersion = dllVersion = apiVersion = string.Empty;
            Error error = CheckOpen("PassThruReadVersion");
            if (error == null)
            {
                error = Check(J2534Dll.PassThruReadVersion(_deviceId, out firmwareVersion, out dllVersion, out apiVersion), "PassThruReadVersion");
            }

            return error;
        }

        /// <summary>
        /// The battery voltage on the diagnostic connector, in millivolts.
        /// </summary>
        public virtual Error ReadBatteryVoltage(out uint millivolts)
        {
            millivolts = 0;
            Error error = CheckOpen("READ_VBATT");
            if (error == null)
            {
                // A 4-byte unmanaged buffer for the library to write the voltage into. It is freed
                // in the finally block even if the call throws.
                IntPtr output = Marshal.AllocHGlobal(sizeof(uint));
                try
                {
                    error = Check(J2534Dll.PassThruIoctl((int)_deviceId, (int)J2534Ioctl.READ_VBATT, IntPtr.Zero, output), "READ_VBATT");
                    millivolts = (uint)Marshal.ReadInt32(output);
                }
                finally
                {
                    Marshal.FreeHGlobal(output);
                }
            }

            return error;
        }

        public override Error Ping()
        {
            string firmware, dll, api;
            // A successful version read serves as the liveness test. The three strings are
            // discarded.
            return ReadPassThruVersion(out firmware, out dll, out api);
        }

        public override Error Reset()
        {
            // Only confirms the device is open; nothing is sent to the interface.
            return CheckOpen("Reset");
        }

        protected virtual uint GetProtocolId(Channel channel, string protocolName)
        {
            // Enum.Parse ignores case and also accepts numeric text, so "6" parses as ISO15765.
            // Unknown names throw, and ConnectChannel catches that.
            return (uint)(J2534ProtocolId)Enum.Parse(typeof(J2534ProtocolId), protocolName, true);
        }

        protected virtual uint GetProtocolId(Channel channel)
        {
            return GetProtocolId(channel, channel.Protocol.Name);
        }

        protected bool Is29Bit(Channel channel)
        {
            // Pads to 29-bit ids only when "Can29Bit" exists and converts to true. A value
            // Convert.ToBoolean cannot read throws.
            return channel.Config.KeyExists("Can29Bit") && Convert.ToBoolean(channel.Config["Can29Bit"]);
        }

        /// <summary>
        /// Connects the hardware channel at the channel's data rate (500 kbit/s on CAN and
        /// 10.4 kbit/s on K-line when none is set) and applies its device configuration.
        /// </summary>
        protected override Error ConnectChannel(Channel channel)
        {
            // Uses CheckOpen rather than CheckChannel because the channel has no Id yet.
            Error error = CheckOpen("PassThruConnect");
            if (error != null)
            {
                return error;
            }

            uint protocolId;
            try
            {
                // Any exception from the protocol lookup becomes a Fatal ConfigurationError
                // instead of propagating.
                protocolId = GetProtocolId(channel);
            }
            catch (Exception ex)
            {
                return new Error(ex, ErrorLevel.Fatal, ErrorNumberType.ConfigurationError, "Protocol " + channel.Protocol.Name + " is not supported by the J2534 device", string.Empty);
            }

            // A data rate of 0 means none was set, and the protocol's default applies below.
            uint baudRate = (uint)channel.DataRate;
            if (baudRate == 0)
            {
                // For example, an unset rate on a CAN protocol connects at 500000, and on any
                // other protocol at 10400.
                baudRate = channel.Protocol.IsAnyCanPhysicalLayer() ? 500000u : 10400u;
            }

            int channelId = 0;
            error = Check(J2534Dll.PassThruConnect(_deviceId, protocolId, Is29Bit(channel) ? CAN_29BIT_ID : 0, baudRate, ref channelId), "PassThruConnect");
            if (error == null)
            {
                // The Id must be assigned before SetConfig, because ConfigIoctl's CheckChannel
                // rejects a channel without one.
                channel.Id = channelId;
                List<DeviceConfig> configs = CreateDeviceConfigs(channel);
                // With nothing configured, no SET_CONFIG ioctl is issued at all.
                if (configs.Count > 0)
                {
                    error = SetConfig(channel, configs.ToArray());
                }
            }

            return error;
        }

        /// <summary>
        /// The configuration parameters of a channel: its timings, and every J2534 parameter its
        /// configuration names (e.g. "ISO15765_STMIN" or "LOOPBACK").
        /// </summary>
        protected internal virtual List<DeviceConfig> CreateDeviceConfigs(Channel channel)
        {
            // Timings come first, followed by the fixed list, and the SET_CONFIG array keeps that
            // order.
            List<DeviceConfig> configs = SetTimings(channel);
            foreach (J2534ConfigParameter parameter in new[] { J2534ConfigParameter.LOOPBACK, J2534ConfigParameter.ISO15765_BS, J2534ConfigParameter.ISO15765_STMIN, J2534ConfigParameter.BS_TX, J2534ConfigParameter.STMIN_TX, J2534ConfigParameter.ISO15765_WFT_MAX, J2534ConfigParameter.BIT_SAMPLE_POINT, J2534ConfigParameter.SYNC_JUMP_WIDTH, J2534ConfigParameter.NODE_ADDRESS })
            {
                // The config key is the member name itself: a key "ISO15765_STMIN" with value "0"
                // becomes DeviceConfig("ISO15765_STMIN", 0).
                AddIfConfigured(channel, configs, parameter.ToString(), parameter.ToString());
            }

            return configs;
        }

        /// <summary>
        /// The K-line timings (P1..P4, W0..W5, TIDLE, TINIL, TWUP) the configuration sets.
        /// </summary>
        protected virtual List<DeviceConfig> SetTimings(Channel channel)
        {
            List<DeviceConfig> configs = new List<DeviceConfig>();
            // Enum.GetValues yields members in ascending value order. The range test relies on
            // P1_MIN..TWUP being contiguous, and W0 is added by its own test.
            foreach (J2534ConfigParameter parameter in Enum.GetValues(typeof(J2534ConfigParameter)))
            {
                if ((parameter >= J2534ConfigParameter.P1_MIN && parameter <= J2534ConfigParameter.TWUP) || parameter == J2534ConfigParameter.W0)
                {
                    AddIfConfigured(channel, configs, parameter.ToString(), parameter.ToString());
                }
            }

            return configs;
        }

        protected static void AddIfConfigured(Channel channel, List<DeviceConfig> configs, string key, string parameter)
        {
            if (channel.Config.KeyExists(key))
            {
                // The value goes through Convert.ToUInt32, so one it cannot read throws rather
                // than returning an Error.
                configs.Add(new DeviceConfig(parameter, Convert.ToUInt32(channel.Config[key])));
            }
        }

        public override Error SetConfig(Channel channel, DeviceConfig[] configs)
        {
            return ConfigIoctl(channel, configs, J2534Ioctl.SET_CONFIG);
        }

        public override Error GetConfig(Channel channel, ref DeviceConfig[] configs)
        {
            // The array is not replaced: ConfigIoctl writes each read value into the existing
            // DeviceConfig objects.
            return ConfigIoctl(channel, configs, J2534Ioctl.GET_CONFIG);
        }

        private Error ConfigIoctl(Channel channel, DeviceConfig[] configs, J2534Ioctl ioctl)
        {
            Error error = CheckChannel(channel, ioctl.ToString());
            // After a successful channel check, a null or empty list returns null without any
            // ioctl.
            if (error != null || configs == null || configs.Length == 0)
            {
                return error;
            }

            // One contiguous block of SCONFIG items plus a separate SCONFIG_LIST header that
            // points at it. This is the layout the ioctl reads.
            int size = Marshal.SizeOf(typeof(J2534Dll.SCONFIG));
            IntPtr items = Marshal.AllocHGlobal(size * configs.Length);
            IntPtr list = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(J2534Dll.SCONFIG_LIST)));
            try
            {
                for (int i = 0; i < configs.Length; i++)
                {
                    J2534ConfigParameter parameter;
                    // Names are matched ignoring case. An unknown name returns before any ioctl is
                    // made, and the finally block still frees both buffers.
                    if (!Enum.TryParse(configs[i].Parameter, true, out parameter))
                    {
                        return new Error(new ArgumentException(configs[i].Parameter), ErrorLevel.Fatal, ErrorNumberType.ConfigurationError, "Unknown J2534 parameter " + configs[i].Parameter, string.Empty);
                    }

                    // Item i sits at items + i × size, so the third item is at items + 2 × size.
                    Marshal.StructureToPtr(new J2534Dll.SCONFIG { Parameter = (uint)parameter, Value = configs[i].Value }, items + (i * size), false);
                }

                Marshal.StructureToPtr(new J2534Dll.SCONFIG_LIST { NumOfParams = (uint)configs.Length, ConfigPtr = items }, list, false);
                error = Check(J2534Dll.PassThruIoctl(channel.Id.Value, (int)ioctl, list, IntPtr.Zero), ioctl.ToString());
                // For GET_CONFIG the library fills Value inside the same items, which are read
                // back in order before the buffers are freed.
                if (error == null && ioctl == J2534Ioctl.GET_CONFIG)
                {
                    for (int i = 0; i < configs.Length; i++)
                    {
                        configs[i].Value = ((J2534Dll.SCONFIG)Marshal.PtrToStructure(items + (i * size), typeof(J2534Dll.SCONFIG))).Value;
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(items);
                Marshal.FreeHGlobal(list);
            }

            return error;
        }

        /// <summary>
        /// Wakes the ECU the channel's way (five-baud or fast init on K-line) and exchanges the
        /// request, if any. A five-baud init answers with the ECU's key bytes.
        /// </summary>
        public override Error StartComms(Channel channel, Message request, out Message response)
        {
            response = null;
            Error error = CheckChannel(channel, "StartComms");
            if (error != null)
            {
                return error;
            }

            // The wake-up mode picks the start sequence. Modes other than the two init kinds just
            // exchange the request, if there is one.
            switch (channel.WakeUpMode)
            {
                case WakeUpType.FiveBaudInit:
                    // The address is parsed as hex, so "33" gives 0x33. Without the key, 0x33 is
                    // used.
                    byte address = channel.Config.KeyExists("WakeupAddress") ? Convert.ToByte(channel.Config["WakeupAddress"], 16) : (byte)0x33;
                    byte[] keyBytes;
                    error = FiveBaudInit(channel, address, out keyBytes);
                    if (error == null)
                    {
                        // The key bytes are the answer only when there is no request. Otherwise
                        // the Dispatch reply replaces them.
                        response = new Message(keyBytes);
                        if (request != null)
                        {
                            error = Dispatch(channel, request, out response);
                        }
                    }

                    break;
                case WakeUpType.FastInit:
                    // Fast init carries the request itself inside the ioctl, and the ECU's reply
                    // comes back from it.
                    error = FastInit(channel, request, out response);
                    break;
                default:
                    // With no request and no init, response stays null and null is returned.
                    if (request != null)
                    {
                        error = Dispatch(channel, request, out response);
                    }

                    break;
            }

            return error;
        }

        private Error FiveBaudInit(Channel channel, byte address, out byte[] keyBytes)
        {
            // Stays empty when the ioctl fails.
            keyBytes = new byte[0];
            IntPtr inBytes = Marshal.AllocHGlobal(1);
            // The output buffer holds exactly two key bytes.
            IntPtr outBytes = Marshal.AllocHGlobal(2);
            try
            {
                Marshal.WriteByte(inBytes, address);
                J2534Dll.SBYTE_ARRAY input = new J2534Dll.SBYTE_ARRAY { NumOfBytes = 1, BytePtr = inBytes };
                J2534Dll.SBYTE_ARRAY output = new J2534Dll.SBYTE_ARRAY { NumOfBytes = 2, BytePtr = outBytes };
                Error error = Check(J2534Dll.PassThruIoctl(channel.Id.Value, (int)J2534Ioctl.FIVE_BAUD_INIT, ref input, ref output), "FIVE_BAUD_INIT");
                if (error == null)
                {
                    // The library's reported count is clipped to 2 so the copy never reads past
                    // the buffer. A report of 1 copies one byte.
                    keyBytes = new byte[Math.Min(2, (int)output.NumOfBytes)];
                    Marshal.Copy(outBytes, keyBytes, 0, keyBytes.Length);
                }

                return error;
            }
            finally
            {
                Marshal.FreeHGlobal(inBytes);
                Marshal.FreeHGlobal(outBytes);
            }
        }

        private Error FastInit(Channel channel, Message request, out Message response)
        {
            response = null;
            int size = Marshal.SizeOf(typeof(J2534Dll.PASSTHRU_MSG));
            IntPtr input = Marshal.AllocHGlobal(size);
            IntPtr output = Marshal.AllocHGlobal(size);
            try
            {
                // A missing request is sent as an empty message. The output is pre-filled with an
                // empty message carrying the channel's protocol id and flags for the library to
                // overwrite.
                Marshal.StructureToPtr(ToPassThruMsg(channel, request ?? new Message(new byte[0])), input, false);
                Marshal.StructureToPtr(ToPassThruMsg(channel, new Message(new byte[0])), output, false);
                Error error = Check(J2534Dll.PassThruIoctl(channel.Id.Value, (int)J2534Ioctl.FAST_INIT, input, output), "FAST_INIT");
                if (error == null)
                {
                    // The response keeps only DataSize bytes of the returned message.
                    response = ToMessage((J2534Dll.PASSTHRU_MSG)Marshal.PtrToStructure(output, typeof(J2534Dll.PASSTHRU_MSG)));
                }

                return error;
            }
            finally
            {
                Marshal.FreeHGlobal(input);
                Marshal.FreeHGlobal(output);
            }
        }

        public override Error Send(Channel channel, Message message)
        {
            // A single send is a batch of one, sharing SendMultiple's checks and conversion.
            return SendMultiple(channel, new[] { message });
        }

        public override Error SendMultiple(Channel channel, Message[] messages)
        {
            Error error = CheckChannel(channel, "PassThruWriteMsgs");
            if (error == null)
            {
                // Each message gets the channel's protocol id and flags. The library may lower
                // count, which is passed by reference.
                J2534Dll.PASSTHRU_MSG[] msgs = messages.Select(m => ToPassThruMsg(channel, m)).ToArray();
                int count = msgs.Length;
                // The channel's receive timeout doubles as the write timeout.
                error = Check(J2534Dll.PassThruWriteMsgs(channel.Id.Value, msgs, ref count, channel.RxTimeout), "PassThruWriteMsgs");
            }

            return error;
        }

        /// <summary>
        /// Reads the next message from the ECU within the channel's receive timeout; loop-back
        /// echoes and transmit indications are skipped.
        /// </summary>
        public override Error Receive(Channel channel, out Message response)
        {
            response = null;
            Error error = CheckChannel(channel, "PassThruReadMsgs");
            // The deadline is computed once, so time spent skipping echoes counts against the same
            // RxTimeout.
            DateTime end = DateTime.Now.AddMilliseconds(channel.RxTimeout);
            while (error == null && response == null)
            {
                J2534Dll.PASSTHRU_MSG[] msgs = new J2534Dll.PASSTHRU_MSG[1];
                int count = 1;
                // The remaining time is clamped at 0. For example, with RxTimeout 1000 and 300 ms
                // already spent on echoes, the next read waits about 700 ms.
                int timeout = Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds);
                error = Check(J2534Dll.PassThruReadMsgs(channel.Id.Value, msgs, ref count, timeout), "PassThruReadMsgs");
                // A message is accepted only if a read returned one and none of the three
                // transmit-side RxStatus bits is set.
                if (error == null && count > 0 && (msgs[0].RxStatus & (TX_MSG_TYPE | START_OF_MESSAGE | TX_INDICATION)) == 0)
                {
                    response = ToMessage(msgs[0]);
                }
                else if (error == null && DateTime.Now >= end)
                {
                    error = Check(J2534Error.ERR_TIMEOUT, "PassThruReadMsgs");
                }
            }

            return error;
        }

        public override Error ReceiveMultiple(Channel channel, out Message[] response, int pNumMsgs)
        {
            List<Message> messages = new List<Message>();
            Error error = null;
            // Each Receive gets its own full RxTimeout, and the loop stops at the first error.
            // With pNumMsgs 3, two answers followed by a timeout return those two.
            while (error == null && messages.Count < pNumMsgs)
            {
                Message message;
                error = Receive(channel, out message);
                if (error == null)
                {
                    messages.Add(message);
                }
            }

            response = messages.ToArray();
            // The error is dropped whenever at least one message was read. A pNumMsgs of 0 or less
            // returns an empty array and null.
            return messages.Count > 0 ? null : error;
        }

        public override Error CreateFilter(Channel channel, Filter requiredFilter)
        {
            Error error = CheckChannel(channel, "PassThruStartMsgFilter");
            if (error == null)
            {
                // Mask and pattern go through ToPassThruMsg, so they carry the channel's protocol
                // id and TxFlags like any sent message.
                J2534Dll.PASSTHRU_MSG mask = ToPassThruMsg(channel, new Message(requiredFilter.MaskFilter));
                J2534Dll.PASSTHRU_MSG pattern = ToPassThruMsg(channel, new Message(requiredFilter.PatternFilter));
                J2534Dll.PASSTHRU_MSG? flowControl = null;
                // Only flow-control filters pass a third message. Other filter types pass null.
                if (requiredFilter.FilterType == FilterType.FlowControl)
                {
                    flowControl = ToPassThruMsg(channel, new Message(requiredFilter.FlowControl));
                }

                int filterId = 0;
                error = Check(J2534Dll.PassThruStartMsgFilter(channel.Id.Value, (int)requiredFilter.FilterType, ref mask, ref pattern, flowControl, ref filterId), "PassThruStartMsgFilter");
                if (error == null)
                {
                    // The id is stored on the filter so RemoveFilters can stop it later.
                    requiredFilter.FilterId = filterId;
                }
            }

            return error;
        }

        public override Error DeleteFilter(Channel channel, int filterId)
        {
            Error error = CheckChannel(channel, "PassThruStopMsgFilter");
            return error ?? Check(J2534Dll.PassThruStopMsgFilter(channel.Id.Value, filterId), "PassThruStopMsgFilter");
        }

        public override Error DeleteChannel(Channel channel)
        {
            // Needs no open device. The Id is cleared whatever PassThruDisconnect returns, so
            // afterwards the channel counts as unconnected.
            Error error = null;
            if (channel.Id.HasValue)
            {
                error = Check(J2534Dll.PassThruDisconnect(channel.Id.Value), "PassThruDisconnect");
                channel.Id = null;
            }

            return error;
        }

        public override Error AddToFunctLookupTable(Channel channel, byte address)
        {
            Error error = CheckChannel(channel, "ADD_TO_FUNCT_MSG_LOOKUP_TABLE");
            if (error == null)
            {
                // One unmanaged byte holds the address. The output array is left empty.
                IntPtr bytes = Marshal.AllocHGlobal(1);
                try
                {
                    Marshal.WriteByte(bytes, address);
                    J2534Dll.SBYTE_ARRAY input = new J2534Dll.SBYTE_ARRAY { NumOfBytes = 1, BytePtr = bytes };
                    J2534Dll.SBYTE_ARRAY output = new J2534Dll.SBYTE_ARRAY();
                    error = Check(J2534Dll.PassThruIoctl(channel.Id.Value, (int)J2534Ioctl.ADD_TO_FUNCT_MSG_LOOKUP_TABLE, ref input, ref output), "ADD_TO_FUNCT_MSG_LOOKUP_TABLE");
                }
                finally
                {
                    Marshal.FreeHGlobal(bytes);
                }
            }

            return error;
        }

        public virtual Error StartPeriodicMessage(Channel channel, Message message, int intervalMs, out int messageId)
        {
            messageId = 0;
            Error error = CheckChannel(channel, "PassThruStartPeriodicMsg");
            if (error == null)
            {
                J2534Dll.PASSTHRU_MSG msg = ToPassThruMsg(channel, message);
                // messageId comes from the library and is what StopPeriodicMessage expects.
                // intervalMs is passed on unchanged.
                error = Check(J2534Dll.PassThruStartPeriodicMsg(channel.Id.Value, ref msg, ref messageId, intervalMs), "PassThruStartPeriodicMsg");
            }

            return error;
        }

        public virtual Error StopPeriodicMessage(Channel channel, int messageId)
        {
            Error error = CheckChannel(channel, "PassThruStopPeriodicMsg");
            return error ?? Check(J2534Dll.PassThruStopPeriodicMsg(channel.Id.Value, messageId), "PassThruStopPeriodicMsg");
        }

        /// <summary>
        /// Empties the channel's receive buffer.
        /// </summary>
        public virtual Error ClearReceiveBuffer(Channel channel)
        {
            Error error = CheckChannel(channel, "CLEAR_RX_BUFFER");
            return error ?? Check(J2534Dll.PassThruIoctl(channel.Id.Value, (int)J2534Ioctl.CLEAR_RX_BUFFER, IntPtr.Zero, IntPtr.Zero), "CLEAR_RX_BUFFER");
        }

        protected override Error CheckForValidChannelId(Channel channel, string p)
        {
            // Overrides the base check with the open test only, so a null channel is not caught
            // here.
            return CheckOpen(p);
        }

        protected J2534Dll.PASSTHRU_MSG ToPassThruMsg(Channel channel, Message message)
        {
            // Data is always MaxDataSize bytes with the message copied to its start. A longer
            // message makes Array.Copy throw.
            J2534Dll.PASSTHRU_MSG msg = new J2534Dll.PASSTHRU_MSG { Data = new byte[J2534Dll.MaxDataSize] };
            // Only the low 16 bits of the protocol id are kept, so 0x12345 would become 0x2345.
            msg.ProtocolID = GetProtocolId(channel) & 0xFFFF;
            msg.DataSize = (uint)message.Length;
            Array.Copy(message.Data, msg.Data, message.Length);
            if (Is29Bit(channel))
            {
                msg.TxFlags |= CAN_29BIT_ID;
            }

            // Only the presence of "FramePad" matters: a value of "false" still pads.
            if (channel.Config.KeyExists("FramePad") || channel.PhysicalLayer == PhysicalLayer.ISO15765)
            {
                msg.TxFlags |= ISO15765_FRAME_PAD;
            }

            return msg;
        }

        protected static Message ToMessage(J2534Dll.PASSTHRU_MSG msg)
        {
            // Copies just the first DataSize bytes out of the fixed-size buffer.
            byte[] data = new byte[msg.DataSize];
            Array.Copy(msg.Data, data, data.Length);
            return new Message(data);
        }

        private Error CheckOpen(string function)
        {
            return _isOpen ? null : new Error(new InvalidOperationException("J2534 device not open"), ErrorLevel.Fatal, ErrorNumberType.Uninitialised, function + ": the J2534 device is not open", string.Empty);
        }

        private Error CheckChannel(Channel channel, string function)
        {
            Error error = CheckOpen(function);
            // A channel that was never connected, or whose Id was cleared by DeleteChannel, is
            // rejected before the library is touched.
            if (error == null && (channel == null || !channel.Id.HasValue))
            {
                error = new Error(new InvalidOperationException("Channel not connected"), ErrorLevel.Fatal, ErrorNumberType.DeviceError, function + ": the channel is not connected", string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Null for STATUS_NOERROR; otherwise an error naming the function, the J2534 code and the
        /// library's own description. An empty buffer or a timeout is Minor.
        /// </summary>
        protected Error Check(J2534Error result, string function)
        {
            if (result == J2534Error.STATUS_NOERROR)
            {
                return null;
            }

            string description;
            // The library's last-error text is fetched only on failure and appended after the
            // status name.
            J2534Dll.PassThruGetLastError(out description);
            // ERR_BUFFER_EMPTY or ERR_TIMEOUT give Minor. Every other failure gives Major, so a
            // read that simply found nothing ranks below a real device fault.
            ErrorLevel level = result == J2534Error.ERR_BUFFER_EMPTY || result == J2534Error.ERR_TIMEOUT ? ErrorLevel.Minor : ErrorLevel.Major;
            return new Error(new J2534Exception(result), level, ErrorNumberType.DeviceError, function + " failed: " + result + " " + description, string.Empty);
        }
    }

    /// <summary>
    /// A J2534 function's error code.
    /// </summary>
    [Serializable]
    public class J2534Exception : Exception
    {
        public J2534Exception(J2534Error error)
            : base(error.ToString())
        {
            // Keeps the raw status for callers. The exception message is the status's enum name.
            Error = error;
        }

        public J2534Error Error { get; private set; }
    }
}
