using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.CommsFramework.Services.Actuator;
using Brinetra.ThreeG.Runtime.CommsFramework.Services.Interfaces;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.Actuator
{
    /// <summary>
    /// Holds the actuator selection for one ECU: items move between AvailableDataItems and
    /// RequestedDataItems, groups track how much of each group is selected, and ModelState gates
    /// which actions the screen may offer.
    /// </summary>
    public class ActuatorModel : AppLayerModelBase , IActuatorModel
    {
        #region Fields

        protected ActuatorManager _actuatorManager;

        #endregion

        #region Events

        //!< Event to send a new available data item list to the system.
        public event EventHandler _newActuatorListEvent;
        //!< Event to send an UI update.
        public event EventHandler _updateUIState;
        //!< Event to send a actuator state change
        public event EventHandler<ActuatorFeedbackEventArgs> _actuatorStateChange;
        //!< Event to send a strategy completed event (indicates end of Actuator Testing)
        public event EventHandler StrategyCompletedEvent;

        #endregion

        #region Properties

        //!< Publc Dictionary <id, Actuator> of all Actuator items
        public Dictionary<int, ActuatorItem> AllDataItems { get; set; }

        //!< Public List of available Actuator items
        public List<ActuatorItem> AvailableDataItems { get; set; }

        //!< Public List of requested Actuator items
        public List<ActuatorItem> RequestedDataItems { get; set; }

        /// <summary>
        /// List of Actuator items stored at the time of a recording
        /// </summary>
        public List<ActuatorItem> ReplayDataItems { get; set; }

        //!< Public List of all Actuator item groups
        public List<ActuatorItemGroup> Groups { get; set; }

        public int MaxMeters { get; set; }

        public bool ExclusiveMeter { get; set; }

        public List<int> CurrentSupportedItems { get; set; }

        //!< Public indicating whether new items can be added.
        public bool CanAddItems
        {
            get
            {                
                // Adding requires both spare capacity below MaxMeters and at least one item left
                // to choose from.
                return (((ModelState == ActuatorModelStateType.Idle) ||
                 (ModelState == ActuatorModelStateType.ActIdle) ||
                 (ModelState == ActuatorModelStateType.ActRunning) ||
                 (ModelState == ActuatorModelStateType.ActStopped)) &&
                (AvailableDataItems.Count > 0) && (RequestedDataItems.Count < MaxMeters));
            }
        }

        //!< Public indicating whether items can be removed.
        public bool CanRemoveItems
        {
            get
            {
                return (
                 (ModelState == ActuatorModelStateType.ActIdle) ||
                 (ModelState == ActuatorModelStateType.ActRunning) ||
                 (ModelState == ActuatorModelStateType.ActStopped) ||
                 (ModelState == ActuatorModelStateType.InError)) &&
                 (RequestedDataItems.Count > 0);
            }
        }

        //!< Public indicating whether items can be started.
        public bool CanStartActuators
        {
            get
            {
                return (ModelState == ActuatorModelStateType.ActIdle);
            }
        }

        //!< Public indicating whether items can be updated.
        public bool CanUpdateActuators
        {
            get
            {
                return ModelState == ActuatorModelStateType.ActRunning;
            }
        }

        //!< Public indicating whether items can be paused.
        public bool CanPauseActuators
        {
            get
            {
                return ModelState == ActuatorModelStateType.ActRunning;
            }
        }

        //!< Public indicating whether items can be stopped.
        public bool CanStopActuators
        {
            get
            {
                // Stop is offered in ActIdle too, even though StopActuatorItems only acts when the
                // state is ActRunning.
                switch (ModelState)
                {
                    case ActuatorModelStateType.ActIdle:
                    case ActuatorModelStateType.ActRunning:
                        return true;
                    default:
                        break;
                }

                return false;
            }
        }

        //!< Public indicating whether actuators can be reset.
        public bool CanResetActuators
        {
            get
            {
                switch (ModelState)
                {
                    case ActuatorModelStateType.InError:
                    case ActuatorModelStateType.ActIdle:
                    case ActuatorModelStateType.ActStopped:
                        return true;
                    default:
                        break;
                }

                return false;
            }
        }

        //!< Public indicating whether items can be saved.
        public bool CanSaveActuators
        {
            get
            {
                return false;
            }
        }

        //!< Public indicating whether items can be opened from a file.
        public bool CanOpenFile
        {
            get
            {
                return ((ModelState == ActuatorModelStateType.Idle) || (ModelState == ActuatorModelStateType.ActIdle));
            }
        }

        //!< Public indicating whether files can be closed.
        public bool CanCloseFile
        {
            get
            {
                return ModelState == ActuatorModelStateType.ReplayIdle;
            }
        }

        //!< Public indicating whether files can be deleted.
        public bool CanDeleteFile
        {
            get
            {
                return CanOpenFile;
            }
        }

        //!< Public indicating whether recordings can be replayed.
        public bool CanStartReplay
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns whether the replay can be fastforwarded
        /// </summary>
        public bool CanFastForward
        {
            get
            {
                return (ModelState == ActuatorModelStateType.ReplayRunning);
            }
        }

        /// <summary>
        /// Returns whether the replay can be paused.
        /// </summary>
        public bool CanPauseReplay
        {
            get
            {
                return (ModelState == ActuatorModelStateType.ReplayRunning);
            }
        }

        public bool CanStopReplay
        {
            get
            {
                return false;
            }
        }

        //!< Public indicating whether ecu info can be recorded.
        public bool CanRecordActuators
        {
            get
            {
                return ModelState == ActuatorModelStateType.ActIdle;
            }
        }

        /// <summary>
        /// The state of the Actuator model.
        /// </summary>
        public ActuatorModelStateType ModelState { get; set; }

        #endregion

        #region Constructor

        public ActuatorModel()
        {
            AllDataItems = new Dictionary<int, ActuatorItem>();
            AvailableDataItems = new List<ActuatorItem>();
            RequestedDataItems = new List<ActuatorItem>();
            ReplayDataItems = new List<ActuatorItem>();
        }

        #endregion

        #region Event Handlers

        private void Services_ActuatorErrorEvent(object obj, ActuatorFeedbackEventArgs e)
        {
            if (_actuatorStateChange != null)
            {                
                _actuatorStateChange(this, e);
            }
        }

        #endregion

        #region Functions

        protected override Error ECUIdUpdated()
        {
            return tabEnableTest();
        }

        protected override Error VariantIdUpdated()
        {
            return tabEnableTest();
        }

        /// <summary>
        /// Checks to see whether the Actuator Tab should be enabled or not
        /// </summary>
        /// <returns>Error</returns>
        Error tabEnableTest()
        {
            // Reset(true) empties every list and sets Groups to null before reloading, so nothing
            // from the previous ECU or variant remains.
            Reset(true);

            Error error = null;
            bool testSuccessful = false;
            AllDataItems.Clear();
            AvailableDataItems.Clear();

            // With no ECU selected nothing is loaded, testSuccessful stays false, and the tab is
            // disabled with no error.
            if(_ecuId != Guid.Empty)
            {
                try
                {
                    error = CreateActuatorLists();
                    // The tab is considered usable only if at least one actuator survived loading
                    // and the service filtering.
                    testSuccessful = AvailableDataItems.Count > 0;
                }
                catch (Exception exc)
                {
                    error = new Error(exc, ErrorLevel.Error, ErrorNumberType.ConfigurationError, "TabEnable test failed", string.Empty);
                }
            }
            
            // For the manufacturers listed, each item's control type must have its control service
            // among the ECU's supported services. Service 258 is needed for MeasurementByte items
            // and 263 for ControlAnaloguePin items. If neither is supported the tab is disabled.
            if (testSuccessful)
            {
                //Specific tests for Actuators
                if((_manufacturer == Manufacturer.GM) || (_manufacturer == Manufacturer.Ford) ||
                    (_manufacturer == Manufacturer.Chrysler) || (_manufacturer == Manufacturer.HAC) ||
                    (_manufacturer == Manufacturer.Nissan))
                {
                    //If neither control service is supported, the tab is disabled
                    if (!CurrentSupportedItems.Contains(258) &&
                        !CurrentSupportedItems.Contains(263))
                    {
                        DisableAttachedFormTab(this);
                    }
                    else
                    {
                        //Remove the items whose control service is not supported
                        if (!CurrentSupportedItems.Contains(258))
                        {
                            AvailableDataItems.RemoveAll(item => item.ControlType == ActuatorControlType.MeasurementByte);
                        }

                        if (!CurrentSupportedItems.Contains(263))
                        {
                            AvailableDataItems.RemoveAll(item => item.ControlType == ActuatorControlType.ControlAnaloguePin);
                        }
                        //If there are still AvailableDataItems left, then enable the Actuator TAb
                        if (AvailableDataItems.Count > 0)
                        {
                            EnableAttachedFormTab(this);
                            SendNewDataList();
                            SendUIStateUpdated();
                        }
                        else
                        {
                            DisableAttachedFormTab(this);
                        }
                    }
                    
                }
                else //If no specific tests required
                {
                    // For other manufacturers no per-service filtering is done and no new-list
                    // event is sent here. CreateActuatorLists has already sent it.
                    EnableAttachedFormTab(this);
                    SendUIStateUpdated();
                }
            }
            else
            {
                DisableAttachedFormTab(this);
            }

            return error;
        }

        /// <summary>
        /// Adds requested items to the list.
        /// </summary>
        /// <param name="dataItems">A list of Actuator items to requested.</param>
        /// <returns>Error</returns>
        public Error AddRequestItems(List<ActuatorItem> dataItems)
        {
            Error error = null;

            if (dataItems != null && dataItems.Count > 0)
            {
                SwitchItems(dataItems, AvailableDataItems, RequestedDataItems);
                UpdateGroupSelectionStatus();
            }
            else
            {
                error = new Error(null, ErrorLevel.Warning, ErrorNumberType.ProgramError, "Exception in AddRequestItems().", "");
            }

            return error;
        }

        /// <summary>
        /// Removes requested items from the list.
        /// </summary>
        /// <param name="dataItems">A list of Actuator items to remove.</param>
        /// <returns>Error</returns>
        public Error RemoveRequestItems(List<ActuatorItem> dataItems)
        {
            Error error = null;

            if (dataItems != null && dataItems.Count > 0)
            {
                SwitchItems(dataItems, RequestedDataItems, AvailableDataItems);
                UpdateGroupSelectionStatus();
            }
            else
            {
                error = new Error(null, ErrorLevel.Warning, ErrorNumberType.ProgramError, "Exception in RemoveRequestItems().", "");
            }

            return error;
        }

        /// <summary>
        /// Switches Actuator items from one list to another.
        /// </summary>
        /// <param name="items">List of Actuator items</param>
        /// <param name="from">The List to move from.</param>
        /// <param name="to">The List to move to.</param>
        private void SwitchItems(List<ActuatorItem> items, List<ActuatorItem> from, List<ActuatorItem> to)
        {
            bool actIsRunningOrPending = false;

            // Changing the selection while actuators run first stops them, since the running test
            // was started with the old RequestedDataItems.
            if (ModelState == ActuatorModelStateType.ActRunning)
            {
                StopActuatorItems();
                actIsRunningOrPending = true;
            }
            
            // RemoveAllRequestItems passes RequestedDataItems as both items and from; iterating it
            // while removing from it would throw, so that case moves everything in one AddRange
            // and then clears the source.
            if (items == from)
            {
                to.AddRange(from);
                from.Clear();
            }
            else
            {
                foreach (ActuatorItem item in items)
                {                    
                    from.Remove(item);
                    to.Add(item);
                }
            }

            // If a running test was stopped only to change the selection and items are still
            // requested, the state is left as set by StopActuatorItems. Otherwise it becomes Idle
            // when nothing is requested, or ActIdle when something is.
            if (!actIsRunningOrPending || RequestedDataItems.Count <= 0)
            {
                ChangeModelState((RequestedDataItems.Count == 0)
                                     ? ActuatorModelStateType.Idle
                                     : ActuatorModelStateType.ActIdle);
            }
        }

        public Error SelectGroup(ActuatorItemGroup group)
        { 
            Error error = null;

            List<ActuatorItem> itemsToSwitch = new List<ActuatorItem>();

            //Find all available items in the group 
            foreach (Guid id in group.ActuatorItems)
            {
                ActuatorItem ai;

                // Only the last lookup's error is kept. Both lookups always return null today.
                error = GetAvailableItem(id, out ai);
                if (ai != null)
                {
                    itemsToSwitch.Add(ai);
                }
            }

            //If there are items to switch, then move them out of avaiable
            if (itemsToSwitch.Count > 0)
            {
                SwitchItems(itemsToSwitch, AvailableDataItems, RequestedDataItems);
            }

            UpdateGroupSelectionStatus();

            return error;
        }

        public Error UnselectGroup(ActuatorItemGroup group)
        {
            Error error = null;

            List<ActuatorItem> itemsToSwitch = new List<ActuatorItem>();

            //Find all selected items in the group 
            foreach (Guid id in group.ActuatorItems)
            {
                ActuatorItem adi;

                error = GetSelectedItem(id, out adi);
                if (adi != null)
                {
                    itemsToSwitch.Add(adi);
                }
            }

            //If there are items to switch, then move them back to available
            if (itemsToSwitch.Count > 0)
            {
                SwitchItems(itemsToSwitch, RequestedDataItems, AvailableDataItems);
            }

            UpdateGroupSelectionStatus();

            return error;
        }

        private Error UpdateGroupSelectionStatus()
        {
            Error error = null;

            if (Groups != null)
            {
                foreach (ActuatorItemGroup group in Groups)
                {
                    int allSelectedCount = 0;
                    int allUnselectedCount = 0;

                    ActuatorItem item;
                    foreach (Guid id in group.ActuatorItems)
                    {
                        error = GetSelectedItem(id, out item);
                        if ((error == null) && (item != null))
                        {
                            allSelectedCount++;
                        }
                        else
                        {
                            error = GetAvailableItem(id, out item);
                            // An item is counted as unselected only when it is not in the
                            // available list either. An item still available adds to neither
                            // count.
                            if ((error == null) && (item == null))
                            {
                                allUnselectedCount++;
                            }
                        }
                    }

                    // Items in neither list count as satisfied, so a group whose selectable items
                    // are all requested is AllSelected, and one with none requested is Unselected.
                    if ((allSelectedCount + allUnselectedCount) == group.ActuatorItems.Count)
                    {
                        group.State = GroupState.AllSelected;
                    }
                    else if (allSelectedCount == 0)
                    {
                        group.State = GroupState.Unselected;
                    }
                    else
                    {
                        group.State = GroupState.PartiallySelected;
                    }
                }
            }

            return error;
        }

        private Error GetSelectedItem(Guid itemId, out ActuatorItem selectedItem)
        {
            Error error = null;
            selectedItem = null;

            // The loop does not stop at the first match, so with duplicate UIDs the last matching
            // item is returned.
            foreach (ActuatorItem adi in RequestedDataItems)
            {
                if (adi.UID == itemId)
                {
                    selectedItem = adi;
                }
            }

            return error;
        }

        private Error GetAvailableItem(Guid itemId, out ActuatorItem availableItem)
        {
            Error error = null;
            availableItem = null;

            foreach (ActuatorItem adi in AvailableDataItems)
            {
                if (adi.UID == itemId)
                {
                    availableItem = adi;
                }
            }

            return error;
        }

        public Error CreateActuatorLists()
        {
            if (_ecuId.Equals(Guid.Empty))
            {
                return null;
            }

            IDBData databaseAccess = DBData.Instance;

            // Get basic variables from database
            Error error = ObtainActuatorList();

            if (error == null)
            {
                // Get service supported items (for removing non-supported items).
                List<int> currentItems = new List<int>();
                error = ObtainServiceSupportedItems(ref currentItems);
                this.CurrentSupportedItems = currentItems;

                string SSLItemsValue = databaseAccess.GetECUConfigValue(_ecuId, "CurrentDefault", "ServiceSupportLiveItems");
                string SSActuatorsValue = databaseAccess.GetECUConfigValue(_ecuId, "CurrentDefault", "ServiceSupportActuators");

                // The config values are parsed with Convert.ToBoolean. A null value gives false,
                // while any text other than "True" or "False" throws, and the exception is caught
                // by tabEnableTest.
                if (Convert.ToBoolean(SSLItemsValue) || Convert.ToBoolean(SSActuatorsValue))
                {
                    bool anotherAttempt;
                    // Filtering against the ECU is retried for as long as TryHandleError accepts
                    // the error. When it declines, every available item is dropped, so the tab
                    // ends up disabled.
                    do
                    {
                        anotherAttempt = false;
                        error = ObtainServiceSupportedActuatorItems();
                        if (error != null)
                        {
                            if (TryHandleError(error))
                            {
                                anotherAttempt = true;
                            }
                            else
                            {
                                AvailableDataItems.Clear();
                            }
                        }
                    }
                    while (anotherAttempt);
                }
            }

            // The list is still published after an error if some items remain, so the screen shows
            // what could be loaded.
            if (error == null || AvailableDataItems.Count > 0)
            {
                SendNewDataList();
            }

            return error;
        }

        private Error ObtainActuatorList()
        {
            Error error = null;
            IDBData databaseAccess = DBData.Instance;

            foreach (Guid ecuId in databaseAccess.GetEcus(ECUID).Values)
            {
                string Actuators = databaseAccess.GetECUConfigValue(ecuId, "CurrentDefault", "ActDatabase");
                // ECUs whose actuator source is configured as "XML" add no items here.
                bool isXml = Actuators == "XML";

                try
                {
                    if (!isXml)
                    {
                        foreach (ActuatorItem item in databaseAccess.GetActuatorsByEcuGuid(ecuId))
                        {
                            // Items are keyed by the hash of their UID. Two different UIDs with
                            // the same hash would be treated as one item, and the second would be
                            // skipped.
                            int hashCode = item.UID.GetHashCode();
                            if (!AllDataItems.ContainsKey(hashCode))
                            {
                                AvailableDataItems.Add(item);
                                AllDataItems.Add(hashCode, item);
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    error = new Error(exception,
                                      ErrorLevel.Warning,
                                      ErrorNumberType.ProgramError,
                                      "Unable to Obtain Actuator List",
                                      string.Empty);
                }
            }

            // Groups are loaded only when every ECU's list loaded without error. Otherwise Groups
            // stays null, left so by Reset, and group status updates are skipped.
            return error ?? ObtainActuatorItemGroups();
        }

        /// <summary>
        /// Obtains the list of supported services from the ECU.
        /// </summary>
        /// <param name="currentItems">ref parameter, a list of supported services.</param>
        /// <returns>A Error indicating success or failure.</returns>
        private Error ObtainServiceSupportedItems(ref List<int> currentItems)
        {
            Error error = null;

            error = ObtainECUSystem(this._ecuId);

            if (error == null)
            {
                error = this._ecuSystem.Services.ObtainServiceSupportedItems(ref currentItems);
            }

            return error;
        }

        /// <summary>
        /// Obtains the list of available actuator items supported by the ECU.
        /// </summary>
        /// <returns>A Error indicating success or failure.</returns>
        private Error ObtainServiceSupportedActuatorItems()
        {
            Error error = ObtainECUSystem();

            if (error == null)
            {
                // The same list instance is passed by ref. The service may filter it in place or
                // hand back a new list, which is stored only on success.
                List<ActuatorItem> currentItems = this.AvailableDataItems;

                error = _ecuSystem.Services.ObtainServiceSupportedItems(ref currentItems);

                if (error == null)
                {
                    this.AvailableDataItems = currentItems;
                }
            }

            return error;
        }

        /// <summary>
        /// Obtains a list of Actuator Item Groups from the database.
        /// </summary>
        /// <returns>A Error indicating success or failure.</returns>
        private Error ObtainActuatorItemGroups()
        {
            Error error = null;

            try
            {
                Groups = new List<ActuatorItemGroup>();

                IDBData databaseAccess = DBData.Instance;

                foreach (Guid ecuId in databaseAccess.GetEcus(_ecuId).Values)
                {
                    string rtd = databaseAccess.GetECUConfigValue(ecuId, "CurrentDefault", "RTDDatabase");
                    bool isXml = rtd == "XML";

                    if (!isXml)
                    {
                        Groups.AddRange(databaseAccess.GetActuatorItemGroups(ecuId));
                    }
                }

                ApplyGroupPhrases(Groups);
            }
            catch (Exception exception)
            {
                error = new Error(exception, ErrorLevel.Warning, ErrorNumberType.ProgramError, "Exception in GetActuatorItemGroups()", "");
            }

            return error;
        }

        /// <summary>
        /// Applies localised phrases to the Actuator group names
        /// </summary>
        /// <param name="groups">A list of action test groups to localise where required.</param>
        private void ApplyGroupPhrases(List<ActuatorItemGroup> groups)
        {
            foreach (ActuatorItemGroup actuatorItemGroup in groups)
            {
                actuatorItemGroup.Description = LanguageManager.Instance.GetString(actuatorItemGroup.Mnemonic,
                                                                                    actuatorItemGroup.Description, false);
            }
        }

        protected override void EcuSystem_CommsErrorEvent(object sender, ErrorEventArgs e)
        {
            // Reading is paused before the error is handled, so no further requests go out while
            // the ECU link is faulty.
            _ecuSystem.Services.PauseReadDataItems();

            HandleError(e.ErrorEventData.ErrorContainer);
        }

        /// <summary>
        /// Sends a new Actuator list event
        /// </summary>
        private void SendNewDataList()
        {
            // Send event.
            if (_newActuatorListEvent != null)
            {
                _newActuatorListEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sends out a UI Updated envet
        /// </summary>
        private void SendUIStateUpdated()
        {
            if (_updateUIState != null)
            {
                _updateUIState(this, new EventArgs());
            }
        }

        /// <summary>
        /// Changes the state of the model.
        /// </summary>
        /// <param name="newState">state to change to.</param>
        protected void ChangeModelState(ActuatorModelStateType newState)
        {
            // The UI event fires only on a real change, so repeated calls with the same state stay
            // silent.
            if (ModelState != newState)
            {
                ModelState = newState;

                SendUIStateUpdated();
            }
        }

        /// <summary>
        /// Resets the model and stops any running actuators.
        /// </summary>
        private Error Reset(bool clearItems)
        {
            Error error = null;


            if (clearItems)
            {
                AllDataItems.Clear();
                AvailableDataItems.Clear();
                RequestedDataItems.Clear();
            }
            else
            {
                // This path keeps the loaded items but clears per-item errors and moves every
                // requested item back to available.
                ResetRequestedDataItems();
                RemoveAllRequestItems();
            }

            Groups = null;

            // Running or idle actuators are stopped only when an ECU system exists. Without one
            // there is nothing to send the stop to.
            if (this._ecuSystem != null)
            {
                switch (ModelState)
                {
                    case ActuatorModelStateType.ActRunning:
                    case ActuatorModelStateType.ActIdle:
                        error = StopActuatorItems();
                        break;
                    default:
                        break;
                }                        
            }            

            ChangeModelState(ActuatorModelStateType.Idle);

            return error;

        }

        /// <summary>
        /// Removes all requested Actuator Items
        /// </summary>
        public void RemoveAllRequestItems()
        {
            SwitchItems(RequestedDataItems, RequestedDataItems, AvailableDataItems);
            UpdateGroupSelectionStatus();
        }

        /// <summary>
        /// Handles a critical UI error.
        /// </summary>
        private void ResetUICriticalError()
        {
            try
            {
                Reset(false);
            }
            catch
            {
                // RaiseModelReset is raised whether or not the reset threw. If it threw, it is
                // raised twice.
                RaiseModelReset();
            }

            RaiseModelReset();
        }

        protected override Error ResetSystemResources()
        {
            switch (ModelState)
            {
                case ActuatorModelStateType.ActIdle:
                case ActuatorModelStateType.ActRunning:
                    StopActuatorItems();
                    break;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Performs the initialisation required to begin the actuator testing.
        /// </summary>
        /// <returns>The Error</returns>
        public Error StartActuatorItems()
        {
            Error error = null;

            if (ModelState == ActuatorModelStateType.ActIdle)
            {
                if (this.RequestedDataItems.Count > 0)
                {
                    ChangeModelState(ActuatorModelStateType.ActPending);
                    
                    bool anotherAttempt;
                    do
                    {
                        anotherAttempt = false;
                        ResetRequestedDataItems();

                        try
                        {
                            error = ObtainECUSystem();
                            if (error == null)
                            {
                                // A new manager is built for every start. Its ActuatorErrorEvent
                                // is unhooked when stopping, but the strategy-completed handler is
                                // not.
                                _actuatorManager = new ActuatorManager((IActuatorService)_ecuSystem.Services);
                                _actuatorManager.ActuatorErrorEvent += Services_ActuatorErrorEvent;
                                _actuatorManager.ActuatorManagerStrategyCompletedEvent += _actuatorManager_ActuatorManagerStrategyCompletedEvent;
                                
                                // Initialisation runs on a pool thread, so this method returns
                                // before it finishes. Failures from that thread are reported
                                // through HandleError and set InError later, possibly after the
                                // ActRunning set below.
                                ThreadPool.QueueUserWorkItem(o =>
                                {
                                    Error error2;
                                    try
                                    {
                                        error2 = _actuatorManager.InitialiseStartActuators(RequestedDataItems);
                                    }
                                    catch (Exception exception)
                                    {
                                        error2 = new Error(exception, ErrorLevel.Warning, ErrorNumberType.ActuatorStartError, "Exception in StartActuatorItems()", string.Empty);
                                    }

                                    if (error2 != null)
                                    {
                                        HandleError(error2);
                                        ChangeModelState(ActuatorModelStateType.InError);
                                    }
                                });
                            }
                            else if (TryHandleError(error))
                            {
                                anotherAttempt = true;
                            }
                        }
                        catch (Exception exception)
                        {
                            error = new Error(exception, ErrorLevel.Warning, ErrorNumberType.ActuatorStartError, "Exception in StartActuatorItems()", string.Empty);
                            
                            anotherAttempt = TryHandleError(error);                            
                        }
                    }
                    while (anotherAttempt);                    
                }
            }            

            // This is reached even when the state was not ActIdle or nothing was requested. With
            // error still null it then moves the model to ActRunning without starting anything.
            ChangeModelState((error != null) ? ActuatorModelStateType.InError : ActuatorModelStateType.ActRunning);

            return error;
        }
                
        /// <summary>
        /// test completed event reemitter
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">args</param>
        void _actuatorManager_ActuatorManagerStrategyCompletedEvent(object sender, EventArgs e)
        {
            if (StrategyCompletedEvent != null)
            {
                StrategyCompletedEvent(this, e);
            }
        }

        /// <summary>
        /// Updates the data of items in controlActivation mode
        /// </summary>
        /// <param name="updateItems">items to be updated with their force data</param>
        /// <returns>Returns the status of the operation</returns>
        [Obsolete("Please use the List <> overload.")]
        public Error UpdateActuatorItems(Dictionary<ActuatorItem, ActuatorForceData> updateItems)
        {
            List<ActuatorForceData> updateValues = new List<ActuatorForceData>();
            foreach (KeyValuePair<ActuatorItem, ActuatorForceData> updateItem in updateItems)
            {
                // Each key is copied into its value's TargetItem so the list overload can tell
                // which actuator each force value is for.
                updateItem.Value.TargetItem = updateItem.Key;
                updateValues.Add(updateItem.Value);
            }
            return UpdateActuatorItems(updateValues);
        }

        /// <summary>
        /// Updates the data of items in controlActivation mode
        /// </summary>
        /// <param name="updateItems">update Items in list that changed</param>
        /// <returns>Returns the status of the operation</returns>
        public Error UpdateActuatorItems(List<ActuatorForceData> updateItems)
        {
            // The update is queued and null is returned at once, so the caller never sees the
            // result. Failures arrive through HandleError and the InError state.
            ThreadPool.QueueUserWorkItem(o =>
            {
                Error sessionError = null;

                try
                {
                    _actuatorManager.UpdateActuatorValues(updateItems);
                }
                catch (Exception exception)
                {
                    // The error is tagged as a stop error and names StopActuatorItems, even though
                    // it is raised from an update.
                    sessionError = new Error(exception, ErrorLevel.Warning, ErrorNumberType.ActuatorStopError, "Exception in StopActuatorItems()", "");
                }

                if (sessionError != null)
                {
                    HandleError(sessionError);
                    ChangeModelState(ActuatorModelStateType.InError);
                }
            }); 

            return null;
        }

        /// <summary>
        /// Resets Actuator on exit of tab
        /// </summary>
        /// <returns>Returns the status of the operation</returns>
        public Error ResetActuatorModel()
        {
            ChangeModelState(ActuatorModelStateType.ActIdle);

            return null;
        }

        /// <summary>
        /// Resets the diagnostic errors of all the requested data items
        /// </summary>
        private Error ResetRequestedDataItems()
        {
            Error error = null;

            try
            {
                foreach (ActuatorItem ADI in this.RequestedDataItems)
                {
                    // Per-item errors from a previous run are cleared before each start attempt,
                    // so stale failures are not shown against the new test.
                    ADI.ErrorContainer = null;
                }
            }
            catch (Exception exception)
            {
                error = new Error(exception, ErrorLevel.Warning, ErrorNumberType.ActuatorResetError, "Exeption in ResetRequestedDataItems()", "");
            }

            return error;
        }

        /// <summary>
        /// Stops the read of the data items
        /// </summary>
        /// <returns>Returns the status of the operation</returns>
        public virtual Error StopActuatorItems()
        {
            // Stop only acts when the state is ActRunning. Calls from ActIdle, which Reset and
            // ResetSystemResources make, return null and change nothing.
            if (ModelState == ActuatorModelStateType.ActRunning)
            {
                ChangeModelState(ActuatorModelStateType.ActStopping);

                // The stop runs on a pool thread. The state is ActStopping until
                // HandleStopActuators returns, then ActStopped on success, or InError after
                // HandleError on failure.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    Error error;
                    try
                    {
                        error = _actuatorManager.HandleStopActuators();
                    }
                    catch (Exception exception)
                    {
                        error = new Error(exception, ErrorLevel.Warning, ErrorNumberType.ActuatorStopError, "Exeption in StopActuatorItems()", "");
                    }

                    if (error == null)
                    {
                        ChangeModelState(ActuatorModelStateType.ActStopped);
                    }
                    else
                    {
                        HandleError(error);
                        ChangeModelState(ActuatorModelStateType.InError);
                    }

                    if (_actuatorManager != null)
                    {
                        _actuatorManager.ActuatorErrorEvent -= Services_ActuatorErrorEvent;
                    }
                });
            }

            // Always returns null. A stop failure is only reported from the worker thread.
            return null;
        }

        public void ReturnToMainMenu()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
