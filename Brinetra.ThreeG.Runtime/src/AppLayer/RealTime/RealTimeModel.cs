/*
 * Manages live data for the selected ECU. It builds the list of items the ECU supports from the
 * database and the ECU services, moves items between an available list and a requested list, polls
 * the requested items through the ECU services, and records and replays sampled sessions. Most
 * public operations are gated by the state held in _state. Moving items into the requested list
 * gives RtdIdle, StartLiveDataSession gives RtdPending, and the first services update gives
 * RtdRunning. Opening saved data gives ReplayIdle, and a timer drives ReplayRunning. Live updates
 * arrive on the services' event and go to triggers, listeners and the SavedDataModel cache, while
 * replay ticks read samples back from the same SavedDataModel. Item lists, groups and file lists
 * are cached in fields and rebuilt after Reset or when set to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.Utilities.Logging;
using System.Threading;
using Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Runtime.AppLayer.Scalings;
using System.Xml.Linq;
using System.IO;
using Brinetra.ThreeG.Utilities.Configuration;
using Krypton.Navigator;
using Brinetra.ThreeG.Runtime.CommsFramework.Services.Interfaces;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Utilities.Hub;
using ErrorEventArgs = Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// A model for use in flows containing real time data.
    /// </summary>
    public partial class RealTimeModel : AppLayerModelBase, IRealTimeModel, IAppLayerModelBase, IDisposable, ILiveDataService
    {
        #region Protected and Private Data Declarations
        private Thread _commsProcessingThread;
        private Thread _commsObserverThread;

        /// <summary>
        /// Callback for replaying data items
        /// </summary>
        public TimerCallback _replayCallbackDelegate;

        /// <summary>
        /// Database containing data items for all libraries.
        /// </summary>
        private Dictionary<int, EOBDDataItem> _allEOBDDataItems = new Dictionary<int, EOBDDataItem>();

        /// <summary>
        /// Available data items which can be selected and polled.
        /// </summary>        
        private Dictionary<int, LiveDataItem> _allDataItems = new Dictionary<int, LiveDataItem>();

        /// <summary>
        /// Collection of all available data items for ECUs with multiple DataIds
        /// </summary>
        private Dictionary<int, List<LiveDataItem>> _allECUsDataItems = new Dictionary<int, List<LiveDataItem>>();

        /// <summary>
        /// Model holding the stored live data samples.
        /// </summary>
        protected SavedDataModel _savedDataModel = new SavedDataModel();

        /// <summary>
        /// List of available live item groups
        /// </summary>
        private List<LiveItemGroup> groups;

        /// <summary>
        /// List of available saved data files
        /// </summary>
        private List<SavedDataFile> files;

        /// <summary>
        /// Available data items which can be selected and polled.
        /// </summary>
        private List<LiveDataItem> _availableDataItems = new List<LiveDataItem>();

        /// <summary>
        /// Data items selected for polling.
        /// </summary>
        protected List<LiveDataItem> requestedDataItems = new List<LiveDataItem>();

        /// <summary>
        /// Data items for replaying a saved session
        /// </summary>
        private List<LiveDataItem> replayDataItems = new List<LiveDataItem>();

        /// <summary>
        /// Current state of the model.
        /// </summary>
        protected RealTimeModelState _state = RealTimeModelState.Idle;

        /// <summary>
        /// whether to save the live data being recorded
        /// </summary>
        protected bool _storeLiveData;

        /// <summary>
        /// Interval at which saved data is updated
        /// </summary>
        private ReplaySpeed _replayInterval= ReplaySpeed.NORMAL;

        /// <summary>
        /// Replay timer, created without ticking in the constructor and re-armed through
        /// ResetTimer. Timer.Change takes milliseconds, so the ReplaySpeed value cast to int is the
        /// tick period.
        /// </summary>
        private System.Threading.Timer _replayTimer;

        private const string _fixedHeaderLiveData = "LiveData";

        /// <summary>
        /// Address of the ECU whose live items are currently shown
        /// </summary>
        private int _appLayerEcuAddress;

        private string _interrogatingECU = LanguageManager.Instance.GetString("GENERIC_INTERROGATING_ECU");

        /// <summary>
        /// Shared error handling instance; the constructor subscribes to its two error events and
        /// Dispose removes the same handlers.
        /// </summary>
        private ErrorHandlingModel _ehmInstance = ErrorHandlingModel.Instance;

        /// <summary>
        /// Source of group definitions for ECUs whose RtdDatabase setting is Quickbase (see
        /// GetLiveItemGroups). The constructor first points it at CommonAppDataDirectory, and the
        /// XmlFileLocation setter replaces it.
        /// </summary>
        private RealTimeGroups _xmlRtdGroups = new RealTimeGroups();

        /// <summary>
        /// Holds per-item triggers. Entries are dropped whenever their items leave the requested
        /// list or the model resets, and each live update is checked against it.
        /// </summary>
        private TriggerManager _triggerManager = new TriggerManager();
        #endregion    

        #region Public Event Declarations
        /// <summary>
        /// Raised through OnLiveDataUpdate with each batch of values received while polling.
        /// </summary>
        public event EventHandler<LiveDataListEventArgs> _liveDataUpdateEvent;

        /// <summary>
        /// Raised with the list of items the UI should offer, from SendNewLiveDataList or when
        /// another ECU address is picked in UpdateSelectedECUsLiveItems.
        /// </summary>
        public event EventHandler<LiveDataListEventArgs> _newLiveDataListEvent;

        /// <summary>
        /// Raised on the replay timer thread each time a saved sample has been loaded into
        /// ReplayDataItems.
        /// </summary>
        public event EventHandler<LiveDataListEventArgs> _savedDataUpdateEvent;

        /// <summary>
        /// Raised once the replay reaches the end of the saved data, after the replay has already
        /// been paused.
        /// </summary>
        public event EventHandler<EventArgs> _savedDataReplayCompleteEvent;

        /// <summary>
        /// Raised for each error-free item in an update batch whose trigger condition the
        /// TriggerManager reports as met.
        /// </summary>
        public event EventHandler<LiveDataItemEventArgs> ItemTriggeredEvent;

        /// <summary>
        /// Raised with the ascending list of ECU addresses when the supported items are split per
        /// ECU.
        /// </summary>
        public event EventHandler<AvailableECUsEventArgs> AppLayerAvailableECUsEvent;
        #endregion      

        #region Public Properties
        /// <summary>
        /// Reset always sets DBCreatedItems. CreateLiveDataList switches it to ManuallyCreatedItems
        /// when no items were found but the services allow manual items.
        /// Services_LiveDataUpdateEvent only stops polling on invalid data in DBCreatedItems mode.
        /// </summary>
        public LiveItemSelectionType LiveItemSelectionMode { get; protected set; }

        /// <summary>
        /// Replaces the XML group source. The cached Groups list isn't rebuilt here, so the new
        /// location is used the next time groups are loaded after a Reset.
        /// </summary>
        public string XmlFileLocation
        {
            set
            {
                _xmlRtdGroups = new RealTimeGroups(value);
            }
        }

        /// <summary>
        /// Returns the live dictionary keyed by ECU address; SendNewLiveDataList uses the lowest
        /// key's list as the available items.
        /// </summary>
        public Dictionary<int, List<LiveDataItem>> AllECUsDataItems
        {
            get
            {
                return _allECUsDataItems;
            }
        }

        /// <summary>
        /// Returns the backing list itself. CreateLiveDataList, CheckLiveItems and
        /// SendNewLiveDataList assign new lists to the field, so a reference kept by a caller can
        /// go stale.
        /// </summary>
        public virtual List<LiveDataItem> AvailableDataItems
        {
            get
            {
                //A count of 0 indicates no data items could be found in the database for those defined criteria,
                //in that case the data items might be created specifically from the real time model.
                return _availableDataItems;
            }
        }

        /// <summary>
        /// Returns the backing list. Moving items should go through AddRequestItems or
        /// RemoveRequestItems so that state, triggers and group status stay in step.
        /// </summary>
        public List<LiveDataItem> RequestedDataItems
        {
            get
            {
                return requestedDataItems;
            }
        }

        /// <summary>
        /// Filled by OpenFile or OpenXmlData and refreshed in place by each replay tick, so
        /// listeners of _savedDataUpdateEvent receive this same list object.
        /// </summary>
        public List<LiveDataItem> ReplayDataItems
        {
            get
            {
                return replayDataItems;
            }
        }

        #region Controls
        /// <summary>
        /// Items can be added in Idle, RtdIdle or RtdRunning, but not while a start is pending or a
        /// replay is loaded, and only while the available list is non-empty.
        /// </summary>
        public bool CanAddItems
        {
            get
            {
                bool rv = (_state == RealTimeModelState.Idle || _state == RealTimeModelState.RtdIdle || _state == RealTimeModelState.RtdRunning) && _availableDataItems.Count > 0;
                return rv;
            }
        }

        /// <summary>
        /// Removal is allowed only while a live session exists (stopped or running) and something
        /// is requested.
        /// </summary>
        public bool CanRemoveItems
        {
            get
            {
                bool rv = (_state == RealTimeModelState.RtdIdle || _state == RealTimeModelState.RtdRunning) && requestedDataItems.Count > 0;
                return rv;
            }
        }

        /// <summary>
        /// Same states as CanAddItems but without needing database items, since manual items are
        /// created on demand through CreateManualLiveDataItem.
        /// </summary>
        public bool CanAddManualItems
        {
            get
            {
                if ((_state == RealTimeModelState.Idle) || (_state == RealTimeModelState.RtdIdle) || (_state == RealTimeModelState.RtdRunning))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same rule as CanRemoveItems.
        /// </summary>
        public bool CanRemoveManualItems
        {
            get
            {
                return (_state == RealTimeModelState.RtdIdle || _state == RealTimeModelState.RtdRunning) && requestedDataItems.Count > 0;
            }
        }

        /// <summary>
        /// Only a stopped live session can be started; RtdPending and RtdRunning are already
        /// polling.
        /// </summary>
        public bool CanStartLiveData
        {
            get
            {
                bool rv = _state == RealTimeModelState.RtdIdle;
                return rv;
            }
        }

        /// <summary>
        /// Only a session that has received its first update (RtdRunning) can be paused; a pending
        /// start can't.
        /// </summary>
        public bool CanPauseLiveData
        {
            get
            {
                bool rv = _state == RealTimeModelState.RtdRunning;
                return rv;
            }
        }

        /// <summary>
        /// Stopping is allowed whether polling or not; StopLiveDataSession pauses first when
        /// running.
        /// </summary>
        public bool CanStopLiveData
        {
            get
            {
                bool rv = (_state == RealTimeModelState.RtdIdle || _state == RealTimeModelState.RtdRunning);
                return rv;
            }
        }

        /// <summary>
        /// Saving needs polling paused and at least one cached sample.
        /// </summary>
        public bool CanSaveLiveData
        {
            get
            {
                bool rv = _state == RealTimeModelState.RtdIdle && _savedDataModel.SampleCount > 0;
                return rv;
            }
        }

        /// <summary>
        /// Files can be opened only while no polling has started and no replay is loaded.
        /// </summary>
        public bool CanOpenFile
        {
            get
            {
                bool rv = _state == RealTimeModelState.Idle || _state == RealTimeModelState.RtdIdle;
                return rv;
            }
        }

        /// <summary>
        /// Only a paused replay can be closed; a running replay has to be paused first.
        /// </summary>
        public bool CanCloseFile
        {
            get
            {
                bool rv = _state == RealTimeModelState.ReplayIdle;
                return rv;
            }
        }

        /// <summary>
        /// Deleting shares the open rule, so a file isn't removed during polling or replay.
        /// </summary>
        public bool CanDeleteFile
        {
            get
            {
                return CanOpenFile;
            }
        }

        /// <summary>
        /// Replay can start when paused with data left. Once at the end, StopReplay has to reset
        /// the sample point before CanStartReplay is true again.
        /// </summary>
        public bool CanStartReplay
        {
            get
            {
                bool rv = _state == RealTimeModelState.ReplayIdle && !AtReplayEnd;
                return rv;
            }
        }

        /// <summary>
        /// Speed changes only apply to a running replay.
        /// </summary>
        public bool CanFastForward
        {
            get
            {
                bool rv = _state == RealTimeModelState.ReplayRunning;
                return rv;
            }
        }

        /// <summary>
        /// Pausing only applies to a running replay.
        /// </summary>
        public bool CanPauseReplay
        {
            get
            {
                bool rv = _state == RealTimeModelState.ReplayRunning;
                return rv;
            }
        }

        /// <summary>
        /// Stopping is offered while running, or while paused anywhere past the first sample; a
        /// paused replay already at its start has nothing to stop.
        /// </summary>
        public bool CanStopReplay
        {
            get
            {
                bool rv = (_state == RealTimeModelState.ReplayIdle && !AtReplayStart) || (_state == RealTimeModelState.ReplayRunning);
                return rv;
            }
        }

        /// <summary>
        /// False while no ECU system has been obtained, so this can be read before _ecuSystem is
        /// set.
        /// </summary>
        public bool CanSupportManualLiveData
        {
            get
            {
                return (_ecuSystem != null && _ecuSystem.Services.ManualLiveDataSupported);
            }
        }
        #endregion

        public RealTimeModelState State
        {
            get
            {
                return _state;
            }
        }

        public bool StoreData
        {
            get
            {
                return _storeLiveData;
            }

            set
            {
                _storeLiveData = value;

                // While running, the new value reaches the cache at once. Otherwise
                // StartReadingItems copies _storeLiveData into the cache flag when polling next
                // starts, and StopReadingItems clears it.
                if (_state == RealTimeModelState.RtdRunning)
                {
                    _savedDataModel.StoreCachedData = value;
                }
            }
        }

        public int StoredSampleCount
        {
            get
            {
                return _savedDataModel.SampleCount;
            }
        }

        public bool AtReplayStart
        {
            get
            {
                return _savedDataModel.AtStart;
            }
        }

        public bool AtReplayEnd
        {
            get
            {
                return _savedDataModel.AtEnd;
            }
        }

        public ReplaySpeed ReplayRate
        {
            get
            {
                return _replayInterval;
            }

            set
            {
                // Only a real change re-arms the timer, and only while running. The due time
                // equals the period, so switching to FF1 waits one full FF1 interval before the
                // next sample.
                if (value != _replayInterval)
                {
                    _replayInterval = value;

                    if (_state == RealTimeModelState.ReplayRunning)
                    {
                        ResetTimer((int)_replayInterval, (int)_replayInterval);
                    }
                }
            }
        }

        public List<LiveItemGroup> Groups
        {
            get
            {
                // Built on first read and cached. Reset sets groups to null, so the next read
                // queries the database, the XML source and the saved group files again.
                return groups ?? (groups = GetLiveItemGroups());
            }
        }

        public List<SavedDataFile> SavedData
        {
            get
            {
                // Cached like Groups. Saving, deleting or ResetSavedFileList clears it, so the
                // directory is rescanned on the next read.
                return files ?? (files = GetSavedFiles());
            }
        }

        public bool IsECUSelected
        {
            get
            {
                // An ECU counts as selected whenever ECUID isn't Guid.Empty.
                return this.ECUID == Guid.Empty ? false : true;
            }
        }

        public Manufacturer SelectedManufacturer
        {
            get
            {
                return this._manufacturer;
            }
        }
        #endregion    

        #region Constructors
        public RealTimeModel()
        {
            //Create a replay timer and set it to stopped, this sets the replay rate and is paused to start.
            _replayCallbackDelegate = new TimerCallback(ReplayCallback);
            // Timeout.Infinite as the due time creates the timer without any tick; StartReplay
            // arms it later.
            this._replayTimer = new Timer(_replayCallbackDelegate, null, Timeout.Infinite, (int)_replayInterval);
            _xmlRtdGroups = new RealTimeGroups(CommonAppDataDirectory);

            //Register for Error Events
            _ehmInstance.ErrorEvent += new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorEvent);
            _ehmInstance.ErrorNotificationEvent += new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent);
        }
        #endregion

        #region Misc Functions
        private void scalingCreator()
        {
            var k = new SC_Linear(null);
        }

        /// <summary>
        /// For disposal of resources
        /// </summary>
        public override void Dispose()
        {
            //Stop the model and release the Ecu System
            this.ResetSystemResources();

            //Ensure Check Live Items is false before returning to the menu
            SetCheckLiveItemsOnHub(false);
            
            //Unregister from error and hub events
            _ehmInstance.ErrorEvent -= new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorEvent);
            // Removing a new delegate instance works because delegate equality compares target and
            // method, so these match the handlers added in the constructor.
            _ehmInstance.ErrorNotificationEvent -= new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent);
            ap._languageUpdated -= new LanguageUpdatedEventHandler(_hub__languageUpdated);
            ap._vehicleSelectionUpdated -= new VehicleSelectionUpdatedEventHandler(_hub__vehicleSelectionUpdated);
            ap._vehicleDetailsUpdated -= new VehicleDetailsUpdatedEventHandler(_hub__vehicleDetailsUpdated);
            ap._messagesUpdated -= new MessagesUpdatedEventHandler(_hub__messagesUpdated);
        }

        public LiveDataItem CreateManualLiveDataItem(int requestValue, int liveItemNumber)
        {
            // Needs an ECU system already obtained, since _ecuSystem is dereferenced directly;
            // CanSupportManualLiveData is the matching check.
            return _ecuSystem.Services.CreateManualLiveDataItem(requestValue, liveItemNumber);     
        }

        /// <summary>
        /// Transfers items from those available to those requested for polling.
        /// </summary>
        /// <param name="dataItems">Items to transfer.</param>     
        public List<LiveDataItem> AddRequestItems(List<LiveDataItem> dataItems)
        {
            List<LiveDataItem> itemsMoved = new List<LiveDataItem>();
            // Null or empty input moves nothing and returns an empty list. Otherwise the caller's
            // own list is returned as the moved items.
            if (dataItems != null && dataItems.Count > 0)
            {
                SwitchItems(dataItems, _availableDataItems, requestedDataItems);
                itemsMoved = dataItems;

                // Group tri-state flags are recomputed after every move so they match the new
                // selection.
                UpdateGroupSelectionStatus();
            }
            return itemsMoved;
        }

        /// <summary>
        /// Transfers items from those requested for polling to those available.
        /// </summary>
        /// <param name="dataItems">Items to remove from requested items and add to the available items list.</param>    
        public List<LiveDataItem> RemoveRequestItems(List<LiveDataItem> dataItems)
        {
            List<LiveDataItem> itemsMoved = new List<LiveDataItem>();
            if (dataItems != null && dataItems.Count > 0)
            {
                SwitchItems(dataItems, requestedDataItems, _availableDataItems);
                itemsMoved = dataItems;
                // Triggers only apply to polled items, so an item leaving the requested list drops
                // its trigger too.
                _triggerManager.RemoveTrigger(dataItems);

                UpdateGroupSelectionStatus();
            }
            return itemsMoved;
        }

        /// <summary>
        /// Reinitiates the SavedDataFile collection. Required to update for new files.
        /// </summary>
        public void ResetSavedFileList()
        {
            files = null;
        }

        /// <summary>
        /// Transfers all items from those requested for polling to those available.
        /// </summary>
        public void RemoveAllRequestItems()
        {
            // Passing requestedDataItems as both the items and the source list selects
            // SwitchItems' bulk branch, which avoids removing from the list being enumerated.
            SwitchItems(requestedDataItems, requestedDataItems, _availableDataItems);

            _triggerManager.RemoveAllTriggers();

            UpdateGroupSelectionStatus();
        }

        /// <summary>
        /// Adds the live data items from the provided group to the list of items requested for polling.
        /// </summary>
        /// <param name="group"></param>
        public void SelectGroup(LiveItemGroup group)
        {
            List<LiveDataItem> items = new List<LiveDataItem>();
            LiveDataItem item;
            // Only group members still in the available list are taken. Members already requested
            // or not supported for this ECU are skipped.
            foreach (Guid itemId in group.LiveItems)
            {
                item = GetAvailableItem(itemId);
                if (item != null)
                {
                    items.Add(item);
                }
            }

            // With nothing to move, the state doesn't change, but group status is still refreshed.
            if (items.Count > 0)
            {
                SwitchItems(items, _availableDataItems, requestedDataItems);
            }

            UpdateGroupSelectionStatus();
        }

        /// <summary>
        /// Removes the live data items within the group from the list of items requested for polling.
        /// </summary>
        /// <param name="group"></param>
        public void UnselectGroup(LiveItemGroup group)
        {
            List<LiveDataItem> items = new List<LiveDataItem>();
            LiveDataItem item;
            // Mirror of SelectGroup: only members currently requested are moved back to the
            // available list.
            foreach (Guid itemId in group.LiveItems)
            {
                item = GetSelectedItem(itemId);
                if (item != null)
                {
                    items.Add(item);
                }
            }

            if (items.Count > 0)
            {
                SwitchItems(items, requestedDataItems, _availableDataItems);
            }

            UpdateGroupSelectionStatus();
        }
        #endregion

        #region Live Data and Replay Operation Functions
        /// <summary>
        /// Called to start live data from the available data items. Starts a thread which monitors the data item server.
        /// </summary>
        public Error StartLiveDataSession()
        {
            Error rv;
            // Unlike the other session operations, a wrong state is reported as a Severe Error
            // value rather than an exception.
            if (CanStartLiveData)
            {
                // On success the state is RtdPending until the first services update arrives.
                rv = StartReadingItems(requestedDataItems);
            }           
            else
            {
                rv = new Error(new Exception("Unable to Start Live Data - Model State Incorrect (see CanStartLiveData)"),
                    ErrorLevel.Severe, ErrorNumberType.AppLayerErrorStart, "Unable to Start Live Data Session");
            }

            return rv;
        }

        /// <summary>
        /// Called to stop the live data capture.
        /// </summary>
        public void PauseLiveDataSession()
        {
            // Throws in the wrong state, so callers should test CanPauseLiveData first.
            if (CanPauseLiveData)
            {
                StopReadingItems();
            }
            else
            {
                throw new Exception("Unable to Pause Live Data - Model State Incorrect (see CanPauseLiveData)");
            }
        }

        /// <summary>
        /// Called to save the live data to the current session
        /// </summary>
        public bool SaveLiveDataSession(string sessionTitle)
        {
            Boolean rv = false;
            // Throws when polling isn't paused or nothing was cached; a failing write just returns
            // false.
            if (CanSaveLiveData)
            {
                String vinPath = String.Empty;
                // GetMasterVin supplies the path component passed as the last argument to
                // SaveDataFile.
                GetMasterVin(out vinPath);

                if (_savedDataModel.SaveDataFile(FileType.CSV, sessionTitle, ECUSpecificDataDirectory,vinPath))
                {
                    // Clearing the cached file list makes SavedData rescan and include the new
                    // file.
                    files = null;
                    rv = true;
                }

            }
            else
            {
                throw new Exception("Unable to Save Live Data - Model State Incorrect (see CanSaveLiveData)");
            }

            return rv;
        }

        /// <summary>
        /// Returns the live data stored in memory as an Xml structure
        /// </summary>
        /// <returns></returns>
        public XElement SerializeLiveDataAsXml()
        {
            // Returns null rather than throwing when there is nothing to save, using the same rule
            // as CanSaveLiveData.
            if (!CanSaveLiveData)
            {
                return null;
            }

            XElement element = _savedDataModel.SerializeDataAsXml();
            IEnumerable<XElement> children = element.Elements("Item");
            // Each Item element is matched to a requested item by comparing its guid attribute
            // with UID.ToString(). The first match adds a mnemonic attribute. Items with no match
            // get none, which OpenXmlData tolerates.
            foreach (XElement child in children)
            {
                string guid = child.Attribute("guid").Value;
                foreach (LiveDataItem item in requestedDataItems)
                {
                    if (item.UID.ToString() == guid)
                    {
                        child.Add(new XAttribute("mnemonic", item.Mnemonic));
                        break;
                    }
                }
            }

            return element;
        }

        /// <summary>
        /// Called to open an Xml stream and create data items to allow it to be replayed
        /// </summary>
        public bool OpenXmlData(XElement element)
        {
            // No CanOpenFile check is made here. The model is forced to Idle and all requested
            // items are returned to the available list before loading.
            replayDataItems.Clear();
            ChangeModelState(RealTimeModelState.Idle);

            RemoveAllRequestItems();

            // Each saved item becomes a placeholder LiveDataItem carrying only the saved text,
            // unit and string flag; the other constructor arguments are the same fixed values
            // OpenFile uses.
            foreach (KeyValuePair<Guid, SavedDataDescriptions> itemDescriptions in _savedDataModel.DeserializeDataFromXml(element))
            {
                LiveDataItem item = new LiveDataItem(itemDescriptions.Key, null, null, itemDescriptions.Value.ItemText,
                    null, itemDescriptions.Value.UnitText, false, false, false, false, 0, 5, 1, 0, 0x00, 1, 0, 0);               
                item.IsString = itemDescriptions.Value.IsString;

                // The mnemonic comes from the matching Item element written by
                // SerializeLiveDataAsXml, when that element has one.
                foreach (XElement child in element.Elements("Item"))
                {
                    string guid = child.Attribute("guid").Value;
                    XAttribute attr = child.Attribute("mnemonic");
                    if (guid == itemDescriptions.Key.ToString() && attr != null)
                    {
                        item.Mnemonic = attr.Value;
                        break;
                    }
                }

                replayDataItems.Add(item);
            }

            // An empty stream leaves the model Idle and returns false.
            if (replayDataItems.Count > 0)
            {
                ChangeModelState(RealTimeModelState.ReplayIdle);
                return(true);
            }
            else
            {
                ChangeModelState(RealTimeModelState.Idle);
                return(false);
            }
        }

        /// <summary>
        /// Called to stop the current live data session and reset all state for a new one, values should be unavailable
        /// </summary>
        public void StopLiveDataSession()
        {
            if (CanStopLiveData)
            {
                // Pausing unsubscribes and stops polling, leaving RtdIdle before the reset below.
                if (_state == RealTimeModelState.RtdRunning)
                {
                    PauseLiveDataSession();
                }

                // Requested items stay selected but lose their last values, and the cached samples
                // are discarded.
                ResetRequestedDataItems();
                _savedDataModel.Reset();
            }
            else
            {
                throw new Exception("Unable to Stop Live Data - Model State Incorrect (see CanStopLiveData)");
            }
        }

        /// <summary>
        /// Called to open a saved data xml file.
        /// </summary>
        /// <param name="file">Saved data file containing live and saved item ids.</param>
        public bool OpenFile(SavedDataFile file)
        {
            bool rv = false;
            // Returns false without an exception when the state forbids opening.
            if (CanOpenFile)
            {
                RemoveAllRequestItems();

                // A copy of the descriptions is taken because matched entries are removed from it
                // below.
                Dictionary<Guid, SavedDataDescriptions> itemDescriptions =
                    new Dictionary<Guid, SavedDataDescriptions>(_savedDataModel.OpenASavedDataFile(file));

                if (_availableDataItems.Count > 0)
                {
                    // A saved item whose UID matches a currently available item reuses that item,
                    // so its full definition is used for replay. The loop ends early once every
                    // description is matched.
                    foreach (LiveDataItem item in _availableDataItems)
                    {
                        if (itemDescriptions.ContainsKey(item.UID))
                        {
                            replayDataItems.Add(item);
                            itemDescriptions.Remove(item.UID);
                        }

                        if (itemDescriptions.Count == 0)
                        {
                            break;
                        }
                    }
                }

                // Whatever is left wasn't available for this ECU, so a placeholder item is built
                // from the saved text and unit.
                foreach (KeyValuePair<Guid, SavedDataDescriptions> itemDescription in itemDescriptions)
                {
                    LiveDataItem item = new LiveDataItem(itemDescription.Key, null, null, itemDescription.Value.ItemText, 
                        null, itemDescription.Value.UnitText, false, false, false, false, 0, 5, 1, 0, 0x00, 1, 0, 0);
                    item.IsString = itemDescription.Value.IsString;
                    replayDataItems.Add(item);
                }

                // With no items at all, the file is closed again and the model returns to Idle.
                if (replayDataItems.Count > 0)
                {
                    rv = true;
                    ChangeModelState(RealTimeModelState.ReplayIdle);
                }
                else
                {
                    _savedDataModel.CloseSavedDataFile();                                        
                    ChangeModelState(RealTimeModelState.Idle);
                }
            }
            return rv;
        }

        /// <summary>
        /// Called to close the file and clear the replay data.
        /// </summary>
        public void CloseFile()
        {
            // Ignored unless a replay is paused.
            if (CanCloseFile)
            {
                replayDataItems.Clear();
                _savedDataModel.CloseSavedDataFile();
                ChangeModelState(RealTimeModelState.Idle);
            }
        }

        /// <summary>
        /// Called to delete a file containing stored live data.
        /// </summary>
        public void DeleteFile(SavedDataFile file)
        {
            if (CanDeleteFile)
            {
                _savedDataModel.DeleteSavedDataFile(file);
                // Clearing the cached list removes the deleted file from the next SavedData read.
                files = null;
            }
        }

        /// <summary>
        /// Called to start replaying the stored live data session
        /// </summary>
        public void StartReplay(ReplaySpeed speed)
        {
            if (CanStartReplay)
            {
                _replayInterval = speed;
                // Due time 0 makes the first tick fire at once, then one tick per interval of the
                // chosen speed.
                ResetTimer(0, (int)_replayInterval);
                ChangeModelState(RealTimeModelState.ReplayRunning);
            }
            else
            {
                throw new Exception("Unable to Start Replay - Model State Incorrect (see CanStartReplay)");
            }
        }

        /// <summary>
        /// used when the message want to go faster
        /// </summary>
        public void FastForward()
        {
            if (CanFastForward)
            {
                // Cycles NORMAL, FF1, FF2, FF3 and back to NORMAL, and any other value also
                // returns to NORMAL. Assigning ReplayRate re-arms the running timer.
                switch (ReplayRate)
                {
                    case ReplaySpeed.NORMAL:
                        ReplayRate = ReplaySpeed.FF1;
                        break;

                    case ReplaySpeed.FF1:
                        ReplayRate = ReplaySpeed.FF2;
                        break;

                    case ReplaySpeed.FF2:
                        ReplayRate = ReplaySpeed.FF3;
                        break;

                    default:
                    case ReplaySpeed.FF3:
                        ReplayRate = ReplaySpeed.NORMAL;
                        break;
                }

                // The state is unchanged, but this raises a state change notification so listeners
                // refresh.
                ChangeModelState(RealTimeModelState.ReplayRunning);
            }
        }

        /// <summary>
        /// Pauses the replay of the data
        /// </summary>
        public void PauseReplay()
        {
            if (CanPauseReplay)
            {
                // -1 equals Timeout.Infinite for both arguments, which stops further ticks.
                ResetTimer(-1, -1);
                ChangeModelState(RealTimeModelState.ReplayIdle);
            }
        }

        /// <summary>
        /// Stops the replay of the data
        /// </summary>
        public void StopReplay()
        {
            if (CanStopReplay)
            {
                ResetTimer(-1, -1);
                // Clears the shown values and resets the saved data's sample point while staying
                // in ReplayIdle.
                ResetRequestedDataItems();
                _savedDataModel.ResetSamplePoint();
                ChangeModelState(RealTimeModelState.ReplayIdle);
            }
        }

        /// <summary>
        /// Get live item from the supplied mnemonics
        /// </summary>
        /// <param name="mnemonics"></param>
        /// <returns></returns>
        public List<LiveDataItem> GetItemsFromMnemonics(List<string> mnemonics, Guid ecuId)
        {
            // Setting ECUID and rebuilding the list changes the model's selected ECU as a side
            // effect of this lookup.
            ECUID = ecuId;
            CreateLiveDataList();
            // ObtainLiveDataList only adds keys not already present, so running it after
            // CreateLiveDataList adds no duplicates.
            ObtainLiveDataList();

            List<LiveDataItem> items = new List<LiveDataItem>();
            foreach (LiveDataItem item in _allDataItems.Values)
            {
                // Matching uses List.Contains, i.e. exact, case-sensitive string equality; results
                // follow the dictionary's enumeration order.
                if (mnemonics.Contains(item.Mnemonic))
                {
                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// Public invocation of ReadLiveItems
        /// </summary>
        /// <param name="dataItems"></param>
        /// <returns></returns>
        public Error ReadLiveItems(List<LiveDataItem> dataItems)
        {
            Error rv = null;
            bool cancelled = false;

            // The whole read is retried while TryHandleError returns true. When it returns false,
            // the last Error is returned.
            do
            {
                cancelled = false;
                    
                try
                {
                    rv = ObtainECUSystem();

                    if ((rv = _ecuSystem.Services.CheckCommsActive()) == null)
                    {
                        // When comms aren't running nothing is read, and rv stays the null from
                        // CheckCommsActive.
                        if (_ecuSystem.IsCommsRunning)
                        {
                            if ((rv = _ecuSystem.Services.ReadDataItems(dataItems, true)) != null)
                            {
                                cancelled = TryHandleError(rv);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions become FlowLevel errors and go through the same retry decision.
                    cancelled = TryHandleError(rv = new Error(e, ErrorLevel.FlowLevel, ErrorNumberType.AppLayerCommsFnc, "Unable to read data items"));
                }
            }
            while (cancelled);
               
            return rv;
        }

        public Trigger GetTrigger(LiveDataItem item)
        {
            // Trigger access goes straight to the TriggerManager; triggers are evaluated in
            // Services_LiveDataUpdateEvent.
            return _triggerManager.GetTrigger(item);
        }

        public void AddTrigger(LiveDataItem item, Trigger trigger)
        {
            _triggerManager.AddTrigger(item, trigger);
        }

        public void RemoveTrigger(LiveDataItem item)
        {
            _triggerManager.RemoveTrigger(item);
        }
        #endregion

        #region Operation Functions
        /// <summary>
        /// Gets all available data files.
        /// </summary>        
        public List<SavedDataFile> GetAllSavedData()
        {
            // Reads from DataDirectory, while SavedData lists ECUSpecificDataDirectory; only this
            // call passes true as the second argument.
            return _savedDataModel.GetAvailableDataFiles(DataDirectory, true);
        }

        /// <summary>
        /// constructs an xml containing the live item uids and saves it to a specific location
        /// </summary>            
        public bool SaveLiveGroup(Guid groupUid, string name, string mnemonic, List<Guid> liveItems, string path)
        {
            return _savedDataModel.SaveGroupFile(groupUid, name, mnemonic, liveItems, path);           
        }
        #endregion

        #region Misc functions

        /// <summary>
        /// UI Callback to update the App Layer for the current ECU Address
        /// </summary>
        /// <param name="ecu"></param>
        public void UpdateSelectedECUsLiveItems(int ecu)
        {
            // Reset(false) stops polling and returns every requested item before the other ECU's
            // list is shown.
            Reset(false);

            List<LiveDataItem> items;
            // An unknown address leaves _appLayerEcuAddress unchanged and raises no event.
            if (_allECUsDataItems.TryGetValue(ecu, out items))
            {
                _appLayerEcuAddress = ecu;

                LiveDataListEventArgs args = new LiveDataListEventArgs() { DataItems = items };
                if (_newLiveDataListEvent != null) 
                { 
                    _newLiveDataListEvent(this, args); 
                }
            }
        }

        /// <summary>
        /// Gets the available saved files
        /// </summary>       
        private List<SavedDataFile> GetSavedFiles()
        {
            // Backs the lazy SavedData property.
            return _savedDataModel.GetAvailableDataFiles(ECUSpecificDataDirectory);
        }

        /// <summary>
        /// Resets the replay timer
        /// </summary>
        private void ResetTimer(int waitToStart, int timeout)
        {
            // Both values are in milliseconds, and Timeout.Infinite (-1) disables ticking.
            this._replayTimer.Change(waitToStart, timeout);
        }

        /// <summary>
        /// Runs on a thread pool thread for each tick. The lock stops ticks from overlapping when a
        /// sample takes longer than a fast-forward period, and the state check makes ticks that
        /// arrive after a pause do nothing.
        /// </summary>
        private void ReplayCallback(Object state)
        {
            lock (this)
            {
                if (_state == RealTimeModelState.ReplayRunning)
                {
                    // At the end the replay pauses itself before announcing completion, so
                    // listeners already see ReplayIdle.
                    if (_savedDataModel.AtEnd)
                    {
                        PauseReplay();
                        if (_savedDataReplayCompleteEvent != null)
                        {
                            _savedDataReplayCompleteEvent(this, new EventArgs());
                        }
                    }
                    else if (_savedDataUpdateEvent != null)
                    {
                        // Without a subscriber no sample is read here, so the replay position
                        // doesn't advance.
                        LiveDataListEventArgs args = new LiveDataListEventArgs();
                        // GetNextSample loads the next sample into replayDataItems; when it
                        // returns false no event is raised.
                        if (_savedDataModel.GetNextSample(replayDataItems))
                        {
                            args.DataItems = replayDataItems;
                            _savedDataUpdateEvent(this, args);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes the model state and notifies listeners.
        /// </summary>
        protected void ChangeModelState(RealTimeModelState newState)
        {
            // Every state change except one in Services_LiveDataUpdateEvent goes through here, so
            // RaiseModelStateChanged fires for each.
            _state = newState;
            RaiseModelStateChanged();
        }

        /// <summary>
        /// Transfers the data items between the specified lists.
        /// </summary>
        /// <param name="items">The items to transfer between collections.</param>
        /// <param name="from">The models collection to transfer from.</param>
        /// <param name="to">The models collection to transfer to.</param>
        private void SwitchItems(List<LiveDataItem> items, List<LiveDataItem> from, List<LiveDataItem> to)
        {
            bool restartLiveData = false;

            // Polling is stopped while the lists change and restarted afterwards with the new
            // requested list.
            if (_state == RealTimeModelState.RtdRunning)
            {
                StopReadingItems();
                restartLiveData = true;
            }

            // When items is the source list itself, moving item by item would modify the list
            // being enumerated and throw, so everything is moved in one step.
            if (items == from)
            {
                to.AddRange(from);
                from.Clear();
            }
            else
            {
                foreach (LiveDataItem dataItem in items)
                { 
                    from.Remove(dataItem);
                    to.Add(dataItem);
                }
            }

            // Example: removing both of two polled items stops polling, and with nothing requested
            // the state ends as Idle. Removing one of two restarts polling with the other and
            // enters RtdPending.
            if (restartLiveData && requestedDataItems.Count > 0)
            {
                StartReadingItems(requestedDataItems);
            }
            else
            {
                // Outside a restart the state follows the requested list: empty gives Idle,
                // otherwise RtdIdle.
                ChangeModelState(requestedDataItems.Count == 0 ? RealTimeModelState.Idle : RealTimeModelState.RtdIdle);
            }
        }

        /// <summary>
        /// Registers for the services' live data updates and has the services poll the items. The
        /// state stays RtdPending until the first update arrives (Services_LiveDataUpdateEvent).
        /// </summary>
        protected virtual Error StartReadingItems(List<LiveDataItem> items)
        {
            // ObtainECUSystem's error is returned as is, and the state is left untouched.
            Error rv = ObtainECUSystem();
            if (rv != null)
            {
                return rv;
            }

            // Subscribing before ReadDataItems means an early update isn't missed. A failed start
            // undoes the subscription and the cache flag and leaves RtdIdle.
            _ecuSystem.Services.LiveDataUpdateEvent += Services_LiveDataUpdateEvent;
            _savedDataModel.StoreCachedData = _storeLiveData;
            ChangeModelState(RealTimeModelState.RtdPending);
            if ((rv = _ecuSystem.Services.ReadDataItems(items)) != null)
            {
                _ecuSystem.Services.LiveDataUpdateEvent -= Services_LiveDataUpdateEvent;
                _savedDataModel.StoreCachedData = false;
                ChangeModelState(RealTimeModelState.RtdIdle);
            }

            return rv;
        }

        protected virtual void StopReadingItems()
        {
            // Only a running session is unsubscribed and stopped; other states, including
            // RtdPending, are left unchanged.
            if (_state == RealTimeModelState.RtdRunning)
            {
                //Unregister this class to the services live data update event
                _ecuSystem.Services.LiveDataUpdateEvent -= Services_LiveDataUpdateEvent;
                _ecuSystem.Services.StopReadDataItems();
                _savedDataModel.StoreCachedData = false;
                ChangeModelState(RealTimeModelState.RtdIdle);
            }
        }

        /// <summary>
        /// Used after TryHandleError allows a retry in Services_LiveDataUpdateEvent, which sets
        /// RtdIdle just before calling this.
        /// </summary>
        Error ResumeReadingItemsAfterError(List<LiveDataItem> items)
        {
            return StartReadingItems(items);
        }

        private void UpdateGroupSelectionStatus()
        {
            // Nothing happens before Groups has been read once.
            if (groups != null)
            {
                int selectedItems;
                int unavailableItems;
                foreach (LiveItemGroup group in groups)
                {
                    selectedItems = 0;
                    unavailableItems = 0;
                    // Each member counts as selected, or as unavailable when it is in neither
                    // list; available members count toward neither total.
                    foreach (Guid liveItemId in group.LiveItems)
                    {
                        if (GetSelectedItem(liveItemId) != null)
                        {
                            selectedItems++;
                        }
                        else if (GetAvailableItem(liveItemId) == null)
                        {
                            unavailableItems++;
                        }
                    }

                    // Unavailable members count as done. With 4 members, 2 selected and 2
                    // unavailable gives AllItems, and 2 selected, 1 available and 1 unavailable
                    // gives SomeItems. 0 selected with any available gives NoItems. A group whose
                    // members are all unavailable gives AllItems, since this test comes first.
                    if (selectedItems + unavailableItems == group.LiveItems.Count)
                    {
                        group.State = GroupState.AllItems;
                    }
                    else if (selectedItems == 0)
                    {
                        group.State = GroupState.NoItems;
                    }
                    else
                    {
                        group.State = GroupState.SomeItems;
                    }
                }
            }
        }

        private LiveDataItem GetSelectedItem(Guid itemId)
        {
            // Linear search by UID that returns the first match, or null if absent.
            foreach (LiveDataItem item in requestedDataItems)
            {
                if (item.UID == itemId)
                {
                    return item;
                }
            }
            return null;
        }

        private LiveDataItem GetAvailableItem(Guid itemId)
        {
            // Same linear UID search over the available list.
            foreach (LiveDataItem item in _availableDataItems)
            {
                if (item.UID == itemId)
                {
                    return item;
                }
            }
            return null;
        }

        private List<LiveItemGroup> GetLiveItemGroups()
        {
            //Get groups from all database
            List<LiveItemGroup> rv = new List<LiveItemGroup>();
            // Each ECU under the selected ECU id supplies groups, and its RtdDatabase setting
            // decides between the database and the XML group source.
            foreach (var kvp in _database.GetEcus(_ecuId))
            {                
                if (_database.GetECUConfigValue(kvp.Value, "CurrentDefault", "RtdDatabase") != "Quickbase")
                {                    
                    rv.AddRange(_database.GetLiveItemGroups(kvp.Value));
                }
                else
                {                    
                    rv.AddRange(_xmlRtdGroups.GetGroupsItems(kvp.Value));
                }
            }

            //Get groups from saved groups on the file system.
            foreach (SavedGroupFile file in _savedDataModel.GetAvailableGroupFiles(ECUSpecificDataDirectory))
            {
                Guid uid;
                string name;
                List<Guid> items = _savedDataModel.OpenASavedGroupFile(file, out uid, out name);
                LiveItemGroup group = new LiveItemGroup(uid, name, file.Name);
                foreach (Guid itemId in items)
                {
                    group.AddLiveItem(itemId);
                }
                rv.Add(group);
            }

            // Descriptions are localised after all sources are merged, so saved and database
            // groups are treated alike.
            ApplyGroupPhrases(rv);

            return rv;
        }

        private void ApplyGroupPhrases(List<LiveItemGroup> groups)
        {
            foreach (LiveItemGroup group in groups)
            {
                // The mnemonic is looked up in the language tables with the current description
                // passed along; this runs on every rebuild of Groups.
                group.Description = LanguageManager.Instance.GetString(group.Mnemonic, group.Description, false);
            }
        }
        #endregion

        #region AppLayer override functions
        /// <summary>
        /// see comments in base class
        /// </summary>       
        protected override Error ECUIdUpdated()
        {
            // ECU and variant changes both rerun the full list build and tab enable test.
            return tabEnableTest();
        }

        protected override Error VariantIdUpdated()
        {
            return tabEnableTest();
        }

        private Error tabEnableTest()
        {
            // Reset(true) drops every cached item list before rebuilding, so no items from the
            // previous ECU remain.
            Reset(true);
            Error errorContainer = null;
            Boolean enable = false;

            /* If no ECU is selected - disable the tab - security tab etc needs this as well */
            if (_ecuId != Guid.Empty)
            {
                try
                {
                    errorContainer = CreateLiveDataList();
                    // The tab is enabled when any items were found, or when manual mode is active
                    // and the services support manual items. An Error alone doesn't disable it.
                    if (_availableDataItems.Count > 0 ||
                        (LiveItemSelectionMode == LiveItemSelectionType.ManuallyCreatedItems && CanSupportManualLiveData))
                    {
                        enable = true;
                    }
                }
                catch (Exception excp)
                {
                    // An exception during the build is returned as a Severe error, and the tab
                    // stays disabled.
                    errorContainer = new Error(excp, ErrorLevel.Severe, ErrorNumberType.AppLayerLiveData, "TabEnable test failed");
                }

                // A final progress notification is sent after the build attempt, whether it
                // succeeded or threw.
                OnProgress(new FeedbackEventDataProgress(false, 100, 0, string.Empty));
            }

            if (enable)
            {
                EnableAttachedFormTab(this);
            }
            else
            {
                // Without a selected ECU the tab is always disabled.
                DisableAttachedFormTab(this);
            }

            return errorContainer;
        }

        private void Reset(bool clearItems)
        {
            // With true, every item cache is discarded outright. With false, caches are kept and
            // requested items go back to the available list, which also stops polling through
            // SwitchItems.
            if (clearItems)
            {
                _allDataItems.Clear();
                _allEOBDDataItems.Clear();
                _allECUsDataItems.Clear();

                _availableDataItems.Clear();
                requestedDataItems.Clear();
            }
            else
            {
                ResetRequestedDataItems();
                RemoveAllRequestItems();
            }

            // Stops any replay ticks.
            ResetTimer(Timeout.Infinite, Timeout.Infinite);

            _triggerManager.RemoveAllTriggers();
            replayDataItems.Clear();

            _savedDataModel.Reset();

            _storeLiveData = false;
            LiveItemSelectionMode = LiveItemSelectionType.DBCreatedItems; 
            files = null;
            groups = null;

            //Stop any polling - Only ComFlow calls dispose so need to tidy up services
            if (_ecuSystem != null)
            {
                _ecuSystem.Services.StopReadDataItems();
            }

            // Every reset ends in Idle regardless of the earlier state.
            ChangeModelState(RealTimeModelState.Idle);
        }

        /// <summary>
        /// Resets the last response payload. Safe to call while items are being polled.
        /// </summary>
        private void ResetRequestedDataItems()
        {
            // Clears each item's last payload and error and marks it valid again, so no stale
            // value is shown next time.
            foreach (LiveDataItem item in requestedDataItems)
            {
                item.RespPayload = null;
                item.ErrorContainer = null;
                item.DataValid = true;
            }
        }

        private void ResetUICriticalError()
        {
            // Resets without clearing item caches and then tells listeners the model was reset;
            // listeners get the notification even when Reset throws.
            try
            {
                this.Reset(false);
            }
            catch
            {
                RaiseModelReset();
            }
            RaiseModelReset();
        }

        /// <summary>
        /// see comments in base class
        /// </summary>
        protected override Error ResetSystemResources()
        {
            // Only live sessions are stopped here; replay and Idle states need nothing, and the
            // result is always null.
            if (_state == RealTimeModelState.RtdRunning || _state == RealTimeModelState.RtdIdle)
            {
                StopLiveDataSession();
            }

            return null;
        }

        private void SetCheckLiveItemsOnHub(bool set)
        {
            // The hub flag records that a CheckLiveItems pass has been started, so TabSelected
            // runs it only once until Dispose clears it.
            Dictionary<HubAccessId, object> data = new Dictionary<HubAccessId, object>();
            data[HubAccessId.CheckLiveItems] = set;
            ap.SetData(data);
        }

        private bool CheckIfCheckLiveItemsSetOnHub()
        {
            object result;
            // A missing key counts as false.
            return ap.GetData(new[] { HubAccessId.CheckLiveItems })
                .TryGetValue(HubAccessId.CheckLiveItems, out result) && (bool)result;
        }

        public virtual Error CreateLiveDataList()
        {
            // With no ECU selected, nothing is built and no error is returned.
            if (_ecuId.Equals(Guid.Empty))
            {
                return null;
            }

            // Items accumulate in _allDataItems, and the configuration then decides how the
            // available list is narrowed.
            Error errorContainer = ObtainLiveDataList();
            if (errorContainer == null)
            {
                // Convert.ToBoolean treats a null setting as false, so an unset value disables
                // that step.
                if (Convert.ToBoolean(_database.GetECUConfigValue(_ecuId, "CurrentDefault", "EOBDSupport")))
                {
                    errorContainer = ObtainEOBDSupportedLiveDataItems();
                }
                else
                {
                    _availableDataItems = new List<LiveDataItem>(_allDataItems.Values);
                }

                // The service check retries while TryHandleError returns true. When it returns
                // false, the available list is emptied and the error kept, replacing any error
                // from the EOBD step.
                if (Convert.ToBoolean(_database.GetECUConfigValue(_ecuId, "CurrentDefault", "ServiceSupportLiveItems")))
                {
                    Boolean cancel;
                    do
                    {
                        cancel = false;

                        errorContainer = ObtainServiceSupportedLiveDataItems();
                        if (errorContainer != null)
                        {
                            if(TryHandleError(errorContainer))
                            {
                                cancel = true;
                            }
                            else
                            {
                                _availableDataItems.Clear();
                            }
                        }
                    }
                    while (cancel);
                }
            }

            // With CheckLiveItems configured, the list isn't published here; TabSelected starts
            // CheckLiveItems on a separate thread to filter and publish it.
            if (!Convert.ToBoolean(_database.GetECUConfigValue(_ecuId, "CurrentDefault", "CheckLiveItems")))
            {
                // Record all our data items to be the live ECU data items
                if(errorContainer == null && (_availableDataItems.Count > 0 || _allECUsDataItems.Count > 0))
                {
                    // Found items, either flat or per ECU, are published as database items.
                    LiveItemSelectionMode = LiveItemSelectionType.DBCreatedItems;
                    SendNewLiveDataList();
                }
                else if(errorContainer == null && 
                        _allECUsDataItems.Count == 0 && _availableDataItems.Count == 0 &&
                        CanSupportManualLiveData)
                {
                    // Manual mode is chosen only when nothing at all was found and the services
                    // allow manual items; otherwise no list is sent.
                    LiveItemSelectionMode = LiveItemSelectionType.ManuallyCreatedItems;
                    SendNewLiveDataList();
                }
            }

            return errorContainer;
        }

        /// <summary>
        /// Runs on the thread started by TabSelected. Every available item is read once. On success
        /// only items whose DataValid stayed true are kept, and on failure the available list
        /// becomes empty.
        /// </summary>
        private void CheckLiveItems()
        {
            //Ask services to start polling the descriptions of items requested for polling.
            Error error = ReadLiveItems(_availableDataItems);

            //Record all our data items to be the live ECU data items
            List<LiveDataItem> items = new List<LiveDataItem>();

            if(error == null)
            {
                items.AddRange(from item in _availableDataItems where item.DataValid select item);
            }
            _availableDataItems = items;
            
            // On failure the list is still published when per-ECU items exist, since the available
            // list is empty then.
            if(error == null || _availableDataItems.Count > 0 || _allECUsDataItems.Count > 0)
            {
                SendNewLiveDataList();
            }
        }

        /// <summary>
        /// Reads LiveDataItems from Database, abort will occur if vehicle communications does not support 
        /// the service required for reading these items
        /// </summary>
        /// <returns>Null for success</returns>
        private Error ObtainLiveDataList()
        {
            // Per-ECU failures don't stop the loop. Items from the other ECUs are kept, and only
            // the last failure is returned.
            Error errorContainer = null;
            /* Obtain all the live data items for all supported libraries */
            List<LiveDataItem> dataItems = new List<LiveDataItem>();
            foreach (var kvp in _database.GetEcus(ECUID))
            {
                try
                {
                    dataItems.AddRange(_database.GetEcuLiveItems(kvp.Value));
                }
                catch (Exception excp)
                {
                    errorContainer = new Error(excp, ErrorLevel.NonCritical, ErrorNumberType.AppLayerLiveData, "Unable to Obtain Live Data List");
                }
            }
            
            foreach (LiveDataItem dataItem in dataItems)
            {
                // Items are keyed by the hash of their UID. The first item with a given hash wins,
                // and nothing is removed until Reset(true).
                int itemHash = dataItem.UID.GetHashCode();

                if (!_allDataItems.ContainsKey(itemHash))
                {
                    ThreeGDataType type = (ThreeGDataType)dataItem.ThreeGDataType;

                    // Only items flagged ArrayValue or with type 0 are kept in the dictionary.
                    if (EnumUtil.HasFlag(type, ThreeGDataType.ArrayValue)
                        || type == 0) //unknown in legacy
                    {
                        _allDataItems.Add(itemHash, dataItem);
                    }
                }
            }
            return(errorContainer);
        }

        /// <summary>
        /// Read only the EOBD supported PIDs
        /// </summary>
        private Error ObtainEOBDSupportedLiveDataItems()
        {
            // Failure to obtain the ECU system falls back to offering every database item, and
            // that error is returned.
            Error errorContainer = null;
            try
            {
                errorContainer = ObtainECUSystem();
                if (errorContainer == null)
                {
                    /* Perform mode 1, PID 0x00 */
                    if (_database.GetMnemonicFromECUId(_ecuId).Contains("SYSTEM_EOBD"))
                    {
                        // SYSTEM_EOBD ECUs fill _allECUsDataItems keyed by ECU address, while
                        // other ECUs narrow _availableDataItems directly.
                        _allEOBDDataItems = EOBDUIDContainer.AttachPidReliance(_allDataItems);
                        errorContainer = _ecuSystem.Services.ObtainSupportedAllLiveDataItems(0x01, _allEOBDDataItems, _allDataItems, ref _allECUsDataItems);
                    }
                    else
                    {
                        _allEOBDDataItems = EOBDUIDContainer.GetEOBDDataItems(0x01);
                        errorContainer = _ecuSystem.Services.ObtainSupportedLiveDataItems(0x01, ref _availableDataItems, _allEOBDDataItems, _allDataItems);
                    }
                }
                else
                {
                    _availableDataItems = new List<LiveDataItem>(_allDataItems.Values);
                }
            }
            catch (Exception excp)
            {
                // Exceptions become NonCritical errors, and the available list keeps whatever it
                // held when the exception was thrown.
                errorContainer = new Error(excp, ErrorLevel.NonCritical, ErrorNumberType.AppLayerLiveData, "Unable to Obtain EOBD supported PID List");
            }
            return errorContainer;
        }

        /// <summary>
        /// Perform check on data items by obtaining those supported
        /// </summary>
        private Error ObtainServiceSupportedLiveDataItems()
        {
            try
            {
                // Two steps: a variant query whose non-empty response replaces the available list
                // from the database, then the services filter that list against _allDataItems.
                // Only the second step's Error is returned.
                Error errorContainer = ObtainECUSystem();
                if (errorContainer == null)
                {
                    string response;
                    errorContainer = _ecuSystem.Services.ObtainServiceSupportLiveDataItemsVariant(out response);
                    if (errorContainer == null && !String.IsNullOrEmpty(response))
                    {
                        _availableDataItems = _database.GetEcuServiceSupportLiveItems(_ecuId, response);
                    }

                    errorContainer = _ecuSystem.Services.ObtainServiceSupportedLiveDataItems(ref _availableDataItems, _allDataItems);
                }
                return errorContainer;
            }
            catch (Exception excp)
            {
                return new Error(excp, ErrorLevel.NonCritical, ErrorNumberType.AppLayerLiveData, "Unable to Obtain Supported Live Data List");
            }
        }

        /// <summary>
        /// Method used to populate the UI Live Item list
        /// </summary>
        private void SendNewLiveDataList()
        {
            // With per-ECU items, the lowest address becomes current and its list object is shared
            // as the available list. Example: keys 24 and 16 sort to [16, 24], so ECU 16's items
            // are shown and both addresses are sent to AppLayerAvailableECUsEvent.
            if (_allECUsDataItems.Count > 0)
            {
                List<int> ecuAddresses = new List<int>(_allECUsDataItems.Keys);
                ecuAddresses.Sort(OrderByInt);
                _appLayerEcuAddress = ecuAddresses[0];
                _availableDataItems = _allECUsDataItems[ecuAddresses[0]];
                if (AppLayerAvailableECUsEvent != null) { AppLayerAvailableECUsEvent(this, new AvailableECUsEventArgs(ecuAddresses)); }
            }

            LiveDataListEventArgs args = new LiveDataListEventArgs();
            args.DataItems = _availableDataItems;
            if (_newLiveDataListEvent != null) { _newLiveDataListEvent(this, args); }
        }

        /// <summary>
        /// Plain three-way comparison without subtraction, so extreme values such as int.MinValue
        /// against 1 still give -1.
        /// </summary>
        protected static int OrderByInt(int x, int y)
        {
            if (x == y)
            {
                return 0;
            }
            return (x > y) ? 1 : -1;
        }
        #endregion

        #region Service Event Handlers
        /// <summary>
        /// Unless handling reports NoActionRequired, a running session is stopped and started again
        /// with the requested items, ending in RtdPending until the next update arrives.
        /// </summary>
        protected override void EcuSystem_CommsErrorEvent(Object sender, ErrorEventArgs e)
        {
            // Pause data items
            _ecuSystem.Services.PauseReadDataItems();

            // Handle and suspend comms if required
            if (HandleError(e.ErrorEventData.ErrorContainer) != ErrorHandlingReturnStatus.NoActionRequired)
            {
                // Attempt to resume data items
                if (_state == RealTimeModelState.RtdRunning)
                {
                    //these two methods re-register for data item updates which will have been released upon pause
                    StopReadingItems();
                    StartReadingItems(requestedDataItems);
                }
                else
                {
                    StopReadingItems();
                }
            }
        }

        private void _ehmInstance_ErrorEvent(object sender, ErrorEventArgs e)
        {
        }

        private void _ehmInstance_ErrorNotificationEvent(object sender, ErrorEventArgs e)
        {
        }

        private void _hubAccess__messagesUpdated(Object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId hubAccessId in e._data.Keys)
            {
            }
        }
        #endregion

        #region AppLayerModelBase abstract/virtual function implementations
        public override Error TabSelected()
        {
            // Only ECUs configured with CheckLiveItems verify items against the ECU, and only once
            // while the hub flag is set.
            if (Convert.ToBoolean(_database.GetECUConfigValue(_ecuId, "CurrentDefault", "CheckLiveItems")))
            {
                if (!CheckIfCheckLiveItemsSetOnHub())
                {
                    SetCheckLiveItemsOnHub(true);

                    // Start new thread on tab selection event to monitor live items supported on ECU 
                    Thread thread = new Thread(CheckLiveItems);
                    // The check runs on its own thread so tab selection returns at once; its
                    // result arrives through _newLiveDataListEvent.
                    thread.Start();
                }
            }

            return null;
        }

        public override Error TabDeselected()
        {
            return null;
        }
        #endregion

        #region IRealTimeModel Functions
        public Error InitialiseStartReadDataItems(List<LiveDataItem> dataItems)
        {
            // Fails early with ObtainECUSystem's error before anything is passed to the services.
            Error rv = ObtainECUSystem();
            if (rv != null)
            {
                return rv;
            }

            return _ecuSystem.Services.InitialiseStartReadDataItems(dataItems);
        }

        public Error ProcessLiveDataItems()
        {
            //Obtain the ECU system
            Error rv = ObtainECUSystem();
            if (rv != null)
            {
                return rv;
            }

            //Register this class to the services live data update event
            _ecuSystem.Services.LiveDataUpdateEvent += Services_LiveDataUpdateEvent;

            // The subscription lasts only for this services call, so updates raised during it
            // reach Services_LiveDataUpdateEvent.
            rv = _ecuSystem.Services.ProcessLiveDataItems();

            //Unregister this class to the services live data update event
            _ecuSystem.Services.LiveDataUpdateEvent -= Services_LiveDataUpdateEvent;

            return rv;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// RTD decode the data obtained from the services and storing the data model
        /// </summary>
        protected virtual void Services_LiveDataUpdateEvent(object obj, LiveDataUpdateEventArgs e)
        {
            // Updates without an item list are ignored.
            if (e.DataItems != null)
            {
                foreach (LiveDataItem item in e.DataItems)
                {
                    // Triggers are checked only for items without an error.
                    if (item.ErrorContainer == null && _triggerManager.ItemHasTriggered(item) && ItemTriggeredEvent != null)
                    {
                        ItemTriggeredEvent(this, new LiveDataItemEventArgs(item));
                    }
                }

                bool isAftermarketProduct = false;
                // An absent IsAftermarketProduct setting counts as false.
                if (ConfigurationSettings.AppSettings.ContainsKey("IsAftermarketProduct"))
                {
                    isAftermarketProduct = Convert.ToBoolean(ConfigurationSettings.AppSettings["IsAftermarketProduct"]);
                }

                /* If we have no valid data or get a -ve response in scan mode, stop */
                if (!isAftermarketProduct && !e.ValidData && LiveItemSelectionMode == LiveItemSelectionType.DBCreatedItems)
                {
                    _ecuSystem.Services.LiveDataUpdateEvent -= Services_LiveDataUpdateEvent;
                    _ecuSystem.Services.StopReadDataItems();
                    _savedDataModel.StoreCachedData = false;
                    // The first item's error stands for the whole batch when deciding whether to
                    // retry.
                    if (TryHandleError(e.DataItems[0].ErrorContainer))
                    {
                        // The state is set without notification here, since
                        // ResumeReadingItemsAfterError moves it on to RtdPending straight away.
                        _state = RealTimeModelState.RtdIdle;
                        ResumeReadingItemsAfterError(requestedDataItems);
                    }
                    else
                    {
                        // When no retry is allowed, the model is reset without clearing its caches
                        // and then left in RtdIdle.
                        ResetUICriticalError();
                        ChangeModelState(RealTimeModelState.RtdIdle);
                    }
                    return;
                }

                // Invalid data that didn't stop polling (aftermarket product or manual items) goes
                // to the session manager and is still published and cached.
                if (!e.ValidData)
                {
                    _sessionMgr.EvaluateAndResetEcuSystemState(_ecuSystem, e.DataItems[0].ErrorContainer);
                }

                LiveDataListEventArgs args = new LiveDataListEventArgs() { DataItems = e.DataItems };
                OnLiveDataUpdate(args);

                // Every accepted batch is passed to the saved data cache after listeners have been
                // notified.
                _savedDataModel.AddDataToCache(e.DataItems);

                // The first update after StartReadingItems promotes RtdPending to RtdRunning,
                // which enables pausing.
                if (_state == RealTimeModelState.RtdPending)
                {
                    ChangeModelState(RealTimeModelState.RtdRunning);
                }
            }
        }

        /// <summary>
        /// Virtual so derived models can change how updates are published.
        /// </summary>
        protected virtual void OnLiveDataUpdate(LiveDataListEventArgs e)
        {
            if (_liveDataUpdateEvent != null)
            {
                _liveDataUpdateEvent(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Creates a live data item from a source object.
        /// </summary>
        public delegate LiveDataItem LiveItemFactory(object src);
    }
}
