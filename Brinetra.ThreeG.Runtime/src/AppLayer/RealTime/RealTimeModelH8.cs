/*
 * Adapts the scan tool's live data, reached through the shared H8Model.Instance, to
 * IRealTimeModel. Each tool item gets its own LiveDataItem wrapper, held in _h8Items. Selected
 * wrappers move between the available and requested lists. A state machine (Idle, RtdIdle,
 * RtdRunning, ReplayIdle, ReplayRunning) sets the Can* properties that gate each public call, and
 * state changes go through ChangeModelState. Live readings arrive through H8Model events; they are
 * written into the matching requested wrapper, optionally cached by the saved-data model and
 * checked against triggers. Replay loads saved samples into two parallel lists that a thread-pool
 * timer steps through at the replay-speed interval.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Xml.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// Live-data model for the handheld scan tool. Items come from the tool's live data menu
    /// through the shared H8Model; readings are recorded, saved and replayed as CSV files (or an
    /// XML stream) by the legacy saved-data model, under this model's data directory.
    /// </summary>
    public class RealTimeModelH8 : AppLayerModelBaseH8, IRealTimeModel
    {
        /// <summary>
        /// Holds both the cache of recorded readings and the opened file, including the sample
        /// position that replay, stop and the AtStart/AtEnd checks share.
        /// </summary>
        private readonly Legacy.SavedDataModel _savedDataModel = new Legacy.SavedDataModel();
        private readonly TriggerManager _triggerManager = new TriggerManager();
        /// <summary>
        /// Maps wrapper to tool item. It is only filled when the tool sends a new list, so replay
        /// wrappers are never in it.
        /// </summary>
        private readonly Dictionary<LiveDataItem, H8LiveDataItem> _h8Items = new Dictionary<LiveDataItem, H8LiveDataItem>();
        private List<LiveDataItem> _availableDataItems = new List<LiveDataItem>();
        private List<LiveDataItem> _requestedDataItems = new List<LiveDataItem>();
        /// <summary>
        /// Parallel to _replayH8Items: index i of one is index i of the other, and ReplayCallback
        /// relies on this.
        /// </summary>
        private List<LiveDataItem> _replayDataItems = new List<LiveDataItem>();
        private List<H8LiveDataItem> _replayH8Items = new List<H8LiveDataItem>();
        /// <summary>
        /// Cached result of the file scan. Null means SavedData rescans on its next get; saving and
        /// deleting set it back to null.
        /// </summary>
        private List<SavedDataFile> _files = null;
        private RealTimeModelState _state = RealTimeModelState.Idle;
        /// <summary>
        /// Cast to int, the ReplaySpeed value is the timer period in milliseconds.
        /// </summary>
        private ReplaySpeed _replayInterval = ReplaySpeed.NORMAL;
        /// <summary>
        /// Whether live readings are cached. The value reaches the saved-data model only while a
        /// session runs.
        /// </summary>
        private bool _storeLiveData = false;
        /// <summary>
        /// Created stopped (infinite due time and period); each Change call starts, retimes or
        /// stops replay.
        /// </summary>
        private readonly Timer _replayTimer;

        /// <summary>
        /// Raised once for each handled reading, carrying the whole requested list.
        /// </summary>
        public event EventHandler<LiveDataListEventArgs> _liveDataUpdateEvent;
        public event EventHandler<LiveDataListEventArgs> _newLiveDataListEvent;
        public event EventHandler<EventArgs> _savedDataReplayCompleteEvent;
        public event EventHandler<LiveDataListEventArgs> _savedDataUpdateEvent;
        public event EventHandler<LiveDataItemEventArgs> ItemTriggeredEvent;
        // The scan tool picks its own ECU, so this event is never raised.
        public event EventHandler<AvailableECUsEventArgs> AppLayerAvailableECUsEvent;

        public RealTimeModelH8()
        {
            _replayTimer = new Timer(ReplayCallback, null, Timeout.Infinite, Timeout.Infinite);
        }

        #region AppLayerModelBaseH8
        protected override void SubscribeToModelEvents()
        {
            // Handlers are added only when the flag shows no subscription yet, so a repeated call
            // does not add a second pair. The base call runs either way.
            if (!_subscribedToEvents)
            {
                H8Model.Instance._liveDataListChanged += new EventHandler<EventArgs>(Instance__liveDataListChanged);
                H8Model.Instance._liveDataReceived += new EventHandler<LiveDataEventArgs>(Instance__liveDataReceived);
            }
            base.SubscribeToModelEvents();
        }

        protected override void UnsubscribeFromModelEvents()
        {
            if (_subscribedToEvents)
            {
                // Removing with a new delegate instance works because delegates compare equal by
                // target and method.
                H8Model.Instance._liveDataListChanged -= new EventHandler<EventArgs>(Instance__liveDataListChanged);
                H8Model.Instance._liveDataReceived -= new EventHandler<LiveDataEventArgs>(Instance__liveDataReceived);
            }
            base.UnsubscribeFromModelEvents();
        }

        protected override void ActivateModel(bool activate)
        {
            // Deactivation does nothing here, and activation does nothing while the tool has no
            // live data menu.
            if (activate && CheckModelAvailable())
            {
                H8Model.Instance.LiveDataInitialize();
            }
        }

        protected override bool CheckModelAvailable()
        {
            return H8Model.Instance.LiveDataMenuAvailable;
        }

        protected override Error Reset()
        {
            // The replay timer is stopped before the replay and selection state is cleared.
            _replayTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _savedDataModel.Reset();
            _triggerManager.RemoveAllTriggers();
            _h8Items.Clear();
            // Replaced rather than cleared, so lists already handed out through the properties
            // keep their old contents.
            _availableDataItems = new List<LiveDataItem>();
            _requestedDataItems = new List<LiveDataItem>();
            _replayDataItems.Clear();
            _state = RealTimeModelState.Idle;
            return base.Reset();
        }

        public override void Dispose()
        {
            // The timer is disposed before the base is, so no replay callback is started
            // afterwards.
            _replayTimer.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// A new list from the tool drops any selection, as the tool itself does.
        /// </summary>
        void Instance__liveDataListChanged(object sender, EventArgs e)
        {
            // Every tool item gets a brand-new wrapper with a new Guid, so wrappers held from an
            // earlier list no longer map to anything.
            _h8Items.Clear();
            _requestedDataItems = new List<LiveDataItem>();
            _availableDataItems = new List<LiveDataItem>();
            foreach (H8LiveDataItem h8Item in H8Model.Instance.AvailableLiveDataItems)
            {
                LiveDataItem item = CreateLiveDataItem(h8Item);
                _h8Items.Add(item, h8Item);
                _availableDataItems.Add(item);
            }
            // Triggers are removed because they are keyed on the old wrappers.
            _triggerManager.RemoveAllTriggers();
            // Forces Idle whatever the state was, since the new list starts with nothing
            // requested.
            ChangeModelState(RealTimeModelState.Idle);

            if (_newLiveDataListEvent != null)
            {
                _newLiveDataListEvent(this, new LiveDataListEventArgs() { DataItems = _availableDataItems });
            }
        }

        void Instance__liveDataReceived(object sender, LiveDataEventArgs e)
        {
            // Searches the requested wrappers for the one mapped to this tool item. Readings for
            // items that are not requested are ignored.
            foreach (LiveDataItem item in _requestedDataItems)
            {
                if (_h8Items[item] == e.Item)
                {
                    SetValue(item, e.Item.Reading);
                    if (_storeLiveData)
                    {
                        // The tool item itself is cached, not its wrapper.
                        _savedDataModel.AddItemToCache(e.Item);
                    }
                    // ItemHasTriggered is evaluated first, so the trigger is checked even when
                    // nobody listens.
                    if (_triggerManager.ItemHasTriggered(item) && ItemTriggeredEvent != null)
                    {
                        ItemTriggeredEvent(this, new LiveDataItemEventArgs(item));
                    }
                    if (_liveDataUpdateEvent != null)
                    {
                        _liveDataUpdateEvent(this, new LiveDataListEventArgs() { DataItems = _requestedDataItems });
                    }
                    // At most one wrapper is updated per reading.
                    break;
                }
            }
        }
        #endregion

        #region Properties
        public bool AtReplayEnd
        {
            // With no file loaded the model counts as both at the start and at the end, so
            // CanStartReplay is false.
            get { return !_savedDataModel.FileLoaded || _savedDataModel.AtEnd; }
        }

        public bool AtReplayStart
        {
            get { return !_savedDataModel.FileLoaded || _savedDataModel.AtStart; }
        }

        public bool CanAddItems
        {
            // Needs a list from the tool and the tool's own consent, and is never allowed during
            // replay.
            get { return (_state == RealTimeModelState.Idle || _state == RealTimeModelState.RtdIdle || _state == RealTimeModelState.RtdRunning) && _availableDataItems.Count > 0 && H8Model.Instance.CanAddLiveDataItem; }
        }

        public bool CanAddManualItems
        {
            get { return false; }
        }

        public bool CanCloseFile
        {
            get { return _state == RealTimeModelState.ReplayIdle; }
        }

        public bool CanDeleteFile
        {
            // Deletion is allowed in the same states as opening a file: Idle or RtdIdle.
            get { return CanOpenFile; }
        }

        public bool CanFastForward
        {
            get { return _state == RealTimeModelState.ReplayRunning; }
        }

        public bool CanOpenFile
        {
            get { return _state == RealTimeModelState.Idle || _state == RealTimeModelState.RtdIdle; }
        }

        public bool CanPauseLiveData
        {
            get { return _state == RealTimeModelState.RtdRunning; }
        }

        public bool CanPauseReplay
        {
            get { return _state == RealTimeModelState.ReplayRunning; }
        }

        public bool CanRemoveItems
        {
            get { return (_state == RealTimeModelState.RtdIdle || _state == RealTimeModelState.RtdRunning) && _requestedDataItems.Count > 0; }
        }

        public bool CanRemoveManualItems
        {
            get { return false; }
        }

        public bool CanSaveLiveData
        {
            // Only a paused session with at least one cached sample can be saved.
            get { return _state == RealTimeModelState.RtdIdle && _savedDataModel.SampleCount > 0; }
        }

        public bool CanStartLiveData
        {
            get { return _state == RealTimeModelState.RtdIdle && H8Model.Instance.CanStartLiveData; }
        }

        public bool CanStartReplay
        {
            get { return _state == RealTimeModelState.ReplayIdle && !AtReplayEnd; }
        }

        public bool CanStopLiveData
        {
            // Stop is accepted while running or paused; StopLiveDataSession pauses a running
            // session first.
            get { return _state == RealTimeModelState.RtdIdle || _state == RealTimeModelState.RtdRunning; }
        }

        public bool CanStopReplay
        {
            // A paused replay already at its first sample has nothing to rewind, so stop is
            // refused there.
            get { return (_state == RealTimeModelState.ReplayIdle && !AtReplayStart) || _state == RealTimeModelState.ReplayRunning; }
        }

        public LiveItemSelectionType LiveItemSelectionMode
        {
            get { return LiveItemSelectionType.DBCreatedItems; }
        }

        public List<LiveDataItem> AvailableDataItems
        {
            get { return _availableDataItems; }
        }

        /// <summary>
        /// The scan tool has no item groups.
        /// </summary>
        public List<LiveItemGroup> Groups
        {
            // Returns a new empty list on every get.
            get { return new List<LiveItemGroup>(); }
        }

        public List<LiveDataItem> ReplayDataItems
        {
            get { return _replayDataItems; }
        }

        public ReplaySpeed ReplayRate
        {
            get { return _replayInterval; }
            set
            {
                // Only a real change acts. Example: going from NORMAL to FF1 during a run retimes
                // the timer at once, with the first tick one new interval away.
                if (value != _replayInterval)
                {
                    _replayInterval = value;
                    if (_state == RealTimeModelState.ReplayRunning)
                    {
                        _replayTimer.Change((int)_replayInterval, (int)_replayInterval);
                    }
                }
            }
        }

        public List<LiveDataItem> RequestedDataItems
        {
            get { return _requestedDataItems; }
        }

        public List<SavedDataFile> SavedData
        {
            // Scans DataDirectory on the first get after the cache was cleared, then returns the
            // same list.
            get { return _files ?? (_files = _savedDataModel.GetAvailableDataFiles(DataDirectory, true)); }
        }

        public RealTimeModelState State
        {
            get { return _state; }
        }

        public bool StoreData
        {
            get { return _storeLiveData; }
            set
            {
                // The value is always stored but only pushed to the saved-data model while
                // running. StartLiveDataSession applies it otherwise, and pausing turns caching
                // off.
                _storeLiveData = value;
                if (_state == RealTimeModelState.RtdRunning)
                {
                    _savedDataModel.StoreCachedData = value;
                }
            }
        }

        public int StoredSampleCount
        {
            get { return _savedDataModel.SampleCount; }
        }

        public bool IsECUSelected
        {
            get { return H8Model.Instance.EcuSelected; }
        }

        /// <summary>
        /// The scan tool's vehicle menus do not name a make to this model.
        /// </summary>
        public Manufacturer SelectedManufacturer
        {
            get { return Manufacturer.Unset; }
        }
        #endregion

        #region Live data
        public List<LiveDataItem> AddRequestItems(List<LiveDataItem> dataItems)
        {
            List<LiveDataItem> itemsMoved = new List<LiveDataItem>();
            // A null or empty list returns an empty result and makes no tool call.
            if (dataItems != null && dataItems.Count > 0)
            {
                // The tool is told first, and only about wrappers it knows; then the lists are
                // moved.
                H8Model.Instance.LiveDataSelect(ToH8Items(dataItems));
                // The result holds only the wrappers that were actually in the available list.
                itemsMoved = SwitchItems(dataItems, _availableDataItems, _requestedDataItems);
                UpdateRequestState();
            }
            return itemsMoved;
        }

        public List<LiveDataItem> RemoveRequestItems(List<LiveDataItem> dataItems)
        {
            List<LiveDataItem> itemsMoved = new List<LiveDataItem>();
            if (dataItems != null && dataItems.Count > 0)
            {
                H8Model.Instance.LiveDataDeselect(ToH8Items(dataItems));
                itemsMoved = SwitchItems(dataItems, _requestedDataItems, _availableDataItems);
                // Triggers are removed only for the wrappers that actually moved.
                _triggerManager.RemoveTrigger(itemsMoved);
                UpdateRequestState();
            }
            return itemsMoved;
        }

        public void RemoveAllRequestItems()
        {
            // A copy is passed because RemoveRequestItems changes _requestedDataItems while it
            // iterates its argument.
            RemoveRequestItems(new List<LiveDataItem>(_requestedDataItems));
            // Clears every trigger, including any set on wrappers that were not requested.
            _triggerManager.RemoveAllTriggers();
        }

        public Error StartLiveDataSession()
        {
            // Unlike pause, stop and save, a refused start returns an Error instead of throwing.
            if (!CanStartLiveData)
            {
                return new Error(new Exception("Unable to Start Live Data - Model State Incorrect (see CanStartLiveData)"),
                    ErrorLevel.Severe, ErrorNumberType.AppLayerErrorStart, "Unable to Start Live Data Session");
            }

            H8Model.Instance.LiveDataStart();
            // Applies the StoreData choice at session start.
            _savedDataModel.StoreCachedData = _storeLiveData;
            ChangeModelState(RealTimeModelState.RtdRunning);
            return null;
        }

        public void PauseLiveDataSession()
        {
            if (!CanPauseLiveData)
            {
                throw new Exception("Unable to Pause Live Data - Model State Incorrect (see CanPauseLiveData)");
            }

            H8Model.Instance.LiveDataStop();
            // Caching is switched off while paused, so no samples are added.
            _savedDataModel.StoreCachedData = false;
            ChangeModelState(RealTimeModelState.RtdIdle);
        }

        public void StopLiveDataSession()
        {
            if (!CanStopLiveData)
            {
                throw new Exception("Unable to Stop Live Data - Model State Incorrect (see CanStopLiveData)");
            }

            // A running session is paused first, so the tool stops streaming and the state ends as
            // RtdIdle with the items still requested.
            if (_state == RealTimeModelState.RtdRunning)
            {
                PauseLiveDataSession();
            }
            // Values are blanked so the form shows no stale readings.
            foreach (LiveDataItem item in _requestedDataItems)
            {
                item.StringValue = string.Empty;
                item.DataValid = false;
            }
            // Recorded samples are dropped, so CanSaveLiveData is false until a new session caches
            // more.
            _savedDataModel.Reset();
        }

        public bool SaveLiveDataSession(string sessionTitle)
        {
            if (!CanSaveLiveData)
            {
                throw new Exception("Unable to Save Live Data - Model State Incorrect (see CanSaveLiveData)");
            }

            // Saves as CSV under DataDirectory.
            bool saved = _savedDataModel.SaveDataFile(FileType.CSV, sessionTitle, DataDirectory, string.Empty);
            if (saved)
            {
                // Clears the cached list so the new file appears on the next SavedData get.
                _files = null;
            }
            return saved;
        }

        /// <summary>
        /// The scan tool streams its items; it has no one-off read.
        /// </summary>
        public Error ReadLiveItems(List<LiveDataItem> dataItems)
        {
            return null;
        }

        public void SelectGroup(LiveItemGroup group)
        {
        }

        public void UnselectGroup(LiveItemGroup group)
        {
        }

        public void UpdateSelectedECUsLiveItems(int ecu)
        {
        }

        public LiveDataItem CreateManualLiveDataItem(int requestValue, int liveItemNumber)
        {
            return null;
        }

        public Trigger GetTrigger(LiveDataItem item)
        {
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

        /// <summary>
        /// The recorded session as XML, in the 3G model's stream format; null with nothing to save.
        /// </summary>
        public XElement SerializeLiveDataAsXml()
        {
            // Returns null unless the session is paused with cached samples.
            return CanSaveLiveData ? _savedDataModel.SerializeDataAsXml() : null;
        }

        public bool OpenXmlData(XElement element)
        {
            // Shares OpenReplay with OpenFile; only the load step differs.
            return OpenReplay(() => _savedDataModel.DeserializeDataFromXml(element));
        }
        #endregion

        #region Saved data and replay
        public bool OpenFile(SavedDataFile file)
        {
            return OpenReplay(() => _savedDataModel.OpenSavedDataFile(file));
        }

        private bool OpenReplay(Func<List<H8LiveDataItem>> open)
        {
            bool rv = false;
            if (CanOpenFile)
            {
                // Drops the live selection (and tells the tool) before the replay data is loaded.
                RemoveAllRequestItems();
                _replayDataItems.Clear();
                // The wrappers are built in the same order as the loaded tool items, which keeps
                // the two replay lists parallel.
                _replayH8Items = open();
                foreach (H8LiveDataItem h8Item in _replayH8Items)
                {
                    _replayDataItems.Add(CreateLiveDataItem(h8Item));
                }

                // A file that yields no items returns false and leaves the model Idle; otherwise
                // the model becomes ReplayIdle.
                rv = _replayDataItems.Count > 0;
                ChangeModelState(rv ? RealTimeModelState.ReplayIdle : RealTimeModelState.Idle);
            }
            return rv;
        }

        public void CloseFile()
        {
            if (CanCloseFile)
            {
                _replayDataItems.Clear();
                // Closing the file resets AtReplayStart and AtReplayEnd to true.
                _savedDataModel.CloseSavedDataFile();
                ChangeModelState(RealTimeModelState.Idle);
            }
        }

        public void DeleteFile(SavedDataFile file)
        {
            if (CanDeleteFile)
            {
                _savedDataModel.DeleteSavedDataFile(file);
                // Clears the cached list so the deleted file disappears from SavedData.
                _files = null;
            }
        }

        public void StartReplay(ReplaySpeed speed)
        {
            if (!CanStartReplay)
            {
                throw new Exception("Unable to Start Replay - Model State Incorrect (see CanStartReplay)");
            }

            // The interval is set on the field, not through ReplayRate, so the timer is not
            // retimed here. The state is set before the timer starts so the immediate first tick
            // (due 0) sees ReplayRunning.
            _replayInterval = speed;
            ChangeModelState(RealTimeModelState.ReplayRunning);
            _replayTimer.Change(0, (int)_replayInterval);
        }

        public void FastForward()
        {
            if (CanFastForward)
            {
                // Cycles NORMAL → FF1 → FF2 → FF3, and any other value returns to NORMAL. The new
                // rate retimes the running timer through ReplayRate.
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
                        ReplayRate = ReplaySpeed.NORMAL;
                        break;
                }
                ChangeModelState(RealTimeModelState.ReplayRunning);
            }
        }

        public void PauseReplay()
        {
            if (CanPauseReplay)
            {
                // The sample position is kept, so StartReplay continues from here.
                _replayTimer.Change(Timeout.Infinite, Timeout.Infinite);
                ChangeModelState(RealTimeModelState.ReplayIdle);
            }
        }

        public void StopReplay()
        {
            if (CanStopReplay)
            {
                _replayTimer.Change(Timeout.Infinite, Timeout.Infinite);
                // Rewinds the saved-data model to the first sample.
                _savedDataModel.ResetSamplePoint();
                ChangeModelState(RealTimeModelState.ReplayIdle);
            }
        }

        /// <summary>
        /// Shows the next recorded sample; at the last one the replay stops and says so.
        /// </summary>
        private void ReplayCallback(object state)
        {
            // Thread-pool timer callbacks can overlap when one outlasts the period; the lock runs
            // them one at a time.
            lock (_replayTimer)
            {
                // A tick queued before a pause or stop leaves without reading a sample.
                if (_state != RealTimeModelState.ReplayRunning)
                {
                    return;
                }

                // GetNextSample writes the next readings into _replayH8Items. On false the
                // wrappers keep their values and no update is raised.
                if (_savedDataModel.GetNextSample(_replayH8Items))
                {
                    for (int i = 0; i < _replayH8Items.Count; i++)
                    {
                        SetValue(_replayDataItems[i], _replayH8Items[i].Reading);
                    }
                    if (_savedDataUpdateEvent != null)
                    {
                        _savedDataUpdateEvent(this, new LiveDataListEventArgs() { DataItems = _replayDataItems });
                    }
                }

                // Checked after each step, so the last sample is shown before the timer stops and
                // completion is raised.
                if (_savedDataModel.AtEnd)
                {
                    _replayTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    ChangeModelState(RealTimeModelState.ReplayIdle);
                    if (_savedDataReplayCompleteEvent != null)
                    {
                        _savedDataReplayCompleteEvent(this, new EventArgs());
                    }
                }
            }
        }
        #endregion

        #region Helpers
        private static LiveDataItem CreateLiveDataItem(H8LiveDataItem h8Item)
        {
            LiveDataItem item = new LiveDataItem();
            // A new Guid on every call, so the same tool item gets a new identity after each list
            // change or replay open.
            item.UID = Guid.NewGuid();
            // The mnemonic is the tool item's UniqueId in invariant culture.
            item.Mnemonic = h8Item.UniqueId.ToString(CultureInfo.InvariantCulture);
            item.ShortDescription = h8Item.Title;
            SetValue(item, h8Item.Reading);
            return item;
        }

        /// <summary>
        /// A reading with units is a number; any other reading is shown as text.
        /// </summary>
        private static void SetValue(LiveDataItem item, LiveDataReading reading)
        {
            double value;
            item.StringValue = reading.Value;
            // Numeric only when the reading is analogue and parses as an invariant float. Example:
            // an analogue "12.50" is a number, while "OPEN" is text.
            item.IsString = !(reading.IsAnalogue && double.TryParse(reading.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value));
            // Empty units leave whatever units the item already had.
            if (reading.Units.Length > 0)
            {
                item.Units = reading.Units;
            }
            if (!item.IsString)
            {
                // Cannot fail here, because the same text and culture just passed TryParse.
                item.ScaledValue = double.Parse(reading.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                int point = reading.Value.IndexOf('.');
                // Example: "12.50" has its point at index 2 and length 5, so it has 5 - 2 - 1 = 2
                // decimal places; "300" has 0.
                item.DecimalPlaces = point < 0 ? 0 : reading.Value.Length - point - 1;
            }
            // An empty reading marks the item invalid, whether it is text or a number.
            item.DataValid = reading.Value.Length > 0;
        }

        private List<H8LiveDataItem> ToH8Items(List<LiveDataItem> dataItems)
        {
            List<H8LiveDataItem> h8Items = new List<H8LiveDataItem>();
            foreach (LiveDataItem item in dataItems)
            {
                H8LiveDataItem h8Item;
                // Wrappers without a mapping (replay wrappers, or wrappers from an earlier list)
                // are skipped.
                if (_h8Items.TryGetValue(item, out h8Item))
                {
                    h8Items.Add(h8Item);
                }
            }
            return h8Items;
        }

        private static List<LiveDataItem> SwitchItems(List<LiveDataItem> items, List<LiveDataItem> from, List<LiveDataItem> to)
        {
            List<LiveDataItem> moved = new List<LiveDataItem>();
            foreach (LiveDataItem item in items)
            {
                // Only items present in the source list move; an item listed twice moves once
                // unless the source holds it twice.
                if (from.Remove(item))
                {
                    to.Add(item);
                    moved.Add(item);
                }
            }
            return moved;
        }

        private void UpdateRequestState()
        {
            // Outside a run, the state follows the selection. Example: adding the first item goes
            // from Idle to RtdIdle, and removing the last goes from RtdIdle to Idle.
            if (_state == RealTimeModelState.Idle || _state == RealTimeModelState.RtdIdle)
            {
                ChangeModelState(_requestedDataItems.Count > 0 ? RealTimeModelState.RtdIdle : RealTimeModelState.Idle);
            }
            else if (_state == RealTimeModelState.RtdRunning && _requestedDataItems.Count == 0)
            {
                // The tool stops streaming when its last item is deselected.
                _savedDataModel.StoreCachedData = false;
                ChangeModelState(RealTimeModelState.Idle);
            }
        }

        private void ChangeModelState(RealTimeModelState state)
        {
            // No event is raised when the state does not change.
            if (_state != state)
            {
                _state = state;
                RaiseModelStateChanged();
            }
        }
        #endregion
    }
}
