/*
 * H8Model gives the rest of the program one shared object for driving an H8 session. It is created
 * through CreateInstance and reached through Instance. Its properties and operation methods hand
 * every query and command to a single H8StateManager, which receives the model itself when it is
 * built. The public Signal methods turn notifications into events for subscribers. The model keeps
 * two pieces of state of its own: the ECU-selected flag, set and cleared by the ECU signals and by
 * Stop, and CanUpdateModel, which can suppress model-state-changed events.
 * SupportedOperationsAttribute lets a class be tagged with the H8Operations it handles, one
 * attribute per operation.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using static Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model.H8Operations;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    /// <summary>
    /// A singleton facade: the private constructor means instances only come from CreateInstance.
    /// Almost every member forwards to the state manager, so the model adds only event raising,
    /// error wrapping, the ECU-selected flag and the update gate.
    /// </summary>
    public class H8Model
    {
        /// <summary>
        /// Set once in the constructor and never reassigned. If creating the state manager fails,
        /// the constructor throws, so a built model always has one; the forwarding members
        /// therefore dereference it without null checks.
        /// </summary>
        private H8StateManager _h8StateManager;
        /// <summary>
        /// Written only by SignalEcuSelected (true) and SignalEcuDeselected (false); Stop reaches
        /// the second through a successful close. Being protected, a subclass can also read or
        /// change it directly.
        /// </summary>
        protected bool _isEcuSelected = false;
        /// <summary>
        /// Each call to either CreateInstance overload overwrites this field. A reference obtained
        /// earlier keeps pointing at the old model and its own state manager, while Instance
        /// returns the new one.
        /// </summary>
        private static H8Model _instance;

        #region operation handlers
         /// <summary>
         /// Write-only: the value is pushed straight into the state manager and there is no getter
         /// to read it back through the model.
         /// </summary>
         public int LiveDataItemsSupported { set { this._h8StateManager.LiveDataItemsSupported = value; } }
        public bool CanGetOmiscanDeviceInformation { get { return this._h8StateManager.CanGetOmiscanDeviceInformation; } }
        public bool CanSetOmiscanDeviceInformation { get { return this._h8StateManager.CanSetOmiscanDeviceInformation; } }
        /// <summary>
        /// These capability flags are read live from the state manager on every access, so a value
        /// read before a model-state-changed event may be stale after it.
        /// </summary>
        public bool VehicleMenuCanGoForward { get { return _h8StateManager.VehicleMenuCanGoForward; } }
        public bool VehicleMenuCanGoBack { get { return _h8StateManager.VehicleMenuCanGoBack; } }
        public bool VehicleMenuCanReset { get { return _h8StateManager.VehicleMenuCanReset; } }
        public bool VehicleMenuCanJump { get { return _h8StateManager.VehicleMenuCanJump; } }
        public bool CanReadFaults { get { return _h8StateManager.CanReadFaults; } }
        public bool CanClearFaults { get { return _h8StateManager.CanClearFaults; } }
        public bool LiveDataMenuAvailable { get { return _h8StateManager.LiveDataMenuAvailable; } }
        public LiveDataModelState LiveDataModelState { get { return _h8StateManager.LiveDataModelState; } }
        public bool CanStartLiveData { get { return _h8StateManager.CanStartLiveData; } }
        public bool CanStopLiveData { get { return _h8StateManager.CanStopLiveData; } }
        public bool CanAddLiveDataItem { get { return _h8StateManager.CanAddLiveDataItem; } }
        public bool CanRemoveLiveDataItem { get { return _h8StateManager.CanRemoveLiveDataItem; } }
        public bool FaultsReadMenuAvailable { get { return _h8StateManager.FaultReadMenuAvailable; } }
        public bool FaultsClearMenuAvailable { get { return _h8StateManager.FaultClearMenuAvailable; } }
        public bool EOBDMenuAvailable { get { return this._h8StateManager.EOBDMenuAvailable; } }
        public bool EOBDCanNavigateBack { get { return _h8StateManager.EOBDCanNavigateBack; } }
        public bool CanStartEOBD { get { return _h8StateManager.CanStartEOBD; } }
        public bool ActuatorMenuAvalible { get { return _h8StateManager.ActuatorMenuAvailable; } }
        public bool CanStartActuators { get { return _h8StateManager.CanStartActuators; } }
        public bool ActuatorsCanNavigateBack { get { return _h8StateManager.ActuatorsCanNavigateBack; } }
        public bool SpecialFunctionMenuAvailable { get { return _h8StateManager.SpecialFunctionMenuAvailable; } }
        public bool SpecialFunctionCanNavigateBack { get { return _h8StateManager.SpecialFunctionCanNavigateBack; } }
        public bool CanStartSpecialFunction { get { return _h8StateManager.CanStartSpecialFunction; } }
        public bool CanStartEndOfLineTests { get { return _h8StateManager.CanStartEndOfLineTests; } }
        public bool SystemInfoMenuAvailable { get { return _h8StateManager.SystemInfoMenuAvailable; } }
        /// <summary>
        /// The only virtual member of the class, so a derived model can report end-of-line menu
        /// availability differently from the state manager.
        /// </summary>
        public virtual bool EndOfLineTestMenuAvalible { get { return _h8StateManager.EndOfLineMenuAvalible; } }
        public bool AtTopLevelMenu { get { return _h8StateManager.AtTopLevelMenu; } }
        public bool AtECULevelMenu { get { return _h8StateManager.AtECULevelMenu; } }
        /// <summary>
        /// Both accessors go to the state manager, so the model keeps no copy of its own to fall
        /// out of step.
        /// </summary>
        public bool UseTopLevelMenu { get { return this._h8StateManager.UseTopLevelMenu; } set { this._h8StateManager.UseTopLevelMenu = value; } }
        public bool CanReturnToTopLevelMenu { get { return this._h8StateManager.CanReturnToTopLevelMenu; } }
        /// <summary>
        /// Defaults to true. It gates only SignalModelStateChanged; every other Signal method
        /// raises its event regardless of this flag.
        /// </summary>
        private bool _canUpdateModel = true;
        public bool CanUpdateModel
        {
            get { return _canUpdateModel; }
            set { _canUpdateModel = value; }
        }
        /// <summary>
        /// The provider lists come straight from the state manager's properties, with nothing
        /// filtered or wrapped here.
        /// </summary>
        public List<string> EOBDDataProviders { get { return this._h8StateManager.EOBDDataProviders; } }
        public List<string> SpecialFunctionProviders { get { return this._h8StateManager.SpecialFunctionProviders; } }
        public List<string> EndOfLineTestProviders { get { return this._h8StateManager.EndOfLineTestProvoders; } }
        public List<string> RFIBProviders { get { return this._h8StateManager.RFIBProviders; } }
        /// <summary>
        /// Reports whether reflash management is allowed, as decided by the state manager.
        /// </summary>
        public bool CanDoReFlashManagment
        {
            get
            {
                return _h8StateManager.CanDoReFlashManagment;
            }
        }
        #endregion operation handlers

        #region model properties
        /// <summary>
        /// returns a list of available LiveData items.
        /// This list is provided by the runtime
        /// </summary>
        public List<H8LiveDataItem> AvailableLiveDataItems { get { return this._h8StateManager.AvailableLiveDataItems; } }
        /// <summary>
        /// returns a list of selected LiveData items.
        /// This list is managed by the interface
        /// </summary>
        public List<H8LiveDataItem> SelectedLiveDataItems { get { return this._h8StateManager.SelectedLiveDataItems; } }
        /// <summary>
        /// returns the dialog that has been asked for by the runtime.
        /// </summary>
        public OmiScanDialog Dialog { get { return this._h8StateManager.Dialog; } }

        /// <summary>
        /// The list type, list contents and application mode describe whatever list or mode the
        /// state manager last recorded.
        /// </summary>
        public OmiScanListType ListType { get { return this._h8StateManager.ListType; } }

        public List<string> OmiScanList { get { return this._h8StateManager.OmiScanList; } }

        public List<OmiScanListItem> OmiScanListObjects { get { return this._h8StateManager.OmiScanListObjects; } }

        public OmiScanApplicationMode H8AppMode { get { return this._h8StateManager.H8AppMode; } }

        /// <summary>
        /// The full menu list for the currenmt application id
        /// Only full menu lists are retrievable
        /// </summary>
        public List<String> MenuSelections { get { return _h8StateManager.MenuSelections; } }
        /// <summary>
        /// returns the current language set in the H8
        /// </summary>
        public ScanToolLanguage CurrentLanguage { get { return _h8StateManager.CurrentLanguage; } }
        /// <summary>
        /// sets the baud rate for communicationg with the RU when re-flashing re-programmable ECUs (K-Line and CAN only).
        /// </summary>
        /// <param name="p_iBaudRate"> The required baud rate to communication with the device. Use the following enumeration for values allowed: ReProgrammingDataRate</param>
        public void SetProgramingDataRate(int p_iBaudRate)
        {
            // The integer is passed on unchanged; no range or enumeration check is made at this
            // level.
            this._h8StateManager.SetProgramingDataRate(p_iBaudRate);
        }
        /// <summary>
        /// returns a list of languages supported by the H8
        /// </summary>
        public List<ScanToolLanguage> SupportedLanguages { get { return _h8StateManager.SupportedLanguages; } }
        /// <summary>
        /// returns true if a ECU is selected
        /// </summary>
        public bool EcuSelected { get { return _isEcuSelected; } }
        /// <summary>
        /// gets / sets the application id used for logging
        /// </summary>
        public int LoggingAppId { get; set; }
        #endregion model properties

        #region interace events
        /// <summary>
        /// Each event is raised by its matching Signal method, or by the communications-lost
        /// handler for this one. Every raise first checks for null, so having no subscribers is
        /// harmless.
        /// </summary>
        public event EventHandler<EventArgs> _CommunicationsLost;
        public event EventHandler<EventArgs> _listRecieved;
        public event EventHandler<EventArgs> _dialogRequested;
        public event EventHandler<EventArgs> _modelStateChanged;
        public event EventHandler<EventArgs> _ecuSelected;
        public event EventHandler<EventArgs> _ecuDeselected;
        public event EventHandler<LiveDataEventArgs> _liveDataReceived;
        public event EventHandler<EventArgs> _liveDataListChanged;
        public event EventHandler<OmiScanAppModeChangedEventArgs> _h8AppModeChanged;
        public event EventHandler<OmiScanFaultCodesEventArgs> _dtcListReceived;
        public event EventHandler<H8FreezeFrameEventArgs> _freezeFrameReceived;
        public event EventHandler<LanguageSupportEventArgs> _languageSupportReceived;
        public event EventHandler<EventArgs> _languageChanged;
        public event EventHandler<EventArgs> _unwoundToTopLevelMenu;
        public event EventHandler<VersionEventArgs> _versionReceived;
        public event EventHandler<VersionNumbers4AllEventArgs> _versionNumbers4AllReceived;
        public event EventHandler<VersionEventArgs> _CommonCodeVersionReceived;
        public event EventHandler<SerialEventArgs> _serialReceived;
        public event EventHandler<EventArgs> _ScanReadyAfterReset;
        public event EventHandler<MSGStreamEventArgs> _MSGStream;
        public event EventHandler<SecurityKeyEventArgs> _securityKeyReceived;
        public event EventHandler<LogCustomEventArgs> _logCustomReceived;
        public event EventHandler<FlashBankEventArgs> _flashBankReceived;
        public event EventHandler<RFIBLocationEventArgs> _rfibLocationReceived;
        public event EventHandler<ReFlashMemMapVersionEventArgs> _reFlashMemMapVersionReceived;
        public event EventHandler<HardwareInfoEventArgs> _hardwareInfoReceived;
        public event EventHandler<EventArgs> _rfibApplicationActive;
        public event EventHandler<EventArgs> _LogUploadError;

        #endregion interace events

        /// <summary>
        /// Any exception from building the state manager or from subscribing is rethrown as a plain
        /// Exception with the original kept as the inner exception. Because of this, callers of
        /// CreateInstance see one consistent failure message.
        /// </summary>
        private H8Model(ConnectionType requiredConnectionType, UnitType interfaceUnitType)
        {
            try
            {
                // The model passes itself in, which is how the state manager gets an object on
                // which to call the public Signal methods.
                this._h8StateManager = new H8StateManager(requiredConnectionType, interfaceUnitType,this);
                // The subscription lets a communications loss inside the state manager reappear as
                // this model's _CommunicationsLost event, with the model as sender.
                this._h8StateManager._communicationsLost += new H8StateManager.CommunicationsLost(_h8StateManager__communicationsLost);

            }
            catch (Exception exc)
            {
                throw new Exception("Failed To Create H8StateManager", exc);
            }
        }

        static H8Model()
        {
        }

        /// <summary>
        /// Builds a new model with UnitType.NotSet and replaces any earlier instance. Returning
        /// through Instance cannot throw here, because _instance was assigned on the line before.
        /// </summary>
        public static H8Model CreateInstance(ConnectionType requiredConnectionType)
        {
                _instance = new H8Model(requiredConnectionType, UnitType.NotSet);
            return Instance;
        }

        /// <summary>
        /// Same as the other overload, but the caller chooses the interface unit type.
        /// </summary>
        public static H8Model CreateInstance(ConnectionType requiredConnectionType, UnitType InterfaceUnitType)
        {
                _instance = new H8Model(requiredConnectionType, InterfaceUnitType);

            return Instance;
        }

        /// <summary>
        /// Throws a plain Exception, not null, when neither CreateInstance overload has run yet.
        /// Code that may run before startup must ensure creation happens first.
        /// </summary>
        public static H8Model Instance 
        {   get
            {
                if(_instance ==null){ throw new Exception("The instance hasn't been created. Need to call CreateInstance before you can access it's property"); }
                return _instance;
            }
        }

        /// <summary>
        /// Bridges the state manager's delegate-based event to the model's EventHandler event,
        /// replacing the sender with the model.
        /// </summary>
        private void _h8StateManager__communicationsLost(object obj, EventArgs e)
        {
            if (this._CommunicationsLost != null) { _CommunicationsLost(this, new EventArgs()); }
        }

        public void ScanReadyAfterReset()
        {
            if (this._ScanReadyAfterReset != null) { _ScanReadyAfterReset(this, new EventArgs()); }
        }

        public void MSGStream(MSGStreamEventArgs e)
        {
            if (this._MSGStream != null) { _MSGStream(this, e); }
        }

        /// <summary>
        /// The update gate, traced: with CanUpdateModel set to false, a state change reaching this
        /// method is dropped, not queued. Setting the flag back to true later replays nothing, so
        /// subscribers must re-read the capability properties themselves.
        /// </summary>
        public void SignalModelStateChanged()
        {
            if (CanUpdateModel && this._modelStateChanged != null) { _modelStateChanged(this, new EventArgs()); }
        }

        public void SignalListRecieved()
        {
            if (this._listRecieved != null) { _listRecieved(this, new EventArgs()); }
        }

        public void SignalDialogRequested()
        {
            if (this._dialogRequested != null) { _dialogRequested(this, new EventArgs()); }
        }

        public void SignalEcuSelected()
        {
            // The flag is set before the event fires, so handlers that read EcuSelected inside the
            // event already see true.
            this._isEcuSelected = true;
            if (this._ecuSelected != null) { _ecuSelected(this, new EventArgs()); }
        }

        public void SignalEcuDeselected()
        {
            // Cleared before raising, so handlers of _ecuDeselected see EcuSelected as false.
            this._isEcuSelected = false;
            if (this._ecuDeselected != null) { _ecuDeselected(this, new EventArgs()); }
        }

        public void SignalLiveDataListChanged()
        {
            if (this._liveDataListChanged != null) { _liveDataListChanged(this, new EventArgs()); }
        }

        /// <summary>
        /// Each call wraps exactly one item, so a batch of live values produces one event per item.
        /// </summary>
        public void SignalLiveDataRead(H8LiveDataItem item)
        {
            if (this._liveDataReceived != null) { _liveDataReceived(this, new LiveDataEventArgs(item)); }
        }

        public void SignalH8AppModeChanged(OmiScanApplicationMode appMode)
        {
            if (this._h8AppModeChanged != null) { _h8AppModeChanged(this, new OmiScanAppModeChangedEventArgs(appMode)); }
        }

        public void SignalDtcListReceived(List<FaultType> dtcList)
        {
            if (this._dtcListReceived != null) { _dtcListReceived(this, new OmiScanFaultCodesEventArgs(dtcList)); }
        }

        /// <summary>
        /// Fault codes and live data values travel together in one event argument.
        /// </summary>
        public void SignalFreezeFrameReceived(List<FaultType> dtcList, List<H8LiveDataItem> liveItemsList) 
        {
            if (this._freezeFrameReceived != null) { _freezeFrameReceived(this, new H8FreezeFrameEventArgs(dtcList, liveItemsList)); }
        }

        public void SignalLanguageSupportReceived(LanguageSupport support)
        {
            if (this._languageSupportReceived != null) { _languageSupportReceived(this, new LanguageSupportEventArgs(support)); }
        }

        public void SignalVersionReceived(String version)
        {
            if (this._versionReceived != null) { _versionReceived(this, new VersionEventArgs(version)); }
        }

        public void SignalCommonCodeVersionRecieved(string version)
        {
            if (this._CommonCodeVersionReceived != null) { _CommonCodeVersionReceived(this, new VersionEventArgs(version)); }
        }
        /// <summary>
        /// Carries the whole list of version records in one event, unlike SignalVersionReceived,
        /// which carries a single string.
        /// </summary>
        public void SignalVersionNumbers4AllReceived(List<SoftwareVersionData> versions)
        {
            if (this._versionNumbers4AllReceived != null) { _versionNumbers4AllReceived(this, new VersionNumbers4AllEventArgs(versions)); }
        }

        public void SignalSerialReceived(string serial)
        {
            if (this._serialReceived != null) { _serialReceived(this, new SerialEventArgs(serial)); }
        }

        public void SignalLanguageChanged()
        {
            if (this._languageChanged != null) { _languageChanged(this, new EventArgs()); }
        }

        public void SignalUnwoundToTopLevelMenu()
        {
            if (this._unwoundToTopLevelMenu != null) { _unwoundToTopLevelMenu(this, new EventArgs()); }
        }

        public void SignalSecurityKeyReceived(string key)
        {
            if (this._securityKeyReceived != null) { _securityKeyReceived(this, new SecurityKeyEventArgs(key)); }
        }

        public void SignalLogCustomReceived(List<Byte> logMessage)
        {
            if (this._logCustomReceived != null) { _logCustomReceived(this, new LogCustomEventArgs(logMessage)); }
        }

        /// <summary>
        /// Unlike the other signals, this one passes null as the event arguments, so handlers of
        /// _LogUploadError must not dereference e.
        /// </summary>
        public void SignalLogUploadError()
        {
            if (_LogUploadError != null) { _LogUploadError(this, null); }
        }

        public void SignalHardwareTypeReceived(HardwareInfo hardwareInfo)
        {
            if (this._hardwareInfoReceived != null) { _hardwareInfoReceived(this, new HardwareInfoEventArgs(hardwareInfo)); }
        }

        public void SignalReFlashMemMapVersionReceived(int version)
        {
            if (this._reFlashMemMapVersionReceived != null) { _reFlashMemMapVersionReceived(this, new ReFlashMemMapVersionEventArgs(version)); }
        }

        public void SignalRFIBLocationReceived(int location)
        {
            if (this._rfibLocationReceived != null) { _rfibLocationReceived(this, new RFIBLocationEventArgs(location)); }
        }

        public void SignalFlashBankReceived(ReadFlashInformationBlock bankData)
        {
            if (this._flashBankReceived != null) { _flashBankReceived(this, new FlashBankEventArgs(bankData)); }
        }

        public void SignalRFIBAppActive()
        {
            if (this._rfibApplicationActive != null) { _rfibApplicationActive(this, new EventArgs()); }
        }

        /// <summary>
        /// Returns null on success. A false result and an exception both become an Error with the
        /// same number and Failure level, so only the message text and the attached exception tell
        /// them apart; this method does not throw state manager exceptions.
        /// </summary>
        public Error Start(OpenH8DeviceDelegate h8StatusCallBack, uint location)
        {
            Error error = null;
            try
            {
                bool success = this._h8StateManager.OpenOmiScanSession(h8StatusCallBack, location);
                // The first argument is null because no exception exists in the plain-failure
                // case.
                if (!success) { error = new Error(null, ErrorLevel.Failure, (ErrorNumberType)0x10040006, "Error Starting H8 VCI()", ""); }
            }
            catch (Exception exc)
            {
                error = new Error(exc, ErrorLevel.Failure, (ErrorNumberType)0x10040006, "Exception Starting H8 VCI()", "");
            }
            return error;
        }

        /// <summary>
        /// Same success and error handling as the location overload; only the argument used to open
        /// the session differs.
        /// </summary>
        public Error Start(OpenH8DeviceDelegate h8StatusCallBack, String description)
        {
            Error error = null;
            try
            {
                bool success = this._h8StateManager.OpenOmiScanSession(h8StatusCallBack, description);
                if (!success) { error = new Error(null, ErrorLevel.Failure, (ErrorNumberType)0x10040006, "Error Starting H8 VCI()", ""); }
            }
            catch (Exception exc)
            {
                error = new Error(exc, ErrorLevel.Failure, (ErrorNumberType)0x10040006, "Exception Starting H8 VCI()", "");
            }
            return error;
        }

        public void USBStatusRequest()
        {
        }

        /// <summary>
        /// Opens the session with only the status callback; StartSync calls this overload with a
        /// null callback.
        /// </summary>
        public Error Start(OpenH8DeviceDelegate h8StatusCallBack)
        {
            Error error = null;
            try
            {
                bool success = this._h8StateManager.OpenOmiScanSession(h8StatusCallBack);
                if (!success) { error = new Error(null, ErrorLevel.Failure, (ErrorNumberType)0x10040006, "Error Starting H8 VCI()", ""); }
            }
            catch (Exception exc)
            {
                error = new Error(exc, ErrorLevel.Failure, (ErrorNumberType)0x10040006, "Exception Starting H8 VCI()", "");
            }
            return error;
        }

        /// <summary>
        /// Starts the session and then blocks the calling thread until the state manager reports
        /// that initialisation has finished, or until about 15 seconds pass. That is 150 sleeps of
        /// 100 ms each, since the counter goes 0, 100, …, 15000.
        /// </summary>
        public Error StartSync()
        {
            bool waiting = true;
            int _startupTimerCounter = 0;
            // The lambda clears the captured local waiting. The delegate is kept in a variable so
            // that exactly the same instance can be unsubscribed afterwards.
            H8StateManager.SessionInitialised deregister = new H8StateManager.SessionInitialised(() => { waiting = false; });
            // The subscription is made before Start, so an initialisation that completes while
            // Start is still running is not missed.
            this._h8StateManager._sessionInitialised += deregister; 
            Error error = Start(null);
            // If Start returned an error the loop is skipped at once; otherwise it ends when the
            // event clears waiting or the counter reaches 15000.
            while (error == null && waiting && (_startupTimerCounter < 15000))
            {
                System.Threading.Thread.Sleep(100);
                _startupTimerCounter += 100;
            }
            // Removing the handler stops later session initialisations from invoking a lambda that
            // belongs to a finished call.
            this._h8StateManager._sessionInitialised -= deregister; 
            return error;

        }

        /// <summary>
        /// Closes the session first, then clears the ECU-selected flag and raises _ecuDeselected.
        /// If closing throws, the deselect step is skipped and an Error is returned instead of an
        /// exception.
        /// </summary>
        public Error Stop()
        {
            Error error = null;
            
            try
            {
                this._h8StateManager.CloseOmiScanSession();
                SignalEcuDeselected();
            }
            catch (Exception exc)
            {
                // Stop failures use a different error number from Start failures, so the two can
                // be told apart by number.
                error = new Error(exc, ErrorLevel.Failure, (ErrorNumberType)0x10040005, "Exception stopping H8 VCI()", "");
            }
            return error;
        }

        /// <summary>
        /// From here on, the operation methods forward directly to the state manager with no
        /// try/catch. Any exception it throws reaches the caller, unlike Start and Stop.
        /// </summary>
        public void MenuUpSelected()
        {
            this._h8StateManager.MenuUpSelected();
        }

        /// <summary>
        /// Both identifiers are passed on unchanged; nothing is validated here.
        /// </summary>
        public void MenuJump(int appId, int endPoint)
        {
            this._h8StateManager.MenuJump(appId, endPoint);
        }

        public void SetManufactureId(int manufacturerId)
        {
            this._h8StateManager.SetManufactureId(manufacturerId);
        }

        public void ReturnToTopLevelMenu()
        {
            this._h8StateManager.ReturnToTopLevelMenu();
        }

        public void StateChangeToVehicleSelection()
        {
            this._h8StateManager.StateChangeToVehicleSelection();
        }

        /// <summary>
        /// The three DialogOptionSelected overloads map one to one onto the state manager's
        /// overloads: button only, button with a byte response, or dialog type, button and text.
        /// </summary>
        public void DialogOptionSelected(OmiScanButton item)
        {
            this._h8StateManager.DialogOptionSelected(item);
        }

        public void DialogOptionSelected(OmiScanButton item, List<byte> response)
        {
            this._h8StateManager.DialogOptionSelected(item, response);
        }

        public void DialogOptionSelected(DialogType eDialogType, OmiScanButton item, string sText)
        {
            this._h8StateManager.DialogOptionSelected(eDialogType, item, sText);
        }

        public void VehicleSelectionInitialise()
        {
            this._h8StateManager.VehicleSelectionInitialise();
        }

        public void ReadLogs(int p_iLogAppId)
        {
            this._h8StateManager.ReadLogs(p_iLogAppId);
            
        }

        /// <summary>
        /// The Error, or null, comes from the state manager unchanged; this method adds no wrapping
        /// of its own.
        /// </summary>
        public Error FaultInitialise()
        {
            return this._h8StateManager.FaultInitialise();
        }

        public Error ReadFaults()
        {
            return this._h8StateManager.ReadFaults();
        }
        
        public Error ClearFaults()
        {
            return _h8StateManager.ClearFaults();
        }

        public void LiveDataInitialize()
        {
            this._h8StateManager.LiveDataInitialise();
        }

        public void LiveDataStart()
        {
            this._h8StateManager.LiveDataStart();
        }

        public void LiveDataStop()
        {
            this._h8StateManager.LiveDataStop();
        }

        /// <summary>
        /// The caller's list object is handed over as is; the same applies to LiveDataDeselect.
        /// </summary>
        public void LiveDataSelect(List<H8LiveDataItem> items)
        {
            this._h8StateManager.LiveDataSelect(items);
        }

        public void LiveDataDeselect(List<H8LiveDataItem> items)
        {
            this._h8StateManager.LiveDataDeselect(items);
        }

        public void EOBDInitialise()
        {
            this._h8StateManager.EOBDInitialise();
        }

        public void EOBDItemSelect(string item)
        {
            this._h8StateManager.EOBDItemSelect(item);
        }

        public void ActuatorsInitialise()
        {
            this._h8StateManager.ActuatorsInitialise();
        }

        public void SpecialFuntionInitialise()
        {
            this._h8StateManager.SpecialFunctionInitialise();
        }

        public void SpecialFunctionsItemSelect(string item)
        {
            this._h8StateManager.SpecialFunctionsItemSelect(item);
        }

        public void SystemInfoInitialise()
        {
            this._h8StateManager.SystemInfoInitialise();
        }

        public void SystemInfoItemSelect(string item)
        {
            this._h8StateManager.SystemInfoItemSelect(item);
        }

        public void EndOfLineTestsInisialise()
        {
            this._h8StateManager.EndOfLineTestsInitialise();
        }

        public void EndOfLineTestItemSelected(string item)
        {
            this._h8StateManager.EndOfLineItemSelected(item);
        }

        /// <summary>
        /// Four overloads choose a list entry by text, by several texts, by numeric id or by list
        /// item object, each forwarded to the matching state manager overload.
        /// </summary>
        public void OmiScanListItemSelect(string item)
        {
            this._h8StateManager.OmiScanListSelect(item);
        }

        public void OmiScanListItemSelect(List<string> items)
        {
            this._h8StateManager.OmiScanListSelect(items);
        }

        public void OmiScanListItemSelect(int itemId)
        {
            this._h8StateManager.OmiScanListSelect(itemId);
        }

        public void OmiScanListItemSelect(OmiScanListItem item)
        {
            // A null item is ignored silently here, while the string, list and id overloads pass
            // their argument through without any check.
            if (item != null)
            {
                this._h8StateManager.OmiScanListSelect(item);
            }
        }

        /// <summary>
        /// The boolean results of this and the other bool methods below are the state manager's own
        /// return values, passed back unchanged.
        /// </summary>
        public bool OmiScanDeviceInformationInitialise()
        {
            return this._h8StateManager.OmiscanDeviceInformationInitialise();
        }

        public bool SetLanguage(ScanToolLanguage language)
        {
            return this._h8StateManager.SetLanguage(language);
        }

        public bool GetLanguageSupport()
        {
            return this._h8StateManager.GetLanguageSupport();
        }

        public void SetSerialNumber(uint serialNumber)
        {
            this._h8StateManager.SetSerialNumber(serialNumber);
        }

        public void ReadSoftwareVersionNumbers()
        {
            this._h8StateManager.ReadSoftwareVersionNumbers();
        }

        public void ReadSerialNumber()
        {
            this._h8StateManager.ReadSerialNumber();
        }

        /// <summary>
        /// The key string is passed through as given; reading it back arrives later through
        /// _securityKeyReceived rather than as a return value.
        /// </summary>
        public void SetSecurityKey(string key)
        {
            this._h8StateManager.SetSecurityKey(key);
        }

        public void ReadSecurityKey()
        {
            this._h8StateManager.ReadSecurityKey();
        }

        public bool ReFlashManagmentStateInitialise()
        {
            return this._h8StateManager.ReFlashManagmentStateInitialise();
        }

        /// <summary>
        /// Bank number, offset and byte count are forwarded without range checks; the data comes
        /// back through SignalFlashBankReceived.
        /// </summary>
        public void ReadFlashBank(int bankNumber, int offset, int numBytes)
        {
            this._h8StateManager.ReadFlashBank(bankNumber, offset, numBytes);
        }

        public void ReadRFIBLocation()
        {
            this._h8StateManager.ReadRFIBLocation();
        }

        public void ReadReFlashMemMapVersion()
        {
            this._h8StateManager.ReadReFlashMemMapVersion();
        }

        // This is a dummy to skip side effects
        public void ReadReFlashMemMapComplete()
        {   
            // Raises the RFIB location event directly with a fixed value, without any call to the
            // state manager, so subscribers get an answer immediately.
            this.SignalRFIBLocationReceived(200);
        }

        public void ReadHardwareType()
        {
            this._h8StateManager.ReadHardwareType();
        }

        public void RFIBItemSelected(string item)
        {
            this._h8StateManager.RFIBItemSelected(item);
        }

        public void RUStillThere()
        {
            this._h8StateManager.RUStillThere();
        }

        public void ReadCommonCodeVersion()
        {
            this._h8StateManager.ReadCommonCodeVersion();
        }

        /// <summary>
        /// The reset mode is forwarded unchanged; readiness after a reset is reported separately
        /// through ScanReadyAfterReset.
        /// </summary>
        public void Reset(ResetMode p_Mode)
        {
            this._h8StateManager.Reset(p_Mode);
        }
    }
    /// <summary>
    /// AllowMultiple permits several of these attributes on one class. Each attribute holds exactly
    /// one operation, so a class that handles several operations carries one attribute per
    /// operation, and testing a class means checking every attribute it has.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SupportedOperationsAttribute : Attribute
    {
        /// <summary>
        /// Fixed at construction and never changed, so the answer from IsSupported is the same for
        /// the attribute's whole lifetime.
        /// </summary>
        private readonly H8Operations _opperation;
        public SupportedOperationsAttribute(H8Operations opperation)
        {
            _opperation = opperation;
        }
        /// <summary>
        /// A plain equality test: it returns true only when the argument is exactly the stored
        /// operation, with no bitwise or range matching.
        /// </summary>
        public bool IsSupported(H8Operations opperation)
        {
            return opperation == _opperation;
        }

    }
}
