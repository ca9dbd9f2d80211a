/*
 * Builds the list of forceable outputs for the selected ECU from the database, lets the ECU
 * services add to it, and runs force sessions against that ECU. ECUIdUpdated and VariantIdUpdated
 * rebuild the list through tabEnableTest, which enables the attached tab only when items exist and
 * publishes the list through _newForceDataEvent. StartForceDataSession saves the items and values
 * it is given, subscribes to the services' ForceUpdateEvent and tries again while error handling
 * does not return Pass. Restart and Resume replay those saved arguments, so a start must come
 * first. Each update is forwarded through DataUpdated, and an item error closes comms and then
 * either restarts the session or resets the model.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer;
using Brinetra.ThreeG.Runtime.AppLayer.Actuator;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    /// <summary>
    /// 
    /// </summary>
    public class ForceOutputModel : AppLayerModelBase, IForceOutputModel
    {
        #region Private Declarations

        /// <summary>
        /// True between a successful start and a pause, a stop or any update item carrying an
        /// error; StopForceDataSession and ResetSystemResources act only while it is true.
        /// </summary>
        private bool forceRunning;
        /// <summary>
        /// Force items for the current ECU; CreateForceDataList clears and refills this instance,
        /// and ReturnListofECUForceData hands out the same instance.
        /// </summary>
        private List<ForceDataItem> _allDataItems;
        /// <summary>
        /// Items of the last StartForceDataSession call; RestartLiveDataSession,
        /// ResumeForceDataSession and ResetUICriticalError all walk this list.
        /// </summary>
        private List<ForceDataItem> _savedForceDataItems;
        /// <summary>
        /// Values of the last start, replaced by UpdateForceOutputValues, so a restart or resume
        /// sends the latest values.
        /// </summary>
        private Dictionary<Guid, byte[]> _savedupdateValues;
        private const string _fixedHeaderForceOutput = "ForceOutput";

        /// <summary>
        /// Singletons captured at construction; the constructor subscribes to their events and
        /// Dispose removes the same handlers.
        /// </summary>
        ErrorHandlingModel _ehmInstance = ErrorHandlingModel.Instance;
        IHubAccess _hubAccess = Hub.Instance;

        #endregion

        #region Public Declarations

        // Events News
        public event NewForceDataListEventHandler _newForceDataEvent;
        /// <summary>
        /// Raised after each ForceUpdateEvent with a new list holding that update's items, whether
        /// or not they carry errors.
        /// </summary>
        public event NewForceDataListEventHandler DataUpdated;
        public event EventHandler<AppLayerBase.ListReceivedEventArgs> ShowMainMenu;

        public event EventHandler _newActuatorListEvent;
        public event EventHandler _updateUIState;
        public event EventHandler<ActuatorFeedbackEventArgs> _actuatorStateChange;

        public bool ForceRunning
        {
            get { return forceRunning; }
            set { forceRunning = value; }
        }

        public ForceOutputMode CurrentForceOutputMode
        {
            // Fixed: this model forces outputs through sessions over a data list, not through scan
            // tool menus.
            get { return ForceOutputMode.SessionMode; }
        }

        public bool CanStartForceOutput
        {
            // Always false here, and CanStartActuators follows it.
            get { return false; }
        }

        public ActuatorModelStateType ModelState { get; set; }

        public bool CanStartActuators
        {
            get { return CanStartForceOutput; }
        }

        public void ReturnToMainMenu()
        {
            // Menu navigation has no meaning in session mode; ForceOutputCanNavigateBack reports
            // false to match.
            throw new NotSupportedException();
        }

        public bool ForceOutputCanNavigateBack
        {
            get { return false; }
        }

        public string CurrentMenu
        {
            get { return string.Empty; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor Function
        /// </summary>
        public ForceOutputModel()
        {
            // Starts empty so ReturnListofECUForceData has a list to return before any ECU is set.
            _allDataItems = new List<ForceDataItem>();

            _ehmInstance.ErrorEvent += new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorEvent);
            _ehmInstance.ErrorNotificationEvent += new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent);
            _hubAccess._messagesUpdated += new MessagesUpdatedEventHandler(_hubAccess__messagesUpdated);
        }

        #endregion

        public override void Dispose()
        {
            // Stops a running session first, which also removes the ForceUpdateEvent handler.
            ResetSystemResources();

            // A new delegate for the same method and instance compares equal to the one added, so
            // -= removes the constructor's subscription.
            _ehmInstance.ErrorEvent -= new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorEvent);
            _ehmInstance.ErrorNotificationEvent -= new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent);
            _hubAccess._messagesUpdated -= new MessagesUpdatedEventHandler(_hubAccess__messagesUpdated);

            ap._languageUpdated -= new LanguageUpdatedEventHandler(_hub__languageUpdated);
            ap._vehicleSelectionUpdated -= new VehicleSelectionUpdatedEventHandler(_hub__vehicleSelectionUpdated);
            ap._vehicleDetailsUpdated -= new VehicleDetailsUpdatedEventHandler(_hub__vehicleDetailsUpdated);
            ap._messagesUpdated -= new MessagesUpdatedEventHandler(_hub__messagesUpdated);
        }
        
        /// <summary>
        /// Enables or disables the attached tab depending on
        /// whether force data items are available for the ECU
        /// </summary>
        /// <returns></returns>
        protected override Error ECUIdUpdated()
        {
            // Each ECU change rebuilds the list from scratch and returns any error from building
            // it.
            return tabEnableTest();
        }

        protected override Error VariantIdUpdated()
        {            
            // A variant change takes the same path, since the list is read for the stored ECU id.
            return tabEnableTest();
        }

        #region Error Handling

        private void _ehmInstance_ErrorEvent(object sender, ErrorEventArgs e)
        {
        }

        private void _ehmInstance_ErrorNotificationEvent(object sender, ErrorEventArgs e)
        {
        }

        #endregion

        #region Dynamic Message

        private void _hubAccess__messagesUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId id in e._data.Keys)
            {
            }
        }

        #endregion Dynamic Message

        #region Public Methods
        private Error tabEnableTest()
        {
            // With no ECU selected nothing is built, the tab is disabled and null is returned.
            Error fdliError = null;
            bool flagForceDataImplemented = false;
            if (_ecuId != Guid.Empty)
            {
                // The tab decision uses the list count, not this error: a build that fails partway
                // but still found items enables the tab.
                fdliError = CreateForceDataList();

                // We enable the assigned Tab depending if any force data items are available
                flagForceDataImplemented = _allDataItems.Count > 0;
            }

            if (flagForceDataImplemented)
            {
                EnableAttachedFormTab(this);
            }
            else
            {
                DisableAttachedFormTab(this);
            }

            return fdliError;
        }

        public List<ForceDataItem> ReturnListofECUForceData()
        {
            return _allDataItems;
        }

        public Error StartForceDataSession(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues)
        {
            Error error;
            bool isRetryPossible = false;

            // Saved before the first attempt so Restart and Resume can replay the same request
            // even if this one fails.
            _savedForceDataItems = dataItems;
            _savedupdateValues = updateValues;
            do
            {
                // Reset on each pass: only a HandleError status other than Pass sets it again, so
                // an exception or a Pass ends the loop with the last error.
                isRetryPossible = false;

                try
                {
                    error = ObtainECUSystem();
                    if (error == null)
                    {
                        // Removing before adding keeps a single subscription however many times a
                        // session is started or restarted.
                        _ecuSystem.Services.ForceUpdateEvent -= Services_ForceUpdateEvent;
                        _ecuSystem.Services.ForceUpdateEvent += Services_ForceUpdateEvent;

                        error = _ecuSystem.Services.StartForceDataItems(dataItems, updateValues);

                        if (error == null)
                        {
                            forceRunning = true;
                        }
                        else
                        {
                            // Comms are closed on a failed start before the error is handled, so a
                            // further attempt gets the ECU system again through ObtainECUSystem.
                            _sessionMgr.CloseAllComms();

                            if (ErrorHandlingModel.Instance.HandleError(error) != ErrorHandlingReturnStatus.Pass)
                            {
                                isRetryPossible = true;
                            }
                        }
                    }
                    else
                    {
                        _sessionMgr.CloseAllComms();

                        if (ErrorHandlingModel.Instance.HandleError(error) != ErrorHandlingReturnStatus.Pass)
                        {
                            isRetryPossible = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception leaves isRetryPossible false, so the loop ends and the caller
                    // gets this Critical error.
                    error = new Error(e, ErrorLevel.Critical, ErrorNumber.NumberErrorType004Failure,
                        "Unable to start Force Output", string.Empty);
                }
            } while (isRetryPossible);

            return error;
        }

        /// <summary>
        /// Forwards one service update. Every item is copied into a new list for DataUpdated; an
        /// item with an ErrorContainer marks the session stopped, closes all comms and hands the
        /// error to HandleError. Any status other than Pass restarts the session from the saved
        /// arguments, while Pass clears the saved item errors and resets the model. Critical and
        /// non-critical errors take the same steps.
        /// </summary>
        private void Services_ForceUpdateEvent(object obj, ForceUpdateEventArgs e)
        {
            ForceDataEventArgs forceData = new ForceDataEventArgs();
            forceData.DataItems = new List<ForceDataItem>();
            string message;
            string status;
            int counter = 0;
            foreach (ForceDataItem dataItem in e.DataItems)
            {
                forceData.DataItems.Add(dataItem);
                message = string.Empty;
                status = string.Empty;

                if (dataItem.ErrorContainer != null)
                {
                    forceRunning = false;

                    if (dataItem.ErrorContainer.ErrorLevel == ErrorLevel.Critical)
                    {
                        _sessionMgr.CloseAllComms();

                        if (HandleError(dataItem.ErrorContainer) != ErrorHandlingReturnStatus.Pass)
                        {
                            RestartLiveDataSession();
                        }
                        else
                        {
                            ResetUICriticalError();
                        }
                    }
                    else
                    {
                        _sessionMgr.CloseAllComms();

                        if (HandleError(dataItem.ErrorContainer) != ErrorHandlingReturnStatus.Pass)
                        {
                            RestartLiveDataSession();
                        }
                        else
                        {
                            ResetUICriticalError();
                        }
                    }
                }
                counter++;
            }

            // Raised once, after all items are handled, including any restart started above.
            if (DataUpdated != null)
                DataUpdated(this, forceData);
        }

        private void ResetUICriticalError()
        {
            // Walks _savedForceDataItems, so a session must have been started before an error can
            // be reset.
            foreach (ForceDataItem item in _savedForceDataItems)
            {
                item.ErrorContainer = null;
            }
            RaiseModelReset();
        }


        /// <summary>
        /// We restart the data, when data stream error occurs
        /// </summary>
        public Error RestartLiveDataSession()
        {
            // Errors are cleared first so the replayed items do not carry the failure that caused
            // the restart.
            foreach (ForceDataItem item in _savedForceDataItems)
            {
                item.ErrorContainer = null;
            }

            return StartForceDataSession(_savedForceDataItems, _savedupdateValues);
        }

        /// <summary>
        /// Update item value
        /// </summary>
        /// <param name="dataItems"></param>
        /// <param name="updateValues"></param>
        /// <returns></returns>
        public Error UpdateForceOutputValues(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues)
        {
            // Stored even when no ECU system exists yet, so a later restart or resume sends these
            // values instead of the ones first given.
            _savedupdateValues = updateValues;
            Error error = null;
            // Without an ECU system nothing is sent and null is returned.
            if (_ecuSystem != null)
            {
                error = _ecuSystem.Services.UpdateForceDataItems(dataItems, updateValues);
            }
            return error;
        }

        public Error PauseForceDataSession()
        {
            Error error = _ecuSystem.Services.PauseForceDataItems();
            // With the flag cleared, a later StopForceDataSession or ResetSystemResources does
            // nothing until the session is resumed.
            forceRunning = false;
            return error;

        }
        public Error ResumeForceDataSession()
        {
            // Resume is a full restart with the saved items and latest saved values, not a
            // separate call to the services.
            foreach (ForceDataItem item in _savedForceDataItems)
            {
                item.ErrorContainer = null;
            }
            return StartForceDataSession(_savedForceDataItems, _savedupdateValues);
        }

        public Error StopForceDataSession()
        {
            Error error = null;
            // Only a running session is stopped; otherwise null is returned without touching the
            // ECU system.
            if (forceRunning)
            {
                // Unsubscribed before the stop call, so updates raised from then on are no longer
                // forwarded.
                _ecuSystem.Services.ForceUpdateEvent -= Services_ForceUpdateEvent;
                // Stop session
                error = _ecuSystem.Services.StopForceDataItems();
                forceRunning = false;
            }
            
            return error;
        }
        
        #endregion

        #region Private Functions

        /// <summary>
        /// Rebuilds _allDataItems for _ecuId: it gathers force entries from every ECU that GetEcus
        /// returns, translates their texts, builds one item per entry, lets the ECU services add
        /// EOBD or service-supported items when the ECU config enables them, and then publishes the
        /// list.
        /// </summary>
        private Error CreateForceDataList()
        {
            // Cleared in place, so anyone holding the list from ReturnListofECUForceData sees the
            // rebuild.
            if (_allDataItems != null)
                _allDataItems.Clear();
            else
                _allDataItems = new List<ForceDataItem>();

            Error curError = null;

            IDBData dbInstance = DBData.Instance;

            Dictionary<string, Guid> ecuList = dbInstance.GetEcus(_ecuId);

            List<ForceData> forceDataList = new List<ForceData>();
            // Keyed by the hash of each database Id; this map is handed to
            // ObtainServiceSupportedForceDataItems.
            Dictionary<int, ForceDataItem> databaseDataItems = new Dictionary<int, ForceDataItem>();
            foreach (Guid id in ecuList.Values)
            {
                forceDataList.AddRange(dbInstance.GetEcuForceItems(id));
            }

            foreach (ForceData forceData in forceDataList)
            {
                // A failure on one entry skips the rest of that entry's steps, and the loop goes
                // on with the next.
                try
                {
                    // Each text is looked up through LanguageManager by its mnemonic, with the
                    // stored text passed along, before the item copies it.
                    forceData.ItemText.Text = LanguageManager.Instance.GetString(forceData.ItemText.Mnemonic, forceData.ItemText.Text, false);

                    forceData.UnitText.Text = LanguageManager.Instance.GetString(forceData.UnitText.Mnemonic, forceData.UnitText.Text, false);

                    ForceDataItem dataItem;
                    // A non-empty ActivationClassID selects a ComplexForceDataItem built from the
                    // whole request; otherwise a plain item carries size, position, mask, timeout
                    // and default value.
                    if (forceData.ActivationClassID != Guid.Empty)
                    {
                        dataItem = createComplexForceDataItem(forceData);
                    }
                    else
                    {
                        dataItem = createSimpleForceDataItem(forceData);
                    }
                    dataItem.ActArrayPosition = forceData.ActArrayPosition;
                    dataItem.ActBitPosition = forceData.ActBitPosition;
                    dataItem.ActivationMapping = new List<DataTypes.ForceData.ForceDataMapping>();
                    // Each display mapping becomes a ForceDataMapping with its translated text and
                    // its TX and RX overrides.
                    foreach (ActivationDisplayMapData mappingData in forceData.DisplayMappingList)
                    {
                        mappingData.DisplayText.Text = LanguageManager.Instance.GetString(mappingData.DisplayText.Mnemonic, mappingData.DisplayText.Text, false);
                        DataTypes.ForceData.ForceDataMapping mapping = new Brinetra.ThreeG.DataTypes.ForceData.ForceDataMapping(mappingData.id, mappingData.Request.Msg,
                            mappingData.Payload, mappingData.DisplayOrder, mappingData.DisplayText.Text);
                        mapping.OverrideTX = mappingData.OverrideTX;
                        mapping.OverrideRX = mappingData.OverrideRX;
                        dataItem.ActivationMapping.Add(mapping);
                    }
                    Guid id1 = dataItem.UID;

                    // Items are unique by UID: a later entry whose UID is already listed is
                    // dropped, so the first one read is kept.
                    bool itemAlreadyExists = false;
                    foreach (ForceDataItem d in _allDataItems)
                    {
                        if (d.UID == id1)
                        {
                            itemAlreadyExists = true;
                            break;
                        }
                    }
                    if (!itemAlreadyExists)
                    {
                        _allDataItems.Add(dataItem);
                        databaseDataItems.Add(forceData.Id.GetHashCode(), dataItem);
                    }
                }
                catch (Exception e)
                {
                }
            }

            // Each extension step runs only when its ECU config value converts to true.
            if (System.Convert.ToBoolean(dbInstance.GetECUConfigValue(_ecuId, "CurrentDefault", "EOBDSupport")))
            {
                curError = ObtainEOBDSupportedForceDataItems();
            }

            if (System.Convert.ToBoolean(dbInstance.GetECUConfigValue(_ecuId, "CurrentDefault", "ServiceSupportActuators")))
            {
                // When both options are on, this result replaces the EOBD one, so only the later
                // error is returned.
                curError = ObtainServiceSupportedForceDataItems(databaseDataItems);
            }

            // The list is published if nothing failed or if any items exist; SendNewForceDataList
            // itself skips an empty list.
            if (curError == null || _allDataItems.Count > 0)
            {
                    SendNewForceDataList();
            }

            return curError;
        }

        /// <summary>
        /// Is Must be run at startup to generate the list
        /// </summary>
        /// <returns></returns>
        private Error ObtainEOBDSupportedForceDataItems()
        {
            Error error = null;
            // Unlike the map in CreateForceDataList, this one is built from the current list and
            // keyed by each item's UID hash.
            Dictionary<int, ForceDataItem> databaseDataItems = new Dictionary<int,ForceDataItem>();
            foreach (ForceDataItem item in _allDataItems)
            {
                databaseDataItems.Add(item.UID.GetHashCode(), item);
            }

            // Any exception is turned into a Critical error and returned instead of propagating.
            try
            {
                error = ObtainECUSystem();
                if (error == null)
                {
                    if (_ecuSystem != null)
                    {
                        // Passing the list by ref lets the services extend or replace
                        // _allDataItems directly.
                        error = _ecuSystem.Services.ObtainSupportedForceItems(0x2F, ref _allDataItems, databaseDataItems);
                    }
                    else
                        error = new Error(new Exception("ECUSystem is NULL"), ErrorLevel.Critical, ErrorNumber.NumberErrorType002Failure, "ECUSystem is NULL", string.Empty);
                }
            }
            catch
            {
                error = new Error(new Exception("Unable to Obtain EOBD supported PID List"),
                    ErrorLevel.Critical, ErrorNumber.NumberErrorType002Failure,
                    "Unable to Obtain EOBD supported PID List", string.Empty);
            }
            return error;
        }

        /// <summary>
        /// Lets the ECU services add service-supported items to _allDataItems by ref, using the map
        /// of database items keyed by Id hash; any exception becomes a Critical error.
        /// </summary>
        private Error ObtainServiceSupportedForceDataItems(Dictionary<int, ForceDataItem> databaseDataItems)
        {
            Error error = null;

            try
            {
                error = ObtainECUSystem();
                if (error == null)
                {
                    error = _ecuSystem.Services.ObtainServiceSupportedForceDataItems(ref _allDataItems, databaseDataItems);
                }
            }
            catch
            {
                error = new Error(new Exception("Unable to Obtain Supported Force Data List"), 
                    ErrorLevel.Critical, ErrorNumber.NumberErrorType002Failure, 
                    "Unable to Obtain Supported Force Data List", string.Empty);
            }
            return error;
        }

        /// <summary>
        /// Passes the live list, not a copy, to _newForceDataEvent subscribers, and raises nothing
        /// for a null or empty list.
        /// </summary>
        private void SendNewForceDataList()
        {
            if (_allDataItems == null || _allDataItems.Count == 0)
                return;

            ForceDataEventArgs forceDataList = new ForceDataEventArgs();
            forceDataList.DataItems = _allDataItems;
            if (_newForceDataEvent != null)
                _newForceDataEvent(this, forceDataList);
        }

        /// <summary>
        /// Plain items carry their own request message and data layout, and keep the ECU mnemonic.
        /// </summary>
        private ForceDataItem createSimpleForceDataItem(ForceData forcedata)
        {
            return new ForceDataItem(forcedata.Id,
                            forcedata.Request.Msg,
                            forcedata.Mnemonic,
                            forcedata.ItemText.Text,
                            forcedata.UnitText.Text,
                            forcedata.DataSize,
                            forcedata.DataPos,
                            forcedata.DataMask,
                            forcedata.Timeout,
                            forcedata.IsForceOnce,
                            forcedata.IsExclusive,
                            forcedata.DefaultForceValue)
            {
                EcuMnemonic = forcedata.EcuMnemonic
            };
        }

        /// <summary>
        /// Complex items take the whole request and the activation class id in place of a data
        /// layout.
        /// </summary>
        private ForceDataItem createComplexForceDataItem(ForceData forcedata)
        {
            return new ComplexForceDataItem(forcedata.Id,
                            forcedata.Request,
                            forcedata.Mnemonic,
                            forcedata.ItemText.Text,
                            forcedata.UnitText.Text,
                            forcedata.ActivationClassID);
        }
        /// <summary>
        /// Stop all ongoing communications
        /// </summary>
        /// <returns></returns>
        protected override Brinetra.ThreeG.DataTypes.Errors.Error ResetSystemResources()
        {
            // Stops a running session; with none running it returns null.
            Error curError=null;
            if (forceRunning)
            {
                curError=StopForceDataSession();
            }
            return curError;
        }
        #endregion

    }
}
