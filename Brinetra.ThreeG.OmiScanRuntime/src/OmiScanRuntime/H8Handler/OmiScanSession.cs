/*
 * Wraps a ScanToolComms link to an H8 unit: public methods build STC command objects and send
 * them, and replies return through shared singleton message builders whose callbacks this class
 * re-raises as its own events. Open runs Close, then InitialiseSession, then opens the link, so
 * handlers and builders are attached once per open. Many commands are skipped unless SessionOK
 * holds, and program commands also need Program as the mode last passed to Reset. Erase and write
 * replies reach one-shot callbacks through a reply queue and a callback dictionary, filled by the
 * receive handler and drained by a background thread every 50 ms.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Brinetra.ThreeG.DataTypes;
using Brinetra.TwoG.Logging;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;
using LogType = Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.LogScan.LogTypes;
using Brinetra.ThreeG.H8Debuging;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// OmiScan H8 unit handler object.
    /// This class will connect in to the underlying H8 comms and provide a higher level interface.
    /// </summary>
    public class OmiScanSession
    {
        #region Member variables
        /// <summary>
        /// The link every command goes through and every unit event comes from; each constructor
        /// sets it and nothing replaces it afterwards.
        /// </summary>
        private ScanToolComms _scanTool;

        /// <summary>
        /// Erase and write replies waiting to be handed to a callback; filled by the receive
        /// handler and drained by MessageRecievedCallbackMethod, each time under a lock on the list
        /// itself.
        /// </summary>
        private List<IScanToolCommand> _RecievedCommands = new List<IScanToolCommand>();
        /// <summary>
        /// The builders subscribed by InitialiseSession; its count doubles as the
        /// already-initialised marker, and Close empties it so the next Open subscribes again.
        /// </summary>
        private List<IScanMSGBuilder> _ScanMSGBuilders = new List<IScanMSGBuilder>();
        /// <summary>
        /// Holds one pending callback per subcommand. A later registration for the same subcommand
        /// replaces the earlier one, and the monitor thread removes an entry once it has fired, so
        /// each registration answers at most one reply.
        /// </summary>
        private Dictionary<ScanToolSubCommand, MessageRecievedDelegate> _MessageRecievedCallbackDictionary = new Dictionary<ScanToolSubCommand, MessageRecievedDelegate>();

        /// <summary>
        /// Changed only by Reset and starting at the default ResetMode value; ValidateResetMode
        /// compares against it before every program command.
        /// </summary>
        private ResetMode _CurrentMode;
        /// <summary>
        /// Stays at the default UnitType value for the two constructors that take no unit type;
        /// DeviceNoSELLATIX reads it.
        /// </summary>
        private UnitType _sessionUnitType;
        /// <summary>
        /// Created on demand by RegisterResponseInterest and stopped only by Abort in Close.
        /// </summary>
        private Thread _ResponseMonitorThread;
        #endregion

        #region Delegates
        // Define the delegate/callback to use for this event
        public delegate void SessionCommsLost(object obj, EventArgs e);
        /// <summary>
        /// The session re-raises the link's comms-lost event with itself as sender and a fresh
        /// EventArgs, so the link's own sender and arguments are not passed on;
        /// _scanReadyAfterReset works the same way.
        /// </summary>
        public event SessionCommsLost _sessionCommsLost;

        public delegate void SessionInitialised(object obj, EventArgs e);
        public event SessionInitialised _sessionInitialised;

        public delegate void OmiScanListComplete(object obj, OmiScanListEventArgs e);
        public event OmiScanListComplete _omiScanListComplete;

        public delegate void OmiScanDialogComplete(object obj, OmiScanDialogEventArgs e);
        public event OmiScanDialogComplete _omiScanDialogComplete;

        public delegate void FaultCodesRead(object obj, OmiScanFaultCodesEventArgs e);
        public event FaultCodesRead _faultCodesRead;

        public delegate void DeviceInformation(object obj, DeviceInformationEventArgs e);
        public event DeviceInformation _deviceInformation;

        public delegate void OmiScanLiveDataListComplete(object obj, OmiScanLiveDataListEventArgs e);
        public event OmiScanLiveDataListComplete _omiScanLiveDataListComplete;

        public delegate void OmiScanLiveData(object obj, OmiScanLiveDataEventArgs e);
        public event OmiScanLiveData _omiScanLiveDataRead;

        public delegate void OmiScanLiveDataItemsSupported(object obj, OmiScanLiveDataItemsSupportedEventArgs e);
        public event OmiScanLiveDataItemsSupported _omiScanLiveDataItemsSupported;

        // Hello H8 
        public event EventHandler _StationIdRecieved;

        // On Screen v3
        public delegate void OmiScanAppModeChanged(object obj, OmiScanAppModeChangedEventArgs e);
        public event OmiScanAppModeChanged _omiScanAppModeChanged;

        public delegate void ScanReadyAfterReset(object obj, EventArgs e);
        public event ScanReadyAfterReset _scanReadyAfterReset;

        //H8 v2.3
        public delegate void MSGStreamInformation(MSGStreamEventArgs e);
        /// <summary>
        /// Unlike the other events this delegate has no sender parameter; the builder's arguments
        /// are passed through unchanged.
        /// </summary>
        public event MSGStreamInformation _MSGStreamInformation;

        public delegate void LogCustomReceived(object obj, LogCustomEventArgs e);
        public event LogCustomReceived _logCustomReceived;

        public delegate void LogUploadError(object obj, EventArgs e);
        /// <summary>
        /// This one passes the link's EventArgs through as they came, unlike comms lost and
        /// ready-after-reset, which send new empty EventArgs.
        /// </summary>
        public event LogUploadError _LogUploadError;

        #endregion

        #region CTOR

        /// <summary>
        /// Base constructor
        /// </summary>
        public OmiScanSession(ScanToolComms scanTool)
        {
            // The unit type is not given here, so _sessionUnitType keeps its default and
            // DeviceNoSELLATIX compares that default value.
            _scanTool = scanTool;
        }

        public OmiScanSession(ConnectionType requiredConnectionType)
        {
            _scanTool = new ScanToolComms(requiredConnectionType);
        }

        public OmiScanSession(ConnectionType requiredConnectionType, UnitType unitType)
        {
            _scanTool = new ScanToolComms(requiredConnectionType, unitType);
            // Kept so DeviceNoSELLATIX can move the Iic setup and read commands onto the path for
            // units without SELLATIX.
            _sessionUnitType = unitType;
        }

        public OmiScanSession(ConnectionType requiredConnectionType, UnitType unitType, OmiCommMode omiCommMode)
        {
            // ScanToolComms takes the comm mode before the unit type, the reverse of this
            // constructor's parameter order.
            _scanTool = new ScanToolComms(requiredConnectionType,omiCommMode, unitType);
            _sessionUnitType = unitType;
        }
        #endregion

        #region Public Property

        /// <summary>
        /// Set only by Open from the link's result and cleared by Close; it is private, so callers
        /// learn the state from Open's return value.
        /// </summary>
        private bool IsSessionOpen
        {
            get;
            set;
        }
        private bool SessionOK
        {
            // The gate used by many commands below: both an open session and a non-null link are
            // required, otherwise the command is skipped without error.
            get { return IsSessionOpen && _scanTool != null; }
        }
        /// <summary>
        /// Returns the unit type this session was created for.
        /// </summary>
        public UnitType SessionUnitType
        {
            get { return _sessionUnitType; }
        }


        /// <summary>
        /// Returns the current reset mode that OmiScan is configured in.
        /// </summary>
        public ResetMode CurrentMode
        {
            get { return _CurrentMode; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens a new H8 session
        /// </summary>
        /// <param name="h8StatusCallBack"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        public bool Open(OpenH8DeviceDelegate h8StatusCallBack, uint location)
        {
            // Closing first means a second Open on the same session drops the old handlers,
            // builders and monitor thread; InitialiseSession then sees an empty builder list and
            // subscribes exactly once. Handlers are attached before the link opens, so any message
            // the link raises during Open already reaches the builders.
            this.Close();
            this.InitialiseSession();
            // If the link fails to open, IsSessionOpen is false but the subscriptions stay in
            // place until the next Close.
            IsSessionOpen = _scanTool.Open(h8StatusCallBack, location);
            return IsSessionOpen;
        }

        /// <summary>
        /// Opens a new H8 session
        /// </summary>
        /// <param name="h8StatusCallBack"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public bool Open(OpenH8DeviceDelegate h8StatusCallBack, string description)
        {
            // Same Close, InitialiseSession, Open sequence as the location overload; only the
            // argument passed to _scanTool.Open differs.
            this.Close();
            this.InitialiseSession();
            IsSessionOpen = _scanTool.Open(h8StatusCallBack, description);
            return IsSessionOpen;
        }


        /// <summary>
        /// Opens a new H8 session
        /// </summary>
        /// <param name="h8StatusCallBack"></param>
        /// <returns></returns>
        public bool Open(OpenH8DeviceDelegate h8StatusCallBack)
        {
            // Same sequence again, with no location or description passed to the link.
            this.Close();
            this.InitialiseSession();
            IsSessionOpen = _scanTool.Open(h8StatusCallBack);
            return IsSessionOpen;
        }

        /// <summary>
        /// Resets the H8 via reset command.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool Reset(ResetMode mode)
        {
            // The mode is recorded before the reset is attempted and is kept whether or not the
            // link's Reset succeeds, so the Program-mode checks rely on it from here on.
            _CurrentMode = mode;
            return _scanTool.Reset(mode);
        }

        /// <summary>
        /// Closes an existing H8 session.
        /// </summary>
        public void Close()
        {
            // Removing a handler that was never added does nothing for C# events, so Close can run
            // before InitialiseSession ever has, as each Open does.
            _scanTool._scanToolCommandReceived -= new ScanToolComms.ScanToolCommandReceived(_scanTool__scanToolCommandReceived);
            _scanTool._scanToolCommsLost -= new ScanToolComms.ScanToolCommsLost(_scanTool__scanToolCommsLost);
            _scanTool._scanReadyAfterReset -= new ScanToolComms.ScanReadyAfterReset(_scanTool__ScanReadyAfterReset);
            _scanTool._LogUploadError -= new ScanToolComms.LogUploadError(_scanTool__LogUploadError);

            // Builders are shared singletons, so unsubscribing detaches them from this session's
            // link.
            foreach (IScanMSGBuilder builder in _ScanMSGBuilders)
            {
                builder.Unsubscribe();
            }
            // Emptying the list is what lets the next InitialiseSession subscribe again.
            _ScanMSGBuilders.Clear();

            // Was there anyone home?
            if (this.SessionOK)
            {
                // Only an open session closes the link and clears the flag, so repeated Close
                // calls close the link once.
                _scanTool.Close();
                IsSessionOpen = false;
            }

            if (_ResponseMonitorThread != null)
            {
                // Ends the monitor loop, which has no other exit; registered callbacks and queued
                // replies are left in their collections.
                _ResponseMonitorThread.Abort();
            }

            // The playback handler is removed last; it was added alongside the others in
            // InitialiseSession.
            _scanTool._streamingPlayback -= new ScanToolComms.StreamingPlayback(_scanTool__streamingPlayBack);
        }

        public void DeviceInformationMonitorIdle()
        {
            if (this.SessionOK)
            {
                // MonitorIdle lives on the shared DeviceInformationHandler singleton, so the flag
                // is not private to this session.
                DeviceInformationHandler.Instance.MonitorIdle = true;
            }
        }

        public void DeviceInformationStopMonitorIdle()
        {
            if (this.SessionOK)
            {
                DeviceInformationHandler.Instance.MonitorIdle = false;
            }
        }

        #region ## Command Converter Work Here ###


        public void EcuMenuSelect(ScanToolMenuId menuId)
        {
            if (this.SessionOK)
            {
                // The menu id goes out as an STCDoMenu, the same command OmiScanListSelect builds
                // for a Menu list item.
                STCDoMenu cmd = new STCDoMenu();
                cmd.Payload = menuId;

                _scanTool.SendCommand(cmd);
            }
        }

        public void OmiScanListSelect(OmiScanListItem item)
        {
            // The command type follows the list type: Menu items send their MenuId, ECU list items
            // send their Index as a byte, and plain list items send the whole ListItem as payload.
            STCBase scanToolCommand = null;
            switch (item.ListType)
            {
                case OmiScanListType.Menu:
                    ScanToolMenuItem menuItem = item.Value as ScanToolMenuItem;
                    scanToolCommand = new STCDoMenu();
                    scanToolCommand.Payload = menuItem.MenuId;
                    break;
                case OmiScanListType.ECUList:
                    EcuItem ecuItem = item.Value as EcuItem;
                    scanToolCommand = new STCSelectEcuRequest();
                    // An Index outside 0 to 255, such as 256, makes Convert.ToByte throw
                    // OverflowException, so nothing is sent.
                    scanToolCommand.Payload = Convert.ToByte(ecuItem.Index);
                    break;
                case OmiScanListType.List:
                    ListItem selectedItem = item.Value as ListItem;
                    scanToolCommand = new STCSelectListItemMessage();
                    scanToolCommand.Payload = selectedItem;
                    break;
            }
            // The command is built before the session check, so a closed session still reads the
            // item but sends nothing.
            if (this.SessionOK)
            {
                _scanTool.SendCommand(scanToolCommand);
            }
        }

        /// <summary>
        /// When the user is in the middle of navigating a list this command will abort the current list and move to the previous list.
        /// </summary>
        public void MenuUp()
        {
            if (this.SessionOK)
            {
                STCKeysRemoteChange cmd = new STCKeysRemoteChange();
                // GOBACK is combined with KEY_MOMENT, the flag every remote key press in this
                // class carries.
                cmd.Payload = ScanToolKeys.GOBACK | ScanToolKeys.KEY_MOMENT;

                _scanTool.SendCommand(cmd);
            }
        }

        /// <summary>
        /// Jumps to an application function.
        /// </summary>
        /// <param name="appId">
        /// Only use valid appId i.e 10 - 16 (normal), 50-55 (OE)
        /// </param>
        /// <param name="endPoint">
        /// Only use valid endpoint i.e 10 - 16 (normal), 50-55 (OE)
        /// </param>
        public void MenuJump(int appId, int endPoint)
        {
            if (this.SessionOK)
            {
                STCMenuJump cmd = new STCMenuJump();
                // appId and endPoint go into MenuJumpItem as given; no range is checked here.
                cmd.Payload = new MenuJumpItem(appId, endPoint);

                _scanTool.SendCommand(cmd);
            }
        }

        public void ManufactureIdMessage(int manufactureId)
        {
            // Stored on the shared handler without the SessionOK check, so it can be set before
            // Open.
            DeviceInformationHandler.Instance.ManufactureId = manufactureId;
        }

        public void DialogResponse(ScanToolKeys key)
        {
            STCKeysRemoteChange keysRemoteChange = new STCKeysRemoteChange();
            // Not gated on SessionOK; the key is sent with KEY_MOMENT added, like MenuUp.
            keysRemoteChange.Payload = key | ScanToolKeys.KEY_MOMENT;
            _scanTool.SendCommand(keysRemoteChange);
        }

        public void DialogResponse(ScanToolKeys key, List<byte> response)
        {
            // Only ACCEPT carries the response bytes; any other key is sent through the single-key
            // overload and the response list is ignored.
            if (key != ScanToolKeys.ACCEPT)
            {
                this.DialogResponse(key);
                return;
            }
            STCActuatorsMessage cmd = new STCActuatorsMessage();
            // The accepted response goes out as an actuator message rather than as a key press.
            cmd.Payload = new ActuatorMessage(response);

            _scanTool.SendCommand(cmd);
        }

        /// <summary>
        /// Sends the response for a dialog message. Must use this version when the dialog message response is an SELLATIX INPUT BOX.
        /// </summary>
        public void DialogResponse(DialogType eDialogType, ScanToolKeys key, string sData)
        {
            // Any dialog type other than InputBox sends nothing.
            if (eDialogType == DialogType.InputBox)
            {
                STCSellatixInputBox inBox = new STCSellatixInputBox();
                // The key, with KEY_MOMENT added, and the entered text travel together in one
                // message.
                inBox.Payload = new InputBoxMessage(((key | ScanToolKeys.KEY_MOMENT)), sData);
                _scanTool.SendCommand(inBox);
            }
        }
        public void LiveDataSelect(List<ushort> index)
        {
            STCLiveDataItemSelect cmd = new STCLiveDataItemSelect();
            // The whole index list is sent as one selection command; an empty list is passed
            // through as it is.
            cmd.Payload = index;

            _scanTool.SendCommand(cmd);
        }

        /// <summary>
        /// Requests the full text for a particular fault code.
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="ecuCode"></param>
        public void RequestFaultText(int appId, int ecuCode, OmiScanDtc fault, OmiScanDtc extraData)
        {
            STCLookUpDtc cmd = new STCLookUpDtc();
            // The app and ECU codes go out with both OmiScanDtc values in one lookup request; not
            // gated on SessionOK.
            cmd.Payload = new LookupDtcRequest(appId, ecuCode, fault,extraData);
            _scanTool.SendCommand(cmd);
        }

        public void RequestLanguageSupport()
        {
            if (this.SessionOK)
            {
                STCLanguageSupportRequest request = new STCLanguageSupportRequest();

                _scanTool.SendCommand(request);
            }
        }

        #endregion

        #region ### Enhanced Program Commands Here ###

        /// <summary>
        /// OPTI - 53
        /// Signal the unit to get ready to program a new image
        /// </summary>
        public bool BeginDownload()
        {
            // ValidateResetMode throws when the mode recorded by Reset is not Program, so a wrong
            // mode reaches the caller as an exception; the bool returned is SendCommand's result.
            if (ValidateResetMode(ResetMode.Program))
            {
                STCBeginDownload beginDownload = new STCBeginDownload();
                return _scanTool.SendCommand(beginDownload);
            }
            return false;
        }

        /// <summary>
        /// OPTI - 54
        /// </summary>
        /// <param name="numberOfBlocks">
        /// The number of blocks that require erasing.
        /// </param>
        /// <param name="startingBlockNumber">
        /// The first block that will need to be erased.
        /// </param>
        public bool EraseBlock(int numberOfBlocks, int startingBlockNumber)
        {
            if (ValidateResetMode(ResetMode.Program))
            {
                STCEraseBlock cmd = new STCEraseBlock();
                // Block count and starting block are passed to EraseBlockRequest unchecked.
                cmd.Payload = new EraseBlockRequest(numberOfBlocks, startingBlockNumber);

                // No callback is registered here, so an EraseBlock reply is only queued if an
                // earlier EraseBlockAsync registration is still pending, and it then fires that
                // older callback.
                return _scanTool.SendCommand(cmd);
            }
            return false;
        }

        /// <summary>
        /// OPTI - 54
        /// </summary>
        /// <param name="numberOfBlocks">
        /// The number of blocks that require erasing.
        /// </param>
        /// <param name="startingBlockNumber">
        /// The first block that will need to be erased.
        /// </param>
        public bool EraseBlockAsync(int numberOfBlocks, int startingBlockNumber, MessageRecievedDelegate responseCallBack)
        {
            if (ValidateResetMode(ResetMode.Program))
            {
                STCEraseBlock cmd = new STCEraseBlock();
                cmd.Payload = new EraseBlockRequest(numberOfBlocks, startingBlockNumber);
                // Registering before sending matters: the receive handler queues a reply only if a
                // callback for its subcommand already exists, so a reply arriving before
                // registration would be dropped.
                this.RegisterResponseInterest(cmd.Command, responseCallBack);
                return _scanTool.SendCommand(cmd);
            }
            return false;
        }

        /// <summary>
        /// OPTI - 56
        /// </summary>
        public bool WriteBlock(int blockNumber, int totalNumberOfBlocks, int startAddress, byte[] blockData)
        {
            if (ValidateResetMode(ResetMode.Program))
            {
                STCEnhanceProgramDataBlock cmd = new STCEnhanceProgramDataBlock();
                cmd.Payload = new EnhanceProgramDataBlockRequest(blockNumber, totalNumberOfBlocks, startAddress, blockData);
                // As with EraseBlock, a reply to this write reaches a callback only if one is
                // still registered for EnhanceProgramDataBlock.
                return _scanTool.SendCommand(cmd);
            }
            return false;
        }

        /// <summary>
        /// OPTI - 56
        /// </summary>
        public bool WriteBlockAsync(int blockNumber, int totalNumberOfBlocks, int startAddress, byte[] blockData, MessageRecievedDelegate responseCallBack)
        {
            if (ValidateResetMode(ResetMode.Program))
            {
                STCEnhanceProgramDataBlock cmd = new STCEnhanceProgramDataBlock();
                cmd.Payload = new EnhanceProgramDataBlockRequest(blockNumber, totalNumberOfBlocks, startAddress, blockData);
                // Replies are matched by subcommand alone, not block number: calling
                // WriteBlockAsync for block 2 before block 1's reply arrives replaces block 1's
                // callback, and that first reply then fires block 2's callback.
                this.RegisterResponseInterest(cmd.Command, responseCallBack);
                return _scanTool.SendCommand(cmd);
            }
            return false;
        }

        /// <summary>
        /// OPTI - 59
        /// Selects the baud rate to use during programming mode.
        /// </summary>
        public bool SupportedBaudRate(int baudRate)
        {
            // Checks neither the mode nor SessionOK; the rate is only sent to the unit as a
            // command, while SetBaudRate goes to _scanTool.SetBaudRate instead.
            STCSupportedBaudRate cmd = new STCSupportedBaudRate();
            cmd.Payload = new SelectedBaudRate(baudRate);
            return _scanTool.SendCommand(cmd);
        }

        /// <summary>
        /// OPTI - 58
        /// Sets the current baud rate
        /// </summary>
        public bool SetBaudRate(int baudRate)
        {
            return _scanTool.SetBaudRate(baudRate);
        }

        #endregion ENDS ### Enhanced Program Commands Here ###



        #region Reusable Pack commands for new Unit - (Bluetooth)


        public bool RequestUnitSecurityAccess()
        {
            if (this.SessionOK)
            {
                STCRequestSecurityAccess request = new STCRequestSecurityAccess();
                // SendCommand's result is not checked; true only means the session was open when
                // the request went out.
                _scanTool.SendCommand(request);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Activates an OmiScan H8 Unit per the Activate Unit Command
        /// </summary>
        /// <param name="key">
        /// Key supplied by ITexted H8 Unit to the Activation Server & returned by same.
        /// </param>
        /// <param name="currentTime">
        /// Current Outgoing Server Time
        /// </param>
        /// <param name="warningTime">
        /// Outgoing Server Time for Which the Deactivation Warning will be displayed
        /// Example: 7days warning
        /// </param>
        /// <param name="deactivationTime">
        /// Outgoing Server Time for Which the OmiScan H8 Unit will deactivate itself
        /// </param>
        public bool ActivateUnit(uint key, DateTime currentTime, DateTime warningTime, DateTime deactivationTime)
        {
            if (this.SessionOK)
            {
                // Create the STC Command
                try
                {
                    // The current time is sent both as a BCD time and as a BCD date, while the
                    // warning and deactivation times contribute only their dates.
                    STCActivateUnit actUnit = new STCActivateUnit
                    {
                        Payload = new ActivateUnitRequest
                        (
                            key,
                            new BCDTime(currentTime),
                            new BCDDate(currentTime),
                            new BCDDate(warningTime),
                            new BCDDate(deactivationTime)
                        )
                    };

                    _scanTool.SendCommand(actUnit);
                }
                catch (Exception)
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Asks the unit if it is still there
        /// </summary>
        public void RUStillThere()
        {
            if (this.SessionOK)
            {
                STCAreYouStillThere stcAreYouStillThere = new STCAreYouStillThere();

                this._scanTool.SendCommand(stcAreYouStillThere);
            }
        }
        #endregion Reusable Pack commands for new Unit - (Bluetooth)

        #region ENDS ### Command Converter Work ###
        private void RegisterResponseInterest(ScanToolSubCommand scanToolSubCommand, MessageRecievedDelegate responseCallBack)
        {
            // A thread is started on first use and again whenever the previous one has ended;
            // while it is alive one thread serves every registration.
            if (this._ResponseMonitorThread == null || !_ResponseMonitorThread.IsAlive)
            {
                _ResponseMonitorThread = new Thread(new ThreadStart(this.MessageRecievedCallbackMethod));
                _ResponseMonitorThread.Start();
            }

            // The dictionary is locked on its own object, the same lock the monitor thread and
            // receive handler take inside their _RecievedCommands lock.
            lock (_MessageRecievedCallbackDictionary)
            {
                if (this._MessageRecievedCallbackDictionary.ContainsKey(scanToolSubCommand))
                {
                    this._MessageRecievedCallbackDictionary.Remove(scanToolSubCommand);
                }

                // Remove then Add replaces an earlier callback for this subcommand instead of
                // throwing on a duplicate key.
                this._MessageRecievedCallbackDictionary.Add(scanToolSubCommand, responseCallBack);
            }
        }

        /// <summary>
        /// This method runs within its own thread and waits for the enhanced program responses and when received it will make an async callback to the registered sender.
        /// </summary>
        private void MessageRecievedCallbackMethod()
        {
            // Runs until Close aborts the thread; each pass takes the queue lock and then the
            // dictionary lock, the same order the receive handler uses, so the two never hold one
            // lock while waiting for the other in reverse.
            while (true)
            {
                // Sleep every 50 ms to allow commands to build up
                Thread.Sleep(50);

                lock (_RecievedCommands)
                {

                    lock (_MessageRecievedCallbackDictionary)
                    {
                        // Matches are collected first and removed afterwards because a List cannot
                        // be changed while a foreach runs over it.
                        List<IScanToolCommand> processedRespones = new List<IScanToolCommand>();
                        foreach (IScanToolCommand cmd in _RecievedCommands)
                        {
                            // Replies are only queued while a callback for that command is
                            // registered, so a queued reply is matched on the next pass.
                            if (_MessageRecievedCallbackDictionary.ContainsKey(cmd.Command))
                            {
                                processedRespones.Add(cmd);
                            }
                        }

                        foreach (IScanToolCommand scanToolCommand in processedRespones)
                        {
                            _RecievedCommands.Remove(scanToolCommand);

                            // The callback is taken out before it runs, so each registration fires
                            // once and the caller must register again for the next reply.
                            MessageRecievedDelegate messageRecievedCallback = _MessageRecievedCallbackDictionary[scanToolCommand.Command];
                            _MessageRecievedCallbackDictionary.Remove(scanToolCommand.Command);

                            // Raise the callback event async so its on its own thread and wont affect the current thread if it takes a bit to process.
                            messageRecievedCallback.BeginInvoke(scanToolCommand, null, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method will check that the current mode of the unit is the required mode.
        /// If the current mode and the required mode are not the same it will raise an exception
        /// </summary>
        /// <param name="requiredMode"></param>
        /// <returns></returns>
        private bool ValidateResetMode(ResetMode requiredMode)
        {
            // After Reset(ResetMode.Program) the program commands pass; without that reset they
            // throw with both mode names in the message. A mismatch is never reported by returning
            // false.
            if (_CurrentMode != requiredMode)
            {
                throw new Exception("Requested operation requires the unit to be in " + requiredMode.ToString() + " but it's currently in " + _CurrentMode.ToString() + ". You need to perform a reset to the correct mode before you can call this operation");
            }
            return true;
        }

        public void InitialiseSession()
        {
            // An empty builder list marks a session not yet initialised; a second call without a
            // Close between does nothing, so handlers are never attached twice.
            if (_ScanMSGBuilders.Count == 0)
            {
                // Subscribe to H8 unit messages
                _scanTool._scanToolCommandReceived += new ScanToolComms.ScanToolCommandReceived(_scanTool__scanToolCommandReceived);
                _scanTool._scanToolCommsLost += new ScanToolComms.ScanToolCommsLost(_scanTool__scanToolCommsLost);
                _scanTool._scanReadyAfterReset += new ScanToolComms.ScanReadyAfterReset(_scanTool__ScanReadyAfterReset);
                _scanTool._streamingPlayback += new ScanToolComms.StreamingPlayback(_scanTool__streamingPlayBack);
                _scanTool._LogUploadError += new ScanToolComms.LogUploadError(_scanTool__LogUploadError);

                //Create the different type of builders need to interpert H8 responses.
                _ScanMSGBuilders.Add(InitializationHandler.Instance);
                _ScanMSGBuilders.Add(ListBuilder.Instance);
                _ScanMSGBuilders.Add(DialogBuilder.Instance);
                _ScanMSGBuilders.Add(FaultListBuilder.Instance);
                _ScanMSGBuilders.Add(LiveDataHandler.Instance);
                _ScanMSGBuilders.Add(DeviceInformationHandler.Instance);
                _ScanMSGBuilders.Add(ScreenBuilder.Instance);
                _ScanMSGBuilders.Add(Stream2LogBuilder.Instance);
                _ScanMSGBuilders.Add(LogCustomBuilder.Instance);

                // Each builder subscribes to this session's link.
                foreach (IScanMSGBuilder builder in _ScanMSGBuilders)
                {
                    builder.Subscribe(_scanTool);
                }

                // Initialisation call backs.
                InitializationHandler.Instance.SetCallBack(this.InitializedCallBack);
                // Lists and screens can also produce dialogs: ListBuilder and ScreenBuilder share
                // DialogCallBack with DialogBuilder, so all three raise _omiScanDialogComplete.
                ListBuilder.Instance.SetCallBack(this.ListCompleteCallBack, this.DialogCallBack);
                DialogBuilder.Instance.SetCallBack(this.DialogCallBack);
                FaultListBuilder.Instance.SetCallBack(this.RaiseFaultCodeEvent);
                LiveDataHandler.Instance.SetCallBack(this.LiveDataListCallBack, this.LiveDataCallBack, this.LiveDataItemsSupportedCallBack);
                DeviceInformationHandler.Instance.SetCallBack(this.DeviceInformationCallBack);
                ScreenBuilder.Instance.SetCallBack(this.DialogCallBack, this.AppModeChangedCallBack);
                Stream2LogBuilder.Instance.SetCallBack(this.MsgStreamCallBack);
                LogCustomBuilder.Instance.SetCallBack(this.LogCustomCallBack);
            }
        }

        public void SetLanguage(ScanToolLanguage language)
        {
            if (this.SessionOK)
            {
                STCSelectLanguage cmd = new STCSelectLanguage();
                cmd.Payload = language;
                _scanTool.SendCommand(cmd);
            }
        }

        /// <summary>
        /// Detects hardware changes based on unit type
        /// </summary>
        /// <returns></returns>
        private bool DeviceNoSELLATIX()
        {
            // Only the OmiNspectNoSELLATIX unit type takes the alternate paths in
            // ReadSerialNumber, SetSerialNumber, SetSecurityKey, ReadAppSecurityKey and
            // ReadCommonCodeVersion.
            return this._sessionUnitType == UnitType.OmiNspectNoSELLATIX;
        }

        public void ReadSerialNumber()
        {
            if (this.SessionOK)
            {
                // On a unit without SELLATIX the serial number is not requested. The link is cycled
                // with CloseThenOpen instead, and this session sends no command.
                if (DeviceNoSELLATIX())
                {
                    _scanTool.CloseThenOpen();
                    return;
                }

                STCSerialNumber stcSn = new STCSerialNumber();
                _scanTool.SendCommand(stcSn);
            }
        }

        public void SetSerialNumber(uint serialNumber)
        {
            if (this.SessionOK)
            {
                STCIicSetup stcIicSetup = new STCIicSetup();
                // The two flags are OR'd so one IicSetup carries both the device type and serial
                // number blocks; the key text is empty here.
                stcIicSetup.Payload = new IicSetup((IIC_BLOCK.DEVICE_TYPE | IIC_BLOCK.SERIAL_NUMBER), 0, serialNumber, string.Empty);

                if (DeviceNoSELLATIX())
                {
                    // On a unit without SELLATIX the raw message is passed to NoSELLATIXSupportMsg with no
                    // expected replies and a count of 3, and then the link is cycled.
                    _scanTool.NoSELLATIXSupportMsg(stcIicSetup.CreateMessage(), null, 3);                   
                    _scanTool.CloseThenOpen();
                    return;
                }

                _scanTool.SendCommand(stcIicSetup);
            }
        }

        public void SetSecurityKey(string securityKey)
        {
            if (this.SessionOK)
            {
                STCIicSetup stcIicSetup = new STCIicSetup();
                // Only the key flag is set, with 0 passed for the serial number.
                stcIicSetup.Payload = new IicSetup(IIC_BLOCK.SECUTRITY_KEY, 0, 0, securityKey);

                if (DeviceNoSELLATIX())
                {
                    // Unlike SetSerialNumber, this path names SecurityStatusMessage as the
                    // expected reply and passes a count of 5 before the link is cycled.
                    List<ScanToolSubCommand> iicKeyresponse = new List<ScanToolSubCommand>();
                    iicKeyresponse.Add(ScanToolSubCommand.SecurityStatusMessage);
                    _scanTool.NoSELLATIXSupportMsg(stcIicSetup.CreateMessage(), iicKeyresponse, 5);
                    _scanTool.CloseThenOpen();
                    return;
                }
                // Idle monitoring is switched on before the key is written, on the SELLATIX path only.
                DeviceInformationHandler.Instance.MonitorIdle = true;

                _scanTool.SendCommand(stcIicSetup);
            }
        }

        public void SetIic(uint serialNumber, string securityKey)
        {
            if (this.SessionOK)
            {
                STCIicSetup stcSn = new STCIicSetup();
                stcSn.Payload = new IicSetup((IIC_BLOCK.DEVICE_TYPE | IIC_BLOCK.SERIAL_NUMBER | IIC_BLOCK.SECUTRITY_KEY), 0, serialNumber, securityKey);
                
                // SetIic writes the device type, serial number and key in one block, and it does
                // not take the separate path used for units without SELLATIX.
                DeviceInformationHandler.Instance.MonitorIdle = true;

                _scanTool.SendCommand(stcSn);
            }
        }

        public void ReadAppSecurityKey()
        {
            if (this.SessionOK)
            {
                if (DeviceNoSELLATIX())
                {
                    _scanTool.CloseThenOpen();
                    return;
                }

                STCIicGetKey cmd = new STCIicGetKey();

                _scanTool.SendCommand(cmd);
            }
        }

        public void ReadCommonCodeVersion()
        {
            if (this.SessionOK)
            {
                if (DeviceNoSELLATIX())
                {
                    _scanTool.CloseThenOpen();
                    return;
                }

                STCCommonCodeVersion cmd = new STCCommonCodeVersion();

                _scanTool.SendCommand(cmd);
            }
        }

        public void ReadSoftwareVersionNumbers()
        {
            if (this.SessionOK)
            {
                STCSoftwareVersionRequest cmd = new STCSoftwareVersionRequest();

                _scanTool.SendCommand(cmd);
            }
        }

        public void ReadFlashBank(int bankNumber, int offset, int numBytes)
        {
            if (this.SessionOK)
            {
                STCReadFlashBank cmd = new STCReadFlashBank();
                // Bank, offset and byte count go into one request as given; no range is checked
                // here.
                cmd.Payload = new ReadFlashBankRequest(bankNumber, offset, numBytes);

                _scanTool.SendCommand(cmd);
            }
        }

        public void ReadRFIBLocation()
        {
            if (this.SessionOK)
            {
                STCReadRFIBLocation cmd = new STCReadRFIBLocation();

                _scanTool.SendCommand(cmd);
            }
        }

        public void ReadReFlashMemoryMapVersion()
        {
            if (this.SessionOK)
            {
                STCReFlashMemMapVersion cmd = new STCReFlashMemMapVersion();

                _scanTool.SendCommand(cmd);
            }
        }

        public void ReadHardwareType()
        {
            if (this.SessionOK)
            {
                STCHardwareType cmd = new STCHardwareType();

                _scanTool.SendCommand(cmd);
            }
        }

        #endregion

        #endregion

        #region Privates

        #region Protected Callbacks

        private void InitializedCallBack()
        {
            // Each callback in this region raises its event only when a handler is attached and
            // names this session as sender; a builder calling back with no listener has no effect.
            if (_sessionInitialised != null)
            {
                EventArgs args = new EventArgs();
                _sessionInitialised(this, args);
            }
        }

        private void ListCompleteCallBack(OmiScanListType type, List<OmiScanListItem> omiScanList)
        {
            if (_omiScanListComplete != null)
            {
                OmiScanListEventArgs args = new OmiScanListEventArgs(type, omiScanList);
                _omiScanListComplete(this, args);
            }
        }

        private void DialogCallBack(OmiScanDialog dialog)
        {
            if (_omiScanDialogComplete != null)
            {
                OmiScanDialogEventArgs args = new OmiScanDialogEventArgs(dialog);
                _omiScanDialogComplete(this, args);
            }
        }


        private void MsgStreamCallBack(MSGStreamEventArgs e)
        {
            if (_MSGStreamInformation != null)
            {
                _MSGStreamInformation(e);
            }
        }

        private void LogCustomCallBack(List<byte> log)
        {
            if (_logCustomReceived != null)
            {
                _logCustomReceived(this, new LogCustomEventArgs(log));
            }
        }


        private void RaiseFaultCodeEvent(List<FaultType> dtcList)
        {
            if (_faultCodesRead != null)
            {
                // The debug trace is written only when a handler is attached, since it sits inside
                // the null check.
                H8Debug.Text("OmiScanSession FaultListCallBack");
                OmiScanFaultCodesEventArgs args = new OmiScanFaultCodesEventArgs(dtcList);
                _faultCodesRead(this, args);
            }
        }

        private void LiveDataListCallBack(List<H8LiveDataItem> liveDataItems)
        {
            if (_omiScanLiveDataListComplete != null)
            {
                OmiScanLiveDataListEventArgs args = new OmiScanLiveDataListEventArgs(liveDataItems);
                _omiScanLiveDataListComplete(this, args);
            }
        }

        private void LiveDataCallBack(LiveDataReading liveDataReading)
        {
            if (_omiScanLiveDataRead != null)
            {
                OmiScanLiveDataEventArgs args = new OmiScanLiveDataEventArgs(liveDataReading);
                _omiScanLiveDataRead(this, args);
            }

        }

        private void LiveDataItemsSupportedCallBack(int NoOfItemsSupported)
        {
            if (_omiScanLiveDataItemsSupported != null)
            {
                OmiScanLiveDataItemsSupportedEventArgs args = new OmiScanLiveDataItemsSupportedEventArgs(NoOfItemsSupported);
                _omiScanLiveDataItemsSupported(this, args);
            }
        }


        private void DeviceInformationCallBack(DeviceInfoType deviceInfoType, Object info)
        {
            if (_deviceInformation != null)
            {
                DeviceInformationEventArgs args = new DeviceInformationEventArgs(deviceInfoType, info);
                _deviceInformation(this, args);
            }
        }

        private void AppModeChangedCallBack(OmiScanApplicationMode appMode)
        {
            if (_omiScanAppModeChanged != null)
            {
                OmiScanAppModeChangedEventArgs args = new OmiScanAppModeChangedEventArgs(appMode);
                _omiScanAppModeChanged(this, args);
            }
        }
        #endregion

        #region Protected Methods
        public void Log(string sEvent, string sXML2Add)
        {
            // The event name and XML text go to the LogManager singleton unchanged.
            LogManager.Instance.EventXML(sEvent, sXML2Add);
        }
        #endregion

        #endregion

        #region Events from scantool
        private void _scanTool__scanToolCommsLost(object obj, EventArgs e)
        {
            if (_sessionCommsLost != null)
            {
                _sessionCommsLost(this, new EventArgs());
            }
        }

        private void _scanTool__ScanReadyAfterReset(object obj, EventArgs e)
        {
            if (_scanReadyAfterReset != null)
            {
                _scanReadyAfterReset(this, new EventArgs());
            }
        }

        void _scanTool__streamingPlayBack(object obj, EventArgs e)
        {
            // Arguments that are not a ScanMSGArg are ignored; otherwise the playback flag is
            // passed to every builder of this session.
            ScanMSGArg scanMsgArgs = e as ScanMSGArg;

            if (scanMsgArgs != null)
            {
                bool playBackMsg = scanMsgArgs.PlayBackMsg;

                foreach (IScanMSGBuilder builder in _ScanMSGBuilders)
                {
                    builder.StreamingPlayback(playBackMsg);
                }
            }
        }

        private void _scanTool__LogUploadError(object obj, EventArgs e)
        {
            if (_LogUploadError != null)
            {
                _LogUploadError(this, e);
            }
        }

        private void _scanTool__scanToolCommandReceived(object obj, STCReceivedEventArgs e)
        {
            // The queue lock is held for the whole handler with the dictionary lock inside it, the
            // same order the monitor thread uses.
            lock (_RecievedCommands)
            {
                // Subscribe to only EnhanceProgram messages.
                if (e.Command.Command == ScanToolSubCommand.EraseBlock || e.Command.Command == ScanToolSubCommand.EnhanceProgramDataBlock)
                {
                    lock (_MessageRecievedCallbackDictionary)
                    {
                        if (_MessageRecievedCallbackDictionary.ContainsKey(e.Command.Command))
                        {
                            _RecievedCommands.Add(e.Command);
                        }
                    }
                }

                // Copied to a local so the null check and the invocation use the same delegate
                // even if a handler is removed in between.
                EventHandler stationIdRecieved = _StationIdRecieved;
                // A subcommand whose byte value is 0 raises _StationIdRecieved, checked
                // independently of the program-reply queueing above.
                if ((byte)e.Command.Command == 0 && stationIdRecieved != null)
                {
                    // BeginInvoke on a multicast delegate throws if more than one handler is
                    // attached, so each handler is invoked on its own.
                    foreach (EventHandler handler in stationIdRecieved.GetInvocationList())
                    {
                        handler.BeginInvoke(this, EventArgs.Empty, null, null);
                    }
                }
            }
        }



        #endregion
    }
}
