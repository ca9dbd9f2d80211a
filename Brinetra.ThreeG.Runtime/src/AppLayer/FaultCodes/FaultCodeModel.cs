/*
 * Reads and clears diagnostic trouble codes on an ECU through the comms services, then fills in
 * each fault's text from the database. ReadFaults, StartReadFaults and ClearFaults check
 * _modelState first. Each obtains an ECU system, calls its Services, and passes any error to
 * Cleanup, which can make the attempt run again. Results go into the shared _faults array, which
 * RendorFaultInfo filters and fills in place, and subscribers are told through the events.
 * Changing the manufacturer, ECU or variant reloads the full fault list and enables or disables
 * the attached form tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Autodetect;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Runtime.UIModelLayer.Autodetect;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Utilities.Parse;

namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    /// <summary>
    /// Fault Code Model - Functionality
    /// </summary>
    public class FaultCodeModel : AutodetectConsumer, IFaultCodeModel
    {
        /// <summary>
        /// Loop flag for DoContinuousReadFaults on its background thread. StartReadFaults sets it
        /// to true before launching the loop and EndReadFaults clears it. The loop only checks it
        /// at the top of each pass.
        /// </summary>
        private bool _continueReadFaults = true;

        /// <summary>
        /// Raised by ObtainFullFaultList once for each ECU entry it processes, carrying the full
        /// list of known faults built for that entry.
        /// </summary>
        public event FaultCodesAllEventHandler FaultAllEvent;

        /// <summary>
        /// Raised with no arguments after a successful read, both by ReadFaults and on every pass
        /// of the continuous loop.
        /// </summary>
        public event FaultCodeReadEventHandler FaultReadEvent;

        public event FaultCodeClearEventHandler FaultClearEvent;

        public event EventHandler<FaultCodeEventsArgs> FaultsReceivedEvent;

        /// <summary>
        /// Raised by ECUIdUpdated after the tab test has run for the new ECU.
        /// </summary>
        public event EventHandler<EventArgs> EcuSelected;

        /// <summary>
        /// Raised by ReadAllFaults once for each resolved mnemonic, with that ECU's faults or its
        /// placeholder error fault.
        /// </summary>
        public event EventHandler<AllFaultEventArgs> AllFaultReadEvent;

        /// <summary>
        /// Write-only: setting it replaces the XML fault-list reader that the constructor built
        /// from CommonAppDataDirectory.
        /// </summary>
        public string XmlFileLocation { set => _xmlHandler = new FullFaultList(value); }

        /// <summary>
        /// Backs the three Can* properties. In this class it is changed only through
        /// ChangeModelState, so every change also raises the state-changed notification.
        /// </summary>
        protected FaultCodeModelState _modelState;
        /// <summary>
        /// Used by ObtainFullFaultList for ECUs whose DTCDatabase config value is "XML".
        /// </summary>
        protected FullFaultList _xmlHandler;
        /// <summary>
        /// Decides whether faults with no database entry are kept when the fault code decoder does
        /// not settle it (see RendorFaultInfo).
        /// </summary>
        protected RenderFaults _renderFaultConfiguration;
        /// <summary>
        /// Chooses what tabEnableTest does: when true it loads the full fault list; when false it
        /// only asks the database whether the ECU has any DTCs.
        /// </summary>
        private bool _faultInfoRequired;
        /// <summary>
        /// Holds the manufacturer, ECU and variant triplet the full fault list was last loaded for.
        /// It is refreshed at the end of every ObtainFullFaultList call, even one that fails.
        /// </summary>
        private EcuTriplet _loadedEcu;
        /// <summary>
        /// Count of DTCs after duplicates are removed in the last pass of ObtainFullFaultList. It
        /// is used to report whether faults are available.
        /// </summary>
        private int _loadedDtcCount;
        private const string FixedHeaderFaultCodes = "FaultCodes";
        /// <summary>
        /// When true, DoClearFaults runs a read straight after a successful clear, so _faults shows
        /// what the module still reports.
        /// </summary>
        private bool _readOnClear = true;
        /// <summary>
        /// When false, Cleanup skips the ECU state reset and the error handler and always returns
        /// false, so failed reads and clears are never retried.
        /// </summary>
        private bool _allowErrorForm = true;
        private bool _loadFaultInfoFromDB = true;
        /// <summary>
        /// Milliseconds the continuous loop sleeps after each successful read. With the default of
        /// 100, each pass takes the read time plus 0.1 s.
        /// </summary>
        private int _readFaultInterval = 100;

        /// <summary>
        /// True only in Idle. Any read, continuous read or clear in progress blocks a new read.
        /// </summary>
        public bool CanReadFaults
        {
            get
            {
                if (_modelState != FaultCodeModelState.Idle)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Same rule as CanReadFaults: clearing is only allowed from Idle.
        /// </summary>
        public bool CanClearFaults
        {
            get
            {
                if (_modelState != FaultCodeModelState.Idle)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// True only in ReadingFaults. This state is set both by the single ReadFaults call and by
        /// the continuous loop started with StartReadFaults.
        /// </summary>
        public bool CanEndReadFaults
        {
            get
            {
                if (_modelState != FaultCodeModelState.ReadingFaults)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// LoadFaultInfo
        /// if set to False will not load faults information from the database when Faults are read
        /// </summary>
        public bool LoadFaultInfo { get => _loadFaultInfoFromDB; set => _loadFaultInfoFromDB = value; }

        public RenderFaults RenderFaultsConfiguration { get => _renderFaultConfiguration; set => _renderFaultConfiguration = value; }

        /// <summary>
        /// Gets or sets the read time interval.
        /// </summary>
        /// <value>The read time interval.</value>
        public int ReadFaultInterval { get => _readFaultInterval; set => _readFaultInterval = value; }

        /// <summary>
        /// Exposes _readOnClear, which controls the read that follows a successful DoClearFaults.
        /// </summary>
        public bool ReadAfterClear { get => _readOnClear; set => _readOnClear = value; }

        /// <summary>
        /// Singleton captured when the object is created. The constructor subscribes to its two
        /// events and Dispose unsubscribes, so the singleton holds a reference to this model until
        /// Dispose is called.
        /// </summary>
        private ErrorHandlingModel _ehmInstance = ErrorHandlingModel.Instance;
        /// <summary>
        /// Shared result buffer. DoReadFaults fills it through the services' out parameter,
        /// RendorFaultInfo replaces it with a filtered array, clears may set it to null, and
        /// ReadAllFaults may put a one-entry error placeholder in it. Readers must expect null.
        /// </summary>
        protected Fault[] _faults;
        /// <summary>
        /// Full set of known faults as Fault objects, rebuilt by ObtainFullFaultList. The
        /// bit-encoded read path passes it to the services so they can match response bits against
        /// it.
        /// </summary>
        protected ArrayList _faultList;

        /// <summary>
        /// Virtual, so ReadAllFaults reads results through this property rather than the field
        /// directly.
        /// </summary>
        public virtual Fault[] Faults { get => _faults; set => _faults = value; }

        /// <summary>
        /// Linear search of _faults by RawCode that returns the first match, or null when none
        /// match. _faults must be non-null here, since a foreach over a null array throws
        /// NullReferenceException.
        /// </summary>
        public Fault this[int Code]
        {
            get
            {
                foreach (var entry in _faults)
                {
                    if (entry.RawCode == Code)
                        return entry;
                }
                return null;
            }
        }

        public bool AllowErrorForm { get => _allowErrorForm; set => _allowErrorForm = value; }

        /// <summary>
        /// Fault Code Model Constructor
        /// </summary>
        public FaultCodeModel() : this(true, Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty) { }

        /// <summary>
        /// FaultCodeModel Constructor - specify fault requirement
        /// </summary>
        /// <param name="requireFaultInfo"></param>
        public FaultCodeModel(bool requireFaultInfo) : this(requireFaultInfo, Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty) { }

        /// <summary>
        /// Passes Guid.Empty as the variant and asks for fault info to be loaded.
        /// </summary>
        public FaultCodeModel(Guid manufacturerID, Guid ecuID, Guid languageId) : this(true, manufacturerID, ecuID, Guid.Empty, languageId) { }

        public FaultCodeModel(Guid manufacturerID, Guid ecuID, Guid variantID, Guid languageId) : this(true, manufacturerID, ecuID, variantID, languageId) { }

        /// <summary>
        /// Every other constructor funnels into this one. The four Guids are stored, the loaded
        /// triplet starts as these IDs, and any Guid.Empty argument means that ID has not been
        /// chosen yet.
        /// </summary>
        public FaultCodeModel(bool requireFaultInfo, Guid manufacturerID, Guid ecuID, Guid variantID, Guid languageId)
        {
            _manufacturerId = manufacturerID;
            _ecuId = ecuID;
            _variantId = variantID;
            _languageId = languageId;
            _loadedEcu = new EcuTriplet(manufacturerID, ecuID, variantID);
            _faultInfoRequired = requireFaultInfo;
            // These subscriptions tie this instance to the singleton's lifetime until Dispose
            // removes them.
            _ehmInstance.ErrorEvent += _ehmInstance_ErrorEvent;
            _ehmInstance.ErrorNotificationEvent += _ehmInstance_ErrorNotificationEvent;

            // Default XML source; XmlFileLocation can replace it afterwards.
            _xmlHandler = new FullFaultList(CommonAppDataDirectory);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            // Undoes the constructor's two singleton subscriptions first. The following lines
            // detach the four named handlers from the ap events.
            _ehmInstance.ErrorEvent -= _ehmInstance_ErrorEvent;
            _ehmInstance.ErrorNotificationEvent -= _ehmInstance_ErrorNotificationEvent;
            ap._languageUpdated -= _hub__languageUpdated;
            ap._vehicleSelectionUpdated -= _hub__vehicleSelectionUpdated;
            ap._vehicleDetailsUpdated -= _hub__vehicleDetailsUpdated;
            ap._messagesUpdated -= _hub__messagesUpdated;
        }

        /// <summary>
        /// Loop that Reads faults
        /// </summary>
        private void DoContinuousReadFaults()
        {
            // Runs on the thread started by StartReadFaults. The loop stops when the flag is
            // cleared or a read returns an error, and it sleeps only after a successful read.
            Error error = null;
            while (_continueReadFaults && error == null)
            {
                error = DoReadFaults(new object[] { });
                if (error == null)
                {
                    if (FaultReadEvent != null) FaultReadEvent();
                    System.Threading.Thread.Sleep(_readFaultInterval);
                }
                else
                {
                    // On failure this puts the model back to Idle and clears the flag. The loop
                    // then also exits because error is non-null.
                    EndReadFaults();
                }
            }
        }

        /// <summary>
        /// Calls appropriate ReadFaults element of Comms Framework
        /// This will place the Faults object in _faults element
        /// </summary>
        /// <param name="faultParams">array of parameters</param>
        private Error DoReadFaults(params object[] faultParams)
        {
            // The do/while repeats the whole read, including obtaining the ECU system, each time
            // Cleanup asks for a retry. retry is reset at the start of each pass so one retry does
            // not carry into the next.
            Error error = null;
            bool retry = false;
            do
            {
                try
                {
                    retry = false;

                    // get ecu system
                    error = ObtainECUSystem();

                    if (error == null)
                    {
                        // Only when this ECU config value parses as an integer: comms are stopped,
                        // a Timeout feedback message carrying that value is raised, and comms are
                        // restarted. No sleep happens here; the delay value only travels in the
                        // feedback message.
                        int preDTCReadIgnitionOffOnDelay;
                        if (ParseUtil.TryParse(_database.GetECUConfigValue(_ecuId, "CurrentDefault", "PreDTCReadIgnitionOffOnDelay"), out preDTCReadIgnitionOffOnDelay))
                        {
                            byte[] response;
                            error = _ecuSystem.Services.StopComms(out response);
                            if (error == null)
                            {
                                AppLayerFeedback(new DataTypes.Feedback.FeedbackEventArgs(
                                    new DataTypes.Feedback.FeedbackEventDataMsg(
                                        DataTypes.Feedback.FeedbackEventDataMsgType.Timeout,
                                        preDTCReadIgnitionOffOnDelay)));
                                byte[][] responseArray;
                                error = _ecuSystem.Services.StartComms(out responseArray);
                                if (error != null)
                                {
                                    // A StartComms failure returns straight away, skipping Cleanup
                                    // and the retry loop.
                                    return error;
                                }
                            }
                        }

                        // Modification to allow ECUs that return faults in multi-byte responses instead of UDS fault reading service
                        bool bitEncodedFaults = Convert.ToBoolean(_database.GetECUConfigValue(_ecuId, "CurrentDefault", "BitEncodedFaults"));
                        if (!bitEncodedFaults)
                        {
                            // The standard path: the services decode the module's fault response
                            // and write the result straight into _faults.
                            error = _ecuSystem.Services.ReadFaults(out _faults, faultParams);
                        }
                        else
                        {
                            //get List of bitEncoded faults from DB
                            Fault[] faultList = new Fault[0];
                            bool faultsAvailable;
                            error = ObtainFullFaultList(out faultsAvailable);
                            if (error == null)
                            {
                                // ArrayList.ToArray(Type) returns an Array whose runtime type is
                                // Fault[], so the 'as' cast yields the typed array.
                                faultList = (_faultList.ToArray(typeof(Fault)) as Fault[]);

                                error = _ecuSystem.Services.ReadBitEncodedFaults(out _faults, faultList);
                            }
                        }

                        if (error == null)
                        {
                            // Bit-encoded faults only get default status and type text. Other
                            // faults go through the full database lookup and filtering.
                            if (bitEncodedFaults)
                                RendorBitEncodedFaultInfo(ref _faults);
                            else
                                RendorFaultInfo();
                        }
                        else
                        {
                            // A true result repeats the do/while. A false result ends it and
                            // returns this error.
                            retry = Cleanup(error, "ReadFaults", ECUID);
                        }
                    }
                    else
                    {
                        retry = Cleanup(error, "ObtainECUSystem", ECUID);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception becomes a CriticalSoftware error and still goes through
                    // Cleanup, so a retry can follow an exception as well.
                    error = new Error(ex, ErrorLevel.CriticalSoftware, ErrorNumberLayerType.Application, // Temp ErrorID
                                        "Read faults failed. " + "Unknown Exception", string.Empty);
                    retry = Cleanup(error, "J2534Exception", ECUID);
                }
            }
            while (retry);

            return error;
        }

        /// <summary>
        /// Clears faults from the comms layer
        /// </summary>
        protected virtual Error DoClearFaults()
        {
            // faultCount stays 0 unless the services' ClearFaults call sets it, and that value is
            // what FaultClearEvent reports.
            int faultCount = 0;
            Error error = null;
            bool retry = false;

            do
            {
                try
                {
                    retry = false;
                    // get appropriate ECU system
                    error = ObtainECUSystem();
                    // Cleared before the clear is attempted, so a failed clear leaves no old
                    // faults in _faults.
                    _faults = null;

                    if (error == null)
                    {
                        // clear faults in the module
                        error = _ecuSystem.Services.ClearFaults(out faultCount);

                        if (error != null)
                        {
                            retry = Cleanup(error, "DoClearFaults", _ecuId);
                        }
                    }
                    else
                    {
                        retry = Cleanup(error, "DoClearFaults", _ecuId);
                    }
                }
                catch (Exception ex)
                {
                    error = new Error(ex, ErrorLevel.CriticalSoftware, ErrorNumberLayerType.Application, // Temp ErrorID
                                        "Clear faults failed. " + "Unknown Exception", string.Empty);
                    retry = Cleanup(error, "DoClearFaults", _ecuId);
                }
            }
            while (retry);

            //After Clear we need to wait to make sure its finishs his job before trying to read.
            //some modules take the time to clear faults
            if ((error == null) && (_readOnClear))
            {
                // The value is taken as milliseconds for Thread.Sleep. An ECU with no
                // ReadAfterClearDelay key is read at once.
                if (_ecuSystem != null && _ecuSystem.Config.KeyExists("ReadAfterClearDelay"))
                    System.Threading.Thread.Sleep(Convert.ToInt32(_ecuSystem.Config["ReadAfterClearDelay"]));
                // Calls DoReadFaults directly rather than ReadFaults, so the model stays in
                // ClearingFaults and FaultReadEvent is not raised. When this read runs, its error
                // replaces the clear's result.
                error = DoReadFaults(new object[] { });
            }

            // raise fault clear event if anything subscribed
            if (FaultClearEvent != null)
            {
                // Carries the final error, which may come from the follow-up read, together with
                // the count from the clear.
                FaultCodeClearEventArgs e = new FaultCodeClearEventArgs(error, faultCount);
                FaultClearEvent(this, e);
            }

            return error;
        }

        /// <summary>
        /// Receives fault codes from the services layer
        /// </summary>
        protected virtual void Services_FaultReceivedEvent(object sender, FaultCodeEventsArgs e)
        {
            // The incoming array replaces _faults and is rendered only when it has entries. The
            // event args passed on still hold the incoming, unfiltered array, while _faults may
            // now hold a shorter filtered copy.
            _faults = e.Faults;
            if (_faults.Length > 0)
            {
                RendorFaultInfo();
            }

            OnFaultReceived(e);
        }

        private void OnFaultReceived(FaultCodeEventsArgs e)
        {
            if (FaultsReceivedEvent != null)
            {
                EventHandler<FaultCodeEventsArgs> handler = FaultsReceivedEvent;
                handler(this, e);
            }
        }

        /// <summary>
        /// Read current faults present in the module
        /// </summary>
        /// <param name="faultParams">array of parameters</param>
        public virtual Error ReadFaults(params object[] faultParams)
        {
            // Synchronous read. Unlike StartReadFaults, a wrong state throws an Exception instead
            // of returning an Error. The state returns to Idle whether the read succeeded or not.
            Error error = null;

            if (CanReadFaults)
            {
                ChangeModelState(FaultCodeModelState.ReadingFaults);
                error = DoReadFaults(faultParams);

                // raise event
                if (error == null && FaultReadEvent != null)
                {
                    FaultReadEvent();
                }

                ChangeModelState(FaultCodeModelState.Idle);
            }
            else
                throw new Exception("Unable to ReadFaults - Model State Incorrect (see CanReadFaults)");

            return error;
        }

        /// <summary>
        /// Starts the read faults.
        /// </summary>
        /// <returns>Error</returns>
        public virtual Error StartReadFaults()
        {
            Error error = null;
            if (CanReadFaults)
            {
                ChangeModelState(FaultCodeModelState.ReadingFaults);
                // BeginInvoke runs the loop asynchronously, so this method returns while reading
                // continues in the background.
                StartFaultReadDelegate d = DoContinuousReadFaults;
                // Set before the loop starts so that an earlier EndReadFaults, which left the flag
                // false, does not stop the new loop on its first check.
                _continueReadFaults = true;
                d.BeginInvoke(null, null);
            }
            else
            {
                // The wrong-state case here is reported as a returned Error rather than thrown.
                error = new Error(new Exception("ModelState incorrect"),
                                        ErrorLevel.Moderate,
                                        ErrorNumberLayerType.ComplianceViolation,
                                        "Start ReadFaults Model State incorrect", string.Empty);
            }
            return error;
        }

        /// <summary>
        /// Ends the read faults.
        /// </summary>
        /// <returns>Error</returns>
        public virtual Error EndReadFaults()
        {
            Error error = null;

            if (CanEndReadFaults)
            {
                // This only signals the loop. A read already under way finishes and may still
                // raise FaultReadEvent after this method has returned and the model is Idle.
                _continueReadFaults = false;
                ChangeModelState(FaultCodeModelState.Idle);
            }
            else
            {
                // CanEndReadFaults is always false in this branch, so the message reads "State :
                // False".
                error = new Error(new Exception("Unable to EndReadFaults - Model State Incorrect (see CanEndReadFaults)"),
                                               ErrorLevel.Minor,
                                               ErrorNumberLayerType.ComplianceViolation,
                                               string.Format("Faultcode Model in incorrect state (State : {0})", CanEndReadFaults),
                                               string.Empty);
            }
            return error;
        }

        /// <summary>
        /// Clear faults - change state of model
        /// </summary>
        /// <returns>Error</returns>
        public Error ClearFaults()
        {
            Error error = null;

            if (CanClearFaults)
            {
                // The model stays in ClearingFaults for the clear and any follow-up read inside
                // DoClearFaults.
                ChangeModelState(FaultCodeModelState.ClearingFaults);
                error = DoClearFaults();
                ChangeModelState(FaultCodeModelState.Idle);
            }
            else
                throw new Exception("Unable to Clear Faults - Model State Incorrect (see CanClearFaults)");

            return error;
        }

        /// <summary>
        /// Clears fault for ECU Mnemonic
        /// </summary>
        /// <param name="ecuMnemonic"></param>
        /// <param name="faultCount"></param>
        /// <returns></returns>
        public Error ClearFaults(string ecuMnemonic, out int faultCount)
        {
            // Does not check or change _modelState. If the mnemonic lookup yields null, reading Id
            // throws and the catch turns it into a CriticalSoftware error, without raising
            // FaultClearEvent.
            faultCount = 0;
            Error error = null;
            try
            {
                ECUData ecuData = _database.GetECUFromMnemonic(ecuMnemonic);

                // get appropriate ECU system
                error = ObtainECUSystem(ecuData.Id);

                if (error == null)
                {
                    // Clear fault for the current ECU
                    error = _ecuSystem.Services.ClearFaults(out faultCount);
                    if (error == null)
                    {
                        // _faults is emptied only when the module reports zero faults cleared. A
                        // non-zero count leaves the previous faults in place.
                        if (faultCount == 0)
                        {
                            _faults = null;
                        }
                    }
                    else
                    {
                        // On failure the session manager re-evaluates the ECU system's state. No
                        // retry is attempted here.
                        _sessionMgr.EvaluateAndResetEcuSystemState(_ecuSystem, error);
                    }
                }
                else
                {
                    _sessionMgr.EvaluateAndResetEcuSystemState(_ecuSystem, error);
                }

                // raise fault clear event if there is a subscribing event
                if (FaultClearEvent != null)
                {
                    FaultCodeClearEventArgs faultClearEvent = new FaultCodeClearEventArgs(error, faultCount);
                    FaultClearEvent(this, faultClearEvent);
                }
            }
            catch (Exception ecuException)
            {
                // Runs before error is replaced, so it receives whatever error was set before the
                // exception, which may be null.
                _sessionMgr.EvaluateAndResetEcuSystemState(_ecuSystem, error);
                // exception catch for all
                error = new Error(ecuException, ErrorLevel.CriticalSoftware, ErrorNumberLayerType.Application, // Temp ErrorID
                    "Clear Faults Unknown Exception", string.Empty);
            }
            return error;
        }

        /// <summary>
        /// Reads faults for each individual ECU specified.
        /// </summary>
        /// <param name="ecuMnemonics">mnemonics of ECU to be populated.</param>
        /// <param name="faultList">fault data.</param>
        public Error ReadAllFaults(string[] ecuMnemonics, out Dictionary<string, Fault[]> faultList)
        {
            // Passes true for traceRequired.
            return ReadAllFaults(ecuMnemonics, out faultList, true);
        }

        /// <summary>
        /// Reads faults for each individual ECU specified.
        /// </summary>
        /// <param name="ecuMnemonics">mnemonics of ECU to be populated.</param>
        /// <param name="faultList">fault data.</param>
        public Error ReadAllFaults(string[] ecuMnemonics, out Dictionary<string, Fault[]> faultList, bool traceRequired)
        {
            // Mnemonics the database does not know are skipped silently. A mnemonic repeated in
            // the input makes Dictionary.Add throw ArgumentException, which is not caught here.
            Error error = null;
            bool retry = false;
            faultList = new Dictionary<string, Fault[]>();
            Dictionary<string, Guid> ecuList = new Dictionary<string, Guid>();

            // lets create a list of ECUId
            foreach (string ecuMnemonic in ecuMnemonics)
            {
                ECUData currentEcuData = _database.GetECUFromMnemonic(ecuMnemonic);
                if (currentEcuData != null)
                {
                    Guid currentEcuId = currentEcuData.Id;
                    ecuList.Add(ecuMnemonic, currentEcuId);
                }
            }

            foreach (string ecuMnemonic in ecuList.Keys)
            {
                // Reset for each ECU so that one ECU's failure does not carry into the next.
                error = null;// Default error to null so True is returned at the end
                // Ends up true only when this ECU's read succeeded, and it is passed as-is to
                // AllFaultReadEvent.
                bool displayError = false;  // we only display error if we are not able to well read any ECU

                RaiseFeedback(new DataTypes.Feedback.FeedbackEventData(ecuMnemonic));
                string actualMnemonic = ecuMnemonic;

                do
                {
                    retry = false;
                    Guid currentEcuId = ecuList[ecuMnemonic];

                    // Closes every open session before each ECU. This error is only checked when
                    // the ECU has no autodetect step.
                    error = _sessionMgr.CloseAllComms();

                    WakeupStep wakeupStep = _database.GetInitialAutodetectStep(currentEcuId);
                    // ECUs with a wakeup step are autodetected. The detected ECU's mnemonic then
                    // replaces the requested one as the key in faultList and in the event.
                    if (wakeupStep != null)
                    {
                        ECUID = currentEcuId;
                        currentEcuId = _autodetectModel.DoAutodetect(wakeupStep, out error);
                        // set current ECU Id to the one that was detected
                        if (currentEcuId != Guid.Empty)
                        {
                            // get mnemonic of the ecu so we can replace it in the 3gserver call
                            actualMnemonic = _database.GetECU(currentEcuId).Mnemonic;

                            // Get ECU system

                            _ecuSystem = _sessionMgr.ObtainECUSystemFromAutodetect(Guid.Empty, currentEcuId, out error);
                            _ecuId = currentEcuId;
                        }
                        else
                        {
                            // Autodetect returned Guid.Empty, so this ECU gets the placeholder
                            // fault below.
                            error = new Error(new Exception("Invalid System Id"),
                                ErrorLevel.CriticalSoftware,
                                ErrorNumberLayerType.Hardware,
                                "No ECU Detected",
                                string.Empty);
                        }
                    }
                    else if (error == null)
                    {
                        error = ObtainECUSystem(currentEcuId);
                    }

                    if (error == null)
                    {
                        // Goes through the public, state-checked ReadFaults, so it throws if
                        // another read or clear has left the model out of Idle.
                        error = ReadFaults();
                        if (error == null && Faults != null)
                        {
                            _faults = Faults;
                        }

                        // Comms for this ECU are closed after each successful system acquisition,
                        // whether the read worked or not.
                        _sessionMgr.CheckAndCloseAllComms();
                    }

                    if (error == null)
                    {
                        displayError = true;
                        // Renders the faults again using the ECU system now current.
                        RendorFaultInfo();
                    }
                    else
                    {
                        // Every resolved ECU gets an entry. A failed one gets a single Fault with
                        // code 0, display "P0000" and the error number as its text.
                        _faults = new Fault[1];
                        _faults[0] = new Fault(0, "P0000", error.ErrorNumber.ToString());
                    }

                    // Fill Fault List
                    if (faultList.ContainsKey(actualMnemonic))
                    {
                        faultList.Remove(actualMnemonic);
                        faultList.Add(actualMnemonic, _faults);
                    }
                    else
                    {
                        faultList.Add(actualMnemonic, _faults);
                    }

                    // Notify through event
                    if (AllFaultReadEvent != null)
                    {
                        AllFaultReadEvent(this, new AllFaultEventArgs(actualMnemonic, _faults, displayError));
                    }
                    currentEcuId = currentEcuId == Guid.Empty ? ecuList[ecuMnemonic] : currentEcuId;
                }
                while (retry);
            }
            // Always returns null. Per-ECU failures show only through the placeholder faults and
            // displayError.
            error = null;
            return error;
        }

        /// <summary>
        /// Works like ReadAllFaults for clearing: unknown mnemonics are skipped, and only ECUs
        /// whose clear succeeded get an entry in faultCountList. A missing key therefore means the
        /// clear failed. Always returns null.
        /// </summary>
        public Error ClearAllFaults(string[] ecuMnemonics, out Dictionary<string, int> faultCountList)
        {
            int faultCount;
            bool retry = false;
            faultCountList = new Dictionary<string, int>();
            Dictionary<string, Guid> ecuList = new Dictionary<string, Guid>();

            // lets create a list of ECUId
            foreach (string ecuMnemonic in ecuMnemonics)
            {
                ECUData currentEcuData = _database.GetECUFromMnemonic(ecuMnemonic);
                if (currentEcuData != null)
                {
                    Guid currentEcuId = currentEcuData.Id;
                    ecuList.Add(ecuMnemonic, currentEcuId);
                }
            }

            foreach (string ecuMnemonic in ecuList.Keys)
            {
                do
                {
                    retry = false;

                    RaiseFeedback(new DataTypes.Feedback.FeedbackEventData(ecuMnemonic));

                    Guid currentEcuId = ecuList[ecuMnemonic];
                    // get appropriate ECU system
                    Error error = ObtainECUSystem(currentEcuId);
                    if (error == null)
                    {
                        if (_ecuSystem.Services.ClearFaults(out faultCount) == null)
                        {
                            faultCountList.Add(ecuMnemonic, faultCount);
                            //return 0 (zero) if no faults returned, we don't have to cross check error
                        }
                    }
                    // Runs whether or not the ECU system was obtained, so each ECU starts from
                    // closed comms.
                    _sessionMgr.CloseAllComms();
                }
                while (retry);
            }
            return null;
        }


        [System.Diagnostics.Conditional("DEBUG")]
        private void OverrideForDebug()
        {
        }

        private void DisposeEcuSystem()
        {
            if (_ecuSystem != null)
                _ecuSystem = null;
        }

        /// <summary>
        /// Cleanup after an error
        /// </summary>
        /// <param name="error">Error that occurred</param>
        /// <param name="function">function that errored, useful for debug</param>
        /// <returns>retry - true to retry, false to exit function</returns>
        private bool Cleanup(Error error, string function, Guid ECUID)
        {
            // Returning true tells the caller's do/while to repeat. That happens when error forms
            // are allowed and the error handler returns anything other than Continue. For example,
            // Continue gives false and the caller gives up with the error.
            if (_allowErrorForm)
            {
                _sessionMgr.EvaluateAndResetEcuSystemState(_ecuSystem, error);

                if (ErrorHandlingModel.Instance.HandleError(error) != ErrorHandlingReturnStatus.Continue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set display text based on error codes
        /// </summary>
        protected virtual void RendorFaultInfo()
        {

            // Needs _ecuSystem to be set. The lock is taken on the array present on entry; the
            // final assignment swaps in a new array, so later callers lock on that one.
            if (_faults != null)
            {
                lock (_faults)
                {
                    bool renderFaults;
                    List<Fault> filteredFaultList = new List<Fault>();

                    // determine render settings
                    if (_ecuSystem.Services.FaultCodeDecoder != null)
                    {
                        switch (_ecuSystem.Services.FaultCodeDecoder.RenderFaultsSetting)
                        {
                            case CommsFramework.FaultCodes.RenderFaultCodes.All:
                                renderFaults = true;
                                break;
                            case CommsFramework.FaultCodes.RenderFaultCodes.None:
                                renderFaults = false;
                                break;
                            default:
                                if (_renderFaultConfiguration == RenderFaults.DecoderDefined)
                                    renderFaults = _ecuSystem.Services.FaultCodeDecoder.GetDisplayAllFaultsSetting();
                                else
                                    renderFaults = _renderFaultConfiguration == RenderFaults.RenderAllFaults;
                                break;
                        }
                    }
                    else
                    {
                        renderFaults = _renderFaultConfiguration == RenderFaults.RenderAllFaults;
                    }

                    // get faults
                    Guid currentfaultSystemId = _ecuId;
                    // A fault naming its own DTC system is looked up under that ECU's mnemonic.
                    // Otherwise the current ECU is used, and this is reset for every fault.
                    foreach (Fault fault in _faults)
                    {
                        if (!String.IsNullOrEmpty(fault.DtcSystem))
                        {
                            currentfaultSystemId = _database.GetECUFromMnemonic(fault.DtcSystem).Id;
                        }
                        else
                        {
                            currentfaultSystemId = _ecuId;
                        }

                        DTCData dtcData = null;

                        // Looks up by the raw hex code string. Several entries can share one code
                        // when they come from different requests.
                        List<DTCData> dtcsList =
                            _database.GetEcuDtcList(currentfaultSystemId, new List<string>() { fault.RawHexCodeString });
                        GetDTCFromMultipleRequestList(fault, ref dtcData, dtcsList);

                        if (dtcData != null)
                        {
                            // Display text priority: the database's DtcDisplay, then the fault's
                            // CodeFormatter applied to RawCode, then the raw Code.
                            if (String.IsNullOrEmpty(dtcData.DtcDisplay))
                            {
                                if (fault.CodeFormatter != null)
                                {
                                    fault.DtcDisplayString = fault.CodeFormatter(fault.RawCode);
                                }
                                else
                                {
                                    fault.DtcDisplayString = fault.Code;
                                }
                            }
                            else
                            {
                                fault.DtcDisplayString = dtcData.DtcDisplay;
                            }
                            // load default values based on DB
                            fault.Description = LanguageManager.Instance.GetString(dtcData.DtcText.Mnemonic, dtcData.DtcText.Text, true);

                            // Localises the preset texts in place on dtcData so the appended text
                            // below is in the current language.
                            dtcData.PresetTypeText.Text = LanguageManager.Instance.GetString(dtcData.PresetTypeText.Mnemonic, dtcData.PresetTypeText.Text, true);
                            dtcData.PresetStatusText.Text = LanguageManager.Instance.GetString(dtcData.PresetStatusText.Mnemonic, dtcData.PresetStatusText.Text, true);
                            fault.OverrideTX = dtcData.OverrideTX;
                            fault.OverrideRX = dtcData.OverrideRX;

                            if (!string.IsNullOrEmpty(dtcData.PresetTypeText.Text))
                            {
                                //Type will be appended to the description so it will conform to the old standard of Fault
                                fault.Description += " - " + dtcData.PresetTypeText.Text;
                            }
                            if (!string.IsNullOrEmpty(dtcData.PresetStatusText.Text))
                            {
                                //Status will be appended to the description so it will conform to the old standard of Fault
                                fault.Description += " - " + dtcData.PresetStatusText.Text;
                            }
                            // try to get Fault Param List Id
                            if (fault.Status == null)
                            {
                                // First lookup uses the decimal form of StatusValue, for example 8
                                // gives "8". A null StatusValue gives "", which setFaultParameter
                                // turns into null.
                                fault.Status = setFaultParameter(fault.StatusValue.ToString(), dtcData.DtcParamStatusList);
                            }
                            if (fault.Type == null)
                            {
                                fault.Type = setFaultParameter(fault.TypeValue.ToString(), dtcData.DtcParamTypeList);
                            }

                            fault.DtcSystem = dtcData.DtcSystem;
                            fault.KnownFault = true;

                            // The same object is added to the list, so the hex fallbacks below
                            // still change the fault that is kept.
                            filteredFaultList.Add(fault);

                            // no bit encoded information available, use predefined fault param list
                            if (fault.Status == null)
                                if (fault.StatusValue != null)
                                {
                                    // Hex fallback with a two-digit minimum: 8 becomes "0x08" and
                                    // 200 becomes "0xC8".
                                    string statusValue = "0x" + ((fault.StatusValue < 16) ? "0" : "") + ((int)fault.StatusValue).ToString("X");
                                    fault.Status = setFaultParameter(statusValue, dtcData.DtcParamStatusList);
                                }
                            if (fault.Type == null)
                            {
                                // Repeats the decimal lookup before trying the hex form. Example:
                                // TypeValue 5 tries "5", then "0x05".
                                fault.Type = setFaultParameter(fault.TypeValue.ToString(), dtcData.DtcParamTypeList);
                                if (fault.Type == null)
                                {
                                    if (fault.TypeValue != null)
                                    {
                                        string typeValue = "0x" + ((fault.TypeValue < 16) ? "0" : "") + ((int)fault.TypeValue).ToString("X");
                                        fault.Type = setFaultParameter(typeValue, dtcData.DtcParamTypeList);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // set generic value for known faults
                            if (renderFaults)
                            {
                                // Unknown faults are kept only when rendering is on. Existing
                                // descriptions are kept; otherwise the generic text is followed by
                                // the P-code and the hex code in brackets.
                                if (fault.Description == null)
                                {
                                    fault.Description = $"{LanguageManager.Instance.GetString("GENERIC_UNKNOWN_FAULT")} {fault.RawPCodeString} ({fault.RawHexCodeString})";
                                }
                                fault.Type = null;  // cant know this for unknown faults, dont use defaults
                                fault.Status = null;  // cant know this for unknown faults, dont use defaults
                                fault.KnownFault = false;

                                filteredFaultList.Add(fault);
                            }
                        }
                    }
                    // Faults with no database entry vanish here when renderFaults is false, so
                    // _faults can shrink or become empty.
                    _faults = filteredFaultList.ToArray();
                }
            }
        }

        /// <summary>
        /// With no matches dtcData stays null, so the caller treats the fault as unknown. With
        /// several matches the first is the default unless one's Request.Msg equals the fault's
        /// Request.
        /// </summary>
        private static void GetDTCFromMultipleRequestList(Fault fault,
            ref DTCData dtcData,
            List<DTCData> dtcsList)
        {
            if (dtcsList.Count > 0)
            {
                // multiple Requests to keep same behavior if only one DTC with this rawHexCodeString
                dtcData = dtcsList[0];
                if (dtcsList.Count > 1)
                {
                    // check if request is not null to prevent exceptions
                    if (fault.Request != null)
                    {
                        // get correct request from list
                        foreach (DTCData currentDtcData in dtcsList)
                        {
                            if (currentDtcData.Request.Msg == fault.Request)
                            {
                                dtcData = currentDtcData;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// load status & type by default value
        /// </summary>
        /// <param name="faults"></param>
        protected virtual void RendorBitEncodedFaultInfo(ref Fault[] faults)
        {
            // Gives bit-encoded faults default text: a fault with no Status or Type but with a
            // param list gets that list's "0x00" entry. The pass repeats for each entry of
            // GetEcus, but only fields still null are touched.
            if (faults != null)
            {
                Dictionary<string, Guid> ecus = _database.GetEcus(_ecuId);

                foreach (Guid currentEcu in ecus.Values)
                {
                    foreach (Fault fault in faults)
                    {
                        if (fault.Status == null && fault.StatusParamListId != Guid.Empty)
                        {
                            fault.Status = setFaultParameter("0x00", fault.StatusParamListId);
                        }
                        if (fault.Type == null && fault.TypeParamListId != Guid.Empty)
                        {
                            fault.Type = setFaultParameter("0x00", fault.TypeParamListId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an empty param or Guid.Empty list. Otherwise it uses the exact entry,
        /// then the list's "default" entry, localised, or null if neither exists.
        /// </summary>
        protected string setFaultParameter(string param, Guid paramListId)
        {
            string paramText = null;

            if (!String.IsNullOrEmpty(param) && paramListId != Guid.Empty)
            {
                TextData text = _database.GetDtcParamText(paramListId, param);
                if (text != null)
                {
                    paramText = LanguageManager.Instance.GetString(text.Mnemonic, text.Text, true);
                }
                else
                {
                    // Param doesn't exist in list, look for 'DEFAULT' param
                    text = _database.GetDtcParamText(paramListId, "default");
                    if (text != null)
                    {
                        paramText = LanguageManager.Instance.GetString(text.Mnemonic, text.Text, true);
                    }
                }
            }
            return paramText;
        }
        /// <summary>
        /// Get FullFaultList for ECU
        /// </summary>
        /// <param name="faultsAvailable"></param>
        /// <returns></returns>
        private Error ObtainFullFaultList(out bool faultsAvailable)
        {
            Error error = null;
            EcuTriplet ecuTriplet = new EcuTriplet(_manufacturerId, _ecuId, _variantId);
            try
            {
                Dictionary<string, Guid> ecus = _database.GetEcus(_ecuId);

                List<DTCData> list = new List<DTCData>();
                List<DTCData> ecuDTCs = new List<DTCData>();
                foreach (Guid currentEcu in ecus.Values)
                {
                    //tool option to enable/disable xml reads
                    if (_database.GetECUConfigValue(currentEcu, "CurrentDefault", "DTCDatabase") == "XML")
                    {
                        list = _xmlHandler.ObtainFullFaultListXml(currentEcu);
                    }
                    else
                    {
                        //First read all ECU Generic DTCs
                        list.AddRange(_database.GetEcuDtcs(currentEcu));
                        //Then add all known OBDII faults
                        list.AddRange(_database.GetEOBDDtcs(currentEcu));
                    }

                    ecuDTCs = Brinetra.ThreeG.Runtime.AppLayer.DataAccess.DBData.removeDuplicates(list);

                    // Overwritten on every pass, so it reflects the last ECU processed.
                    _loadedDtcCount = ecuDTCs.Count;
                    if (error == null)
                    {
                        _faultList = new ArrayList();

                        foreach (DTCData dtcData in ecuDTCs)
                        {
                            Fault fault = ConvertDTCDataToFault(dtcData);

                            // Add Fault to list
                            _faultList.Add(fault);
                        }

                        FaultCodesAllEventArgs args = new FaultCodesAllEventArgs();
                        args.FaultList = (_faultList.ToArray(typeof(Fault)) as Fault[]);

                        if (FaultAllEvent != null)
                        {
                            FaultAllEvent(this, args);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A database failure becomes a Minor error that names the triplet. The loaded
                // triplet and faultsAvailable are still updated after it.
                error = new Error(ex,
                                        ErrorLevel.Minor,
                                        ErrorNumberLayerType.Application, // Temp ErrorID
                                        $"Unable to obtain DTCs from Database - {ecuTriplet}",
                                        string.Empty);
            }
            _loadedEcu = ecuTriplet;
            faultsAvailable = _loadedDtcCount > 0;
            return error;
        }

        /// <summary>
        /// Converts DTC data in to Fault and sets the faults description property accordingly
        /// </summary>
        /// <param name="dtcData">Faults data access information</param>
        /// <returns>The converted DTCData in to a Fault object</returns>
        private static Fault ConvertDTCDataToFault(DTCData dtcData)
        {
            // load localised value from database
            dtcData.DtcText.Text = LanguageManager.Instance.GetString(dtcData.DtcText.Mnemonic, dtcData.DtcText.Text, true);

            // create fault to display
            Fault fault;
            if (dtcData.Request != null)
            {
                fault = new Fault(dtcData.DtcSignature, dtcData.DtcDisplay, dtcData.DtcText.Text, dtcData.DtcSystem, dtcData.isBitEncoded, dtcData.BytePosition, dtcData.BitPosition, dtcData.Request.Msg, dtcData.DtcParamStatusList, dtcData.DtcParamTypeList);
            }
            else
            {
                fault = new Fault(dtcData.DtcSignature, dtcData.DtcDisplay, dtcData.DtcText.Text, dtcData.DtcSystem, dtcData.isBitEncoded, dtcData.BytePosition, dtcData.BitPosition, dtcData.DtcParamStatusList, dtcData.DtcParamTypeList);
            }
            fault.OverrideTX = dtcData.OverrideTX;
            fault.OverrideRX = dtcData.OverrideRX;
            // preset type & status
            if (!String.IsNullOrEmpty(dtcData.PresetTypeText.Text))
            {
                // Localised by mnemonic alone before use. It is appended to the description when a
                // type param list exists; otherwise it becomes the fault's Type directly.
                dtcData.PresetTypeText.Text = LanguageManager.Instance.GetString(dtcData.PresetTypeText.Mnemonic);

                if (dtcData.DtcParamTypeList != Guid.Empty)
                {
                    //Type will be appended to the description so it will conform to the old standard of Fault
                    fault.Description += " - " + dtcData.PresetTypeText.Text;
                }
                else
                {
                    //If there is no Fault Param List use the preset data from DB
                    fault.Type = dtcData.PresetTypeText.Text;
                }
            }
            if (!String.IsNullOrEmpty(dtcData.PresetStatusText.Text))
            {
                // The status text is used as read from dtcData. Its localised form is written back
                // only afterwards.
                if (dtcData.DtcParamStatusList != Guid.Empty)
                {
                    //Status will be appended to the description so it will conform to the old standard of Fault
                    fault.Description += " - " + dtcData.PresetStatusText.Text;
                }
                else
                {
                    fault.Status = dtcData.PresetStatusText.Text;
                }
                dtcData.PresetStatusText.Text = LanguageManager.Instance.GetString(dtcData.PresetStatusText.Mnemonic);
            }
            return fault;
        }

        /// <summary>
        /// The state is set before the notification is raised, so listeners reading the Can*
        /// properties see the new state.
        /// </summary>
        protected void ChangeModelState(FaultCodeModelState newState)
        {
            _modelState = newState;
            RaiseModelStateChanged();
        }

        /// <summary>
        /// Manufacturer and variant changes only re-run the tab test.
        /// </summary>
        protected override Error ManufacturerIdUpdated() => tabEnableTest();

        /// <summary>
        /// The tab test runs before EcuSelected, so subscribers see the reloaded fault list.
        /// </summary>
        protected override Error ECUIdUpdated()
        {
            var value = tabEnableTest();
            if (EcuSelected != null)
            {
                EcuSelected(this, new EventArgs());
            }
            return value;
        }

        protected override Error VariantIdUpdated() => tabEnableTest();

        #region helper functions
        /// <summary>
        /// With no ECU chosen, hasFaults stays false and the tab is disabled. With fault info
        /// required, the full list is loaded and FaultAllEvent is raised; otherwise only EcuHasDtcs
        /// is asked.
        /// </summary>
        private Error tabEnableTest()
        {
            bool hasFaults = false;
            Error error = null;

            if (_ecuId != Guid.Empty)
            {
                if (_faultInfoRequired)
                {
                    error = ObtainFullFaultList(out hasFaults);
                }
                else
                {
                    hasFaults = _database.EcuHasDtcs(_ecuId);
                }
            }

            if (hasFaults)
            {
                EnableAttachedFormTab(this);
            }
            else
            {
                DisableAttachedFormTab(this);
            }
            return error;
        }

        /// <summary>
        /// Left empty on purpose: the error handler deals with the error itself.
        /// </summary>
        private void _ehmInstance_ErrorEvent(object sender, DataTypes.Errors.ErrorEventArgs e)
        {
            // do nothing error is handled by handler
        }

        private void _ehmInstance_ErrorNotificationEvent(object sender, DataTypes.Errors.ErrorEventArgs e)
        {
            // do nothing error is handled by handler
        }
        #endregion

    }
}
