/*
 * Drives a CAN interface through the XL driver wrapper. The constructor opens the driver, Open
 * reads or writes the per-channel application configuration, and Connect maps a Channel onto a
 * hardware port, sets bit timing, activates the port and starts that channel's receive thread.
 * Every driver call stores its status in _currentStatus, and CheckForError turns that status into
 * an Error and sets _inError, so each call must be checked before the next call overwrites the
 * status. Sending, filtering and teardown all use the port handle kept in Channel.Id and the
 * access mask copied onto the VCAND32Channel during connection.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using vxlapi_NET20;
using System.Threading;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;
using Brinetra.ThreeG.Utilities.Conversion;


namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.VCAND32
{
    public class VCAND32Device : Device
    {
        protected static uint _currentId;
        private XLDriver _driver;

        /// <summary>
        /// Holds the status of the most recent driver call. CheckStatus, CheckForError and
        /// GetErrorNumber read it, so it is only meaningful right after the call that set it.
        /// </summary>
        protected XLClass.XLstatus _currentStatus;
        protected byte _numberOfChannels;
        protected uint _hwType;
        protected uint _busType;
        /// <summary>
        /// Every GetApplConfig, SetApplConfig and OpenPort call here uses this name, so channel
        /// mappings written by CheckAndSetConfig are the ones ConnectChannel reads back.
        /// </summary>
        private string _appName = "BrinetraCommsFramework";

        /// <summary>
        /// Contains the channel index gotten from the above function
        /// </summary>
        protected Dictionary<uint, uint> _channels;

        /// <summary>
        /// Rx Reader Thread
        /// </summary>
        protected Thread rxThread;

        ////Variables used to add new channels
        protected UInt64 _permissionMask;
        /// <summary>
        /// These device-wide masks are overwritten by each ConnectChannel. Their values are copied
        /// onto the channel, and the later per-channel calls use the channel's copy rather than
        /// these fields.
        /// </summary>
        protected UInt64 _accessMask;
        /// <summary>
        /// Set by ConnectChannel only when OpenPort grants a nonzero permission mask. Bit timing is
        /// written only while it is true.
        /// </summary>
        private bool _initAccess;
        /// <summary>
        /// Captured in Connect before ConnectChannel assigns Channel.Id, so ConnectChannel can
        /// still tell afterwards whether the channel must be registered with the physical channel
        /// manager.
        /// </summary>
        private bool _addNewChannel;


        /// <summary>
        /// Constructor for VCAND32Device
        /// </summary>
        public VCAND32Device(out Error error)
        {
            error = null;
            if (_driver == null && !_inError)
            {
                // The physical channel manager is created even when opening the driver fails. The
                // failure reaches the caller only through the out error.
                error = OpenDriver();
                //Initialise the physical channel Manager
                _physicalChannelManager = new VCAND32PhysicalChannelManager();
            }
        }

        #region Public Methods

        internal XLDriver Driver
        {
            get { return _driver; }
            set { _driver = value; }
        }

        /// <summary>
        /// Open the XL Driver
        /// </summary>
        Error OpenDriver()
        {
            _driver = new XLDriver();
            Error error;
            if (_driver != null)
            {
                _driverLoaded = true;
                //Open the driver
                _currentStatus = _driver.XL_OpenDriver();
                // _driverLoaded is already set before the open is attempted. _isOpen is set only
                // on success, and CheckForError then sets _inError from the same status.
                if (_currentStatus == XLClass.XLstatus.XL_SUCCESS)
                {
                    _isOpen = true;
                    _inError = false;
                }

                error = CheckForError("Open Driver");
            }
            else
            {
                error = new Error(new Exception("XL Driver is null"), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.OpenDriver, "Failed to open Device : Possibly not connected", String.Empty);

            }
            return error;
        }



        /// <summary>
        /// Copies the last driver status into _inError without building an Error. Send uses this to
        /// decide whether to flush the channel's queues first.
        /// </summary>
        protected void CheckStatus()
        {
            if (_currentStatus != XLClass.XLstatus.XL_SUCCESS)
            {
                _inError = true;
            }
            else
            {
                _inError = false;
            }
        }

        protected Error CheckAndSetConfig()
        {
            // For each channel index the application configuration is read. Only when that read
            // fails is a mapping written, from application channel i to hardware channel i.
            // CheckForError sees only the status left by the last driver call of the loop, so an
            // earlier failure followed by a later success is not reported.
            for (uint i = 0; i < _numberOfChannels; i++)
            {
                //On most Systems a 1:1 mapping is realistic. 
                uint channelIndex = i;
                uint channelMask = 0;
                _currentStatus = _driver.XL_GetApplConfig(_appName, i, ref _hwType, ref channelMask, ref channelIndex, _busType);

                if (_currentStatus != XLClass.XLstatus.XL_SUCCESS)
                {
                    //create the configuration setting for 1 HW and 1 Channel
                    _currentStatus = _driver.XL_SetApplConfig(_appName, i, _hwType, channelMask, i, _busType);
                }
            }
            // The channel map is recreated empty on every call, which drops any earlier entries.
            _channels = new Dictionary<uint, uint>(_numberOfChannels);

            return CheckForError("CheckAndSetConfig");
        }

        public override Error Ping()
        {
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "VCAND Ping", string.Empty);
        }

        /// <summary>
        /// The driver itself was opened by the constructor. Open only prepares the application
        /// configuration, so calling it again repeats that read-or-write pass.
        /// </summary>
        public override Error Open()
        {
            //Only open this once!
            return CheckAndSetConfig();
        }


        /// <summary>
        /// When the device is not open or is in error, nothing is attempted and null is returned.
        /// Otherwise the physical channel manager resolves the channel's id first, and
        /// ConnectChannel then does the hardware work.
        /// </summary>
        public override Error Connect(Channel channel)
        {
            Error error = null;
            //Check we are open and we are not in error
            if (_isOpen && !_inError)
            {
                error = _physicalChannelManager.GetChannelId(this, channel.Config, channel);

                if (error == null)
                {
                    //If the channel does not have the Id Value then
                    //We need to add a new channel
                    _addNewChannel = !channel.Id.HasValue;
                    ////We connect to one of the channels
                    error = ConnectChannel(channel);

                }
            }
            return error;
        }

        /// <summary>
        /// The steps run in driver order: read the application config, open the port, request chip
        /// state, set bit timing, activate, register notification and start the reader, then
        /// register the channel. After the config read, each step runs only when every earlier step
        /// returned no error.
        /// </summary>
        protected override Error ConnectChannel(Channel channel)
        {
            Error error = null;
            int nPortHandle = 0;
            int nChannelToConnect = -1;
            _initAccess = false;

            VCAND32Channel newChannel = channel as VCAND32Channel;

            //Get parameters from the buffer
            //Hardware Channel Index on Hardware
            nChannelToConnect = ConvertUtil.ToInt32(channel.Config["ChannelNumber"]);

            uint channelIndex = 0;
            uint channelMask = 0;

            _currentStatus = _driver.XL_GetApplConfig(_appName, (uint)nChannelToConnect - 1, ref _hwType, ref channelIndex, ref channelMask, _busType);

            error = CheckForError("ConnectChannel: Get Config from channel");
            newChannel.HwIndex = channelIndex;
            newChannel.HwChannel = channelMask;

            //Index, channel
            _accessMask = _driver.XL_GetChannelMask((int)_hwType, (int)newChannel.HwIndex, (int)newChannel.HwChannel);
            // OpenPort takes the permission mask by reference. Seeding it with the access mask
            // requests init access for the same channels, and the driver writes back what was
            // granted.
            _permissionMask = _accessMask;
            newChannel.AccessMask = _accessMask;

            if (error == null)
            {
                //Ok now we have the hardware type and channel, we can open the port
                _currentStatus = _driver.XL_OpenPort(ref nPortHandle,
                    _appName,
                    _accessMask, 
                    ref _permissionMask,
                    1,
                    _busType);

                //Detect whether we can init the bus
                newChannel.PermissionMask = _permissionMask;
                // A zero mask means init access was not granted. The port is still opened and
                // activated, but the bit-timing block below is skipped.
                if (_permissionMask != 0)
                {
                    _initAccess = true;
                }
                error = CheckForError("ConnectChannel: OpenPort");
            }

            if (error == null)
            {
                // The port handle becomes the channel's Id, which every later driver call for this
                // channel uses.
                newChannel.Id = nPortHandle;
                _currentStatus = _driver.XL_CanRequestChipState(newChannel.Id.Value, _accessMask);
                error = CheckForError("ConnectChannel: RequestState");

            }

            //Need to disable compile interface dependancy warning
#pragma warning disable 612,618
            if (error == null && _initAccess)
            {
                //The C200 interface has hardwired bittimings that cannot be changed.
                if (channel.Config.KeyExists("BTR0"))
                {
                    // BTR0 and BTR1 are parsed as hexadecimal text, so "01" and "1C" give the
                    // bytes 0x01 and 0x1C. Only BTR0's presence is checked; when it is absent the
                    // bitrate comes from DataRate instead.
                    byte b0 = System.Convert.ToByte(channel.Config["BTR0"], 16);
                    byte b1 = System.Convert.ToByte(channel.Config["BTR1"], 16);


                    // The status of this call is checked before activation.
                    _currentStatus = _driver.XL_CanSetChannelParamsC200(nPortHandle, _accessMask, b0, b1);
                    error = CheckForError("ConnectChannel: CAN Set Channel Params");

                }
                else
                {
                    //Set baud rate
                    _currentStatus = _driver.XL_CanSetChannelBitrate(nPortHandle,
                        _accessMask, 
                        ConvertUtil.ToUInt32(channel.Config["DataRate"]));

                    error = CheckForError("ConnectChannel: CAN Set Bit Rate");
                }

            }
#pragma warning restore 612,618
            if (error == null)
            {
                // Activation uses the channel's own Flags together with the access mask from this
                // connection.
                this._currentStatus = this._driver.XL_ActivateChannel(
                    newChannel.Id.Value,
                    _accessMask,
                    _busType,
                    newChannel.Flags);
                error = CheckForError("ConnectChannel: Activate Channel");
            }

            if (error == null)
            {
                int eventHandle = -1;
                this._currentStatus = this._driver.XL_SetNotification(nPortHandle, ref eventHandle, 1);
                error = CheckForError("ConnectChannel: Set notification");

                if (error == null)
                {
                    // The event handle is stored on the channel before its RXThread starts.
                    // rxThread keeps only the thread of the most recent connection.
                    newChannel.EventHandle = eventHandle;

                    rxThread = new Thread(newChannel.RXThread);
                    rxThread.Start();
                }
            }

            if (error == null)
            {
                //If the channel does not have an id value then
                //add a new channel to the config
                if (_addNewChannel)
                {
                    // This runs only for channels that had no Id when Connect was called, so
                    // reconnecting a known channel does not register it a second time.
                    error = _physicalChannelManager.AddChannel(this, newChannel.Config, channel);
                }
            }
            return error;
        }

        private Error CheckForError(string method)
        {
            Error error = null;
            // _inError is reset first, so a successful status clears an earlier error. On failure
            // the exception text is the status name plus the driver's error string, the message is
            // the method label plus that string, and the label is also passed as the last
            // argument.
            _inError = false;
            if (_currentStatus != XLClass.XLstatus.XL_SUCCESS)
            {
                error = new Error(new VCAND32Exception(_currentStatus.ToString() + " : " + _driver.XL_GetErrorString(_currentStatus)),
                                ErrorLevel.Fatal, GetErrorNumber(),
                                string.Format("{0}. {1}", method,_driver.XL_GetErrorString(_currentStatus)),
                                method);
                _inError = true;
            }
            return error;
        }

        private ErrorNumberType GetErrorNumber()
        {
            ErrorNumberType errorNumber = ErrorNumberType.Unknown;
            // The status value is offset into the CAN range of ErrorNumberType. For a status value
            // of 11 the candidate is canErrBase + 11. It is used only if the enum defines that
            // exact value; otherwise the result is Unknown.
            ulong err = (ulong)ErrorNumberType.canErrBase + (uint)_currentStatus;
            if (Enum.IsDefined(typeof(ErrorNumberType), err))
            {
                errorNumber = (ErrorNumberType)err;
            }
            return errorNumber;
        }

        public override Error StartComms(Channel channel, Message request, out Message response)
        {
            return Dispatch(channel, request, out response);
        }

        public override Error StopComms(Channel channel, Message request, out Message response)
        {
            return Dispatch(channel, request, out response);
        }

        public override Error Send(Channel channel, Message message)
        {
            CheckStatus();
            // Reset flushes both queues and CheckForError sets _inError again from the flush
            // result. If the flush succeeds, the send below goes ahead.
            if (_inError)
                Reset(channel);

            VCAND32Channel newChannel = channel as VCAND32Channel;
            Error error = null;

            //Check whether we can we send
            if (_isOpen && !_inError)
            {
                //if there is a valid channel
                if (newChannel.Id.HasValue)
                {
                    // Both the driver's receive queue and the channel's own buffer are flushed
                    // before transmitting, so frames received before this request are dropped.
                    _currentStatus = _driver.XL_FlushReceiveQueue(newChannel.Id.Value);
                    error = CheckForError("Flush Receive Queue");
                    if (error != null)
                        goto Finished;

                    ((VCAND32Channel)channel).FlushBuffer();
                    
                    XLClass.xl_event xlEvent = CreateXLEvent(channel, message, XLClass.XLeventType.XL_TRANSMIT_MSG);
                    
                    _currentStatus = _driver.XL_CanTransmit(newChannel.Id.Value, newChannel.AccessMask, xlEvent);
                    error = CheckForError("CAN Transmit");
                    goto Finished;
                }
            }

            //If we get here, then the attempted send has failed
            //There is probably an error
            error = CheckForError("Send");
            // This is reached when the device is closed or in error, or the channel has no port
            // handle. A failing last status is reported as it is; otherwise a generic
            // Uninitialised error is returned.
            error = error == null ? new Error(new Exception("Uninitialised Device"), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.Uninitialised, "Unable to send, device not open", string.Empty) : error;
            
        Finished:
            return error;

        }

        private XLClass.xl_event CreateXLEvent(Channel channel, Message message, XLClass.XLeventType xlEventType)
        {
            XLClass.xl_event xlEvent = new XLClass.xl_event();

            // The first four message bytes form the CAN id, most significant first, and the rest
            // are payload. For Data {0x00,0x00,0x07,0xE0,0x02,0x10,0x03} the id is 0x7E0 and the
            // payload is 02 10 03.
            xlEvent.tagData.can_Msg.id = ((uint)message.Data[0] << 24) + ((uint)message.Data[1] << 16) + ((uint)message.Data[2] << 8) + (uint)message.Data[3];

            for (int msgPtr = 0; msgPtr < message.Length - 4; msgPtr++)
            {
                xlEvent.tagData.can_Msg.data[msgPtr] = message.Data[msgPtr + 4];
            }

            // With FramePad the DLC is always 8; otherwise it is the payload length (3 in the
            // example above). The loop writes only the message's own payload bytes.
            if (channel.Config.KeyExists("FramePad"))
            {
                xlEvent.tagData.can_Msg.dlc = 8;
            }
            else
            {
                xlEvent.tagData.can_Msg.dlc = (ushort)(message.Length - 4);
            }
            xlEvent.tag = (byte)xlEventType;
            return xlEvent;

        }




        /// <summary>
        /// Gets called from the channel object
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public override Error Receive(Channel channel, out Message response)
        {
            // Reception is owned by the channel, which is fed by its own RXThread. The device only
            // forwards the call.
            return channel.Receive(out response);
        }

        public override Error Disconnect(Channel channel)
        {
            //Remove Channels
            //Remove filters from channel id
            foreach (Filter filter in channel.Protocol.GetFilters())
            {
                // The filter id is recalculated from the pattern in the same way as in
                // CreateFilter. RemoveFilter is called once per filter with the channel, and its
                // result is not checked. Only RemoveChannel's result is returned.
                filter.FilterId = (int)CreateFilterId(filter);
                ////Make sure we remove any filters from the existing channels with type valid
                _physicalChannelManager.RemoveFilter(channel);
            }

            return _physicalChannelManager.RemoveChannel(this, channel.Config, channel);  
        }

        public override Error Close()
        {
            // Channels are removed before the driver closes. The flags and _id are reset whatever
            // the close status is, and only that status decides the returned error.
            _physicalChannelManager.RemoveAllChannels(this);
            _currentStatus = _driver.XL_CloseDriver();
            Error error = CheckForError("Close");
            _isOpen = false;
            _id = 0;
            _inError = false;
            _driverLoaded = false;
            return error;
        }
        public override Error Reset()
        {
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "VCAND Reset", string.Empty);
        }

        private Error Reset(Channel channel)
        {
            VCAND32Channel newChannel = channel as VCAND32Channel;
            // The receive queue is flushed only if the transmit flush succeeded, so the returned
            // error reflects whichever of the two calls ran last.
            _currentStatus = Driver.XL_CanFlushTransmitQueue(newChannel.Id.Value, newChannel.AccessMask);
            if (_currentStatus == XLClass.XLstatus.XL_SUCCESS)
            {
                _currentStatus = Driver.XL_FlushReceiveQueue(newChannel.Id.Value);
            }
            return CheckForError("Reset");
        }



        public override Error SetConfig(Channel channel, DeviceConfig[] configs)
        {
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "VCAND SetConfig", string.Empty);
        }

        public override Error GetConfig(Channel channel, ref  DeviceConfig[] configs)
        {
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "VCAND GetConfig", string.Empty);
        }

        public override Error CreateFilter(Channel channel, Filter requiredFilter)
        {
            Error error;
            VCAND32Channel vCAND32Channel = channel as VCAND32Channel;
                                 
            // The acceptance range runs from id to id, so it admits exactly one CAN id. FilterId
            // is set only when the driver accepts the range, which lets DeleteFilter remove that
            // same single-id range later.
            uint id = CreateFilterId(requiredFilter);
            if (vCAND32Channel == null)
            {
                error = new Error(new Exception("Channel invalid"), ErrorLevel.Fatal, ErrorNumberType.InvalidInput, "VCAND Channel is NULL", string.Empty);
            }
            else
            {
                _currentStatus = _driver.XL_CanAddAcceptanceRange(vCAND32Channel.Id.Value, vCAND32Channel.AccessMask, (uint)id, (uint)id);
                error = CheckForError("Create Filter");
                //Set the filter Id for the filter to this value
                if (error == null)
                {
                    requiredFilter.FilterId = (int)id;
                }
            }
            return error;
        }

        private static uint CreateFilterId(Filter requiredFilter)
        {
            // This packs the first four pattern bytes most significant first, matching the id
            // layout in CreateXLEvent: pattern {0x00,0x00,0x07,0xE8} gives 0x7E8.
            return (uint)(requiredFilter.PatternFilter[0] << 24) + (uint)(requiredFilter.PatternFilter[1] << 16) + (uint)(requiredFilter.PatternFilter[2] << 8) + requiredFilter.PatternFilter[3];
        }

        public override Error AddFilters(Channel channel, List<Filter> filters)
        {
            Error error = null;
            VCAND32Channel vCAND32Channel = channel as VCAND32Channel;

            // Requires a connected channel, because the port handle in Id is needed. Acceptance is
            // reset first. Only if that reset and the base class's filter additions both succeed
            // are the driver queue and the channel buffer flushed, so frames received under the
            // old filters are dropped.
            if (channel.Id.HasValue)
            {

                //Clear the acceptance filters
                _currentStatus = _driver.XL_CanSetChannelAcceptance(channel.Id.Value, vCAND32Channel.AccessMask, 0xFFF, 0xFFF, XLClass.XLacceptanceFilter.XL_CAN_STD);

                error = CheckForError("AddFilters : DetChannelAcceptance");
                if (error == null)
                {

                    error = base.AddFilters(channel, filters);
                    if (error == null)
                    {
                        _currentStatus = _driver.XL_FlushReceiveQueue(channel.Id.Value);
                        vCAND32Channel.FlushBuffer();
                        error = CheckForError("Add Filters");
                    }
                }
            }
            else
            {
                error = new Error(new Exception("Attempting to add filter to a null channel"), ErrorLevel.Fatal, ErrorNumberType.InvalidInput, "Device not connected, unable to add filters to a null channel", String.Empty);
            }
            return error;
        }

        public override Error RemoveFilters(Channel channel, List<Filter> filters)
        {
            VCAND32Channel vCAND32Channel = channel as VCAND32Channel;
            Error error = null; ;
            // RemoveFilter is called once per listed filter with the channel, and the loop stops
            // at the first error. The driver queue is flushed only on success, but the channel's
            // own buffer is flushed in every case.
            for (int i = 0; error == null && i < filters.Count; i++)
            {
                error = _physicalChannelManager.RemoveFilter(channel);
            }
            if (error == null)
            {
                _currentStatus = _driver.XL_FlushReceiveQueue(channel.Id.Value);
                error = CheckForError("Remove Filters : Flush Receive Queue");
            }
            vCAND32Channel.FlushBuffer();
            return error;

        }

        public override Error DeleteFilter(Channel channel, int filterId)
        {
            Error error;
            VCAND32Channel vCAND32Channel = channel as VCAND32Channel;
            if (vCAND32Channel == null)
            {
                error = new Error(new Exception("Channel invalid"), ErrorLevel.Fatal, ErrorNumberType.InvalidInput, "VCAND Channel NULL", string.Empty);
            }
            else
            {
                // Removes the single-id range that CreateFilter added, using the id CreateFilter
                // stored as FilterId.
                _currentStatus = _driver.XL_CanRemoveAcceptanceRange(vCAND32Channel.Id.Value, vCAND32Channel.AccessMask, (uint)filterId, (uint)filterId);
                error = CheckForError("DeleteFilter");
            }
            return error;
        }

        public override Error DeleteChannel(Channel channel)
        {
            Error error;
            VCAND32Channel vCAND32Channel = channel as VCAND32Channel;
            // The port is closed only after deactivation succeeds. A failed deactivation leaves
            // the port open and returns that error.
            _currentStatus = _driver.XL_DeactivateChannel(vCAND32Channel.Id.Value, vCAND32Channel.AccessMask);
            error = CheckForError("DeleteChannel: DeactivateChannel");
            if (error == null)
            {
                _currentStatus = _driver.XL_ClosePort(vCAND32Channel.Id.Value);
                error = CheckForError("DeleteChannel: ClosePort");
            }

            return error;
        }

        public override Error AddToFunctLookupTable(Channel channel, byte address)
        {
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "VCAND AddToFuncLookupTable", string.Empty);
        }

        internal static Error Create(VCAN32Devices device, out Device retDevice)
        {
            Error error = null;
            retDevice = null;
            try
            {
                // Only CANcardXLe produces a device, and its constructor's error is returned.
                // Every other listed value, and any unlisted one, leaves retDevice null with no
                // error, so callers must check retDevice as well as the error. Exceptions thrown
                // during construction become a PCMCANDeviceCreateError.
                switch (device)
                {
                    case VCAN32Devices.None:

                    case VCAN32Devices.Virtual:

                    case VCAN32Devices.CANcardX:

                    case VCAN32Devices.CANcardY:

                    case VCAN32Devices.CANcardXL:

                    case VCAN32Devices.CANcaseXL:

                    case VCAN32Devices.CANcaseXL_LOG:

                    case VCAN32Devices.CANboardXL:

                    case VCAN32Devices.CANboardXL_PXI:
                        break;
                    case VCAN32Devices.CANcardXLe:
                        retDevice = new CANcardXLeDevice(out error);
                        break;

                }

            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErrorNumberType.PCMCANDeviceCreateError, "Error creating VCAN Device", String.Empty); ;

            }
            return error;
        }

        public override Error ReceiveMultiple(Channel channel, out Message[] response, int pNumMsgs)
        {
            Error error = null;
            List<Message> messages = new List<Message>();
            Message message;
            // Receive is called exactly pNumMsgs times, and each result is added even if that call
            // failed. The returned error is only the last call's. A count of zero or less gives an
            // empty array and a null error.
            for (int i = 0; i < pNumMsgs; i++)
            {
                error = channel.Receive(out message);
                messages.Add(message);
            }
            response = messages.ToArray();
            return error;
        }

        #endregion Public Methods

        #region Overrides


        protected override Error CheckForValidChannelId(Channel channel, string p)
        {
            // Every channel is accepted here, so the base class never rejects a channel id for
            // this device.
            return null;
        }



        public override Error SendMultiple(Channel channel, Message[] messages)
        {
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "VCAND SendMultiple", string.Empty);
        }


        #endregion Overrides
    }
}
