/*
 * Presents two live-data engines, a RealTimeModel and a RealTimeModelH8, behind one IRealTimeModel
 * and forwards each call to whichever engine is current. The constructor subscribes to both
 * engines' events and re-raises them as this object. It also listens to the shared hub, which
 * picks the current engine from the published AppModelLayer value. When no engine is current, most
 * members return neutral defaults or do nothing. A few members act on both engines regardless
 * (saved-file lists, DeleteFile, TabSelected, TabDeselected, Dispose), and OpenFile, OpenXmlData
 * and SystemShutdown fall back to a chosen engine.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.CommsFramework;
using System.Xml.Linq;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Hub;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// Both engines are created and wired for the object's whole life; switching engines only
    /// changes which one receives calls, never which one is listened to.
    /// </summary>
    public class CompositeRealTimeModel : IRealTimeModel
    {
        /// <summary>
        /// Engine used when the hub publishes AppModelLayer.ThreeG; it is also the fallback for
        /// OpenXmlData, SystemShutdown and OpenFile on paths without the H8 marker.
        /// </summary>
        private RealTimeModel _threeGRealTimeModel = new RealTimeModel();
        /// <summary>
        /// Engine used when the hub publishes AppModelLayer.H8, or when OpenFile sees a directory
        /// containing "RealTimeModelH8" while no engine is current.
        /// </summary>
        private RealTimeModelH8 _h8RealTimeModel = new RealTimeModelH8();
        /// <summary>
        /// Null until the hub publishes a layer or OpenFile/OpenXmlData picks an engine; while
        /// null, every forwarding member takes its default branch.
        /// </summary>
        private IRealTimeModel _currentModel = null;
        /// <summary>
        /// Taken from the hub singleton at construction, so the hub's subscription list holds a
        /// reference to this object until Dispose removes it.
        /// </summary>
        private IHubAccess _hub = Hub.Instance;

        /// <summary>
        /// The handlers forward no matter which engine raised the event, so events from the engine
        /// that is not current still reach this object's listeners.
        /// </summary>
        public CompositeRealTimeModel() : base()
        {
            _threeGRealTimeModel.ModelReset += new EventHandler<EventArgs>(_threeGRealTimeModel_ModelReset);
            _threeGRealTimeModel.ModelStateChanged += new EventHandler<EventArgs>(_threeGRealTimeModel_ModelStateChanged);
            _threeGRealTimeModel.ListReceived += new EventHandler<AppLayer.AppLayerBase.ListReceivedEventArgs>(_threeGRealTimeModel_ListReceived);
            _threeGRealTimeModel.AppLayerFeedbackEvent += new EventHandler<Brinetra.ThreeG.DataTypes.Feedback.FeedbackEventArgs>(_threeGRealTimeModel_AppLayerFeedbackEvent);
            _threeGRealTimeModel.AppLayerCancelFeedbackEvent += new EventHandler<EventArgs>(_threeGRealTimeModel_AppLayerCancelFeedbackEvent);
            _threeGRealTimeModel.AppScreenModeChanged += new EventHandler<AppLayer.AppLayerBase.AppScreenModeEventArgs>(_threeGRealTimeModel_AppScreenModeChanged);
            _threeGRealTimeModel.EnableAttachedTab += new EventHandler<EventArgs>(_threeGRealTimeModel_EnableAttachedTab);
            _threeGRealTimeModel.DisableAttachedTab += new EventHandler<EventArgs>(_threeGRealTimeModel_DisableAttachedTab);
            _threeGRealTimeModel.ErrorEvent += new EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(_threeGRealTimeModel_ErrorEvent);
            _threeGRealTimeModel._liveDataUpdateEvent += new EventHandler<LiveDataListEventArgs>(_threeGRealTimeModel__liveDataUpdateEvent);
            _threeGRealTimeModel._newLiveDataListEvent += new EventHandler<LiveDataListEventArgs>(_threeGRealTimeModel__newLiveDataListEvent);
            _threeGRealTimeModel._savedDataReplayCompleteEvent += new EventHandler<EventArgs>(_threeGRealTimeModel__savedDataReplayCompleteEvent);
            _threeGRealTimeModel._savedDataUpdateEvent += new EventHandler<LiveDataListEventArgs>(_threeGRealTimeModel__savedDataUpdateEvent);
            _threeGRealTimeModel.ItemTriggeredEvent += new EventHandler<LiveDataItemEventArgs>(_threeGRealTimeModel_ItemTriggeredEvent);
            // Only the ThreeG engine's available-ECU event is wired; the H8 engine has no matching
            // subscription here.
            _threeGRealTimeModel.AppLayerAvailableECUsEvent += new EventHandler<AvailableECUsEventArgs>(_threeGRealTimeModel_AppLayerAvailableECUsEvent);

            _h8RealTimeModel.ModelReset += new EventHandler<EventArgs>(_h8RealTimeModel_ModelReset);
            _h8RealTimeModel.ModelStateChanged += new EventHandler<EventArgs>(_h8RealTimeModel_ModelStateChanged);
            _h8RealTimeModel.ListReceived += new EventHandler<AppLayer.AppLayerBase.ListReceivedEventArgs>(_h8RealTimeModel_ListReceived);
            _h8RealTimeModel.AppLayerFeedbackEvent += new EventHandler<Brinetra.ThreeG.DataTypes.Feedback.FeedbackEventArgs>(_h8RealTimeModel_AppLayerFeedbackEvent);
            _h8RealTimeModel.AppLayerCancelFeedbackEvent += new EventHandler<EventArgs>(_h8RealTimeModel_AppLayerCancelFeedbackEvent);
            _h8RealTimeModel.AppScreenModeChanged += new EventHandler<AppLayer.AppLayerBase.AppScreenModeEventArgs>(_h8RealTimeModel_AppScreenModeChanged);
            _h8RealTimeModel.EnableAttachedTab += new EventHandler<EventArgs>(_h8RealTimeModel_EnableAttachedTab);
            _h8RealTimeModel.DisableAttachedTab += new EventHandler<EventArgs>(_h8RealTimeModel_DisableAttachedTab);
            _h8RealTimeModel.ErrorEvent += new EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(_h8RealTimeModel_ErrorEvent);
            _h8RealTimeModel._liveDataUpdateEvent += new EventHandler<LiveDataListEventArgs>(_h8RealTimeModel__liveDataUpdateEvent);
            _h8RealTimeModel._newLiveDataListEvent += new EventHandler<LiveDataListEventArgs>(_h8RealTimeModel__newLiveDataListEvent);
            _h8RealTimeModel._savedDataReplayCompleteEvent += new EventHandler<EventArgs>(_h8RealTimeModel__savedDataReplayCompleteEvent);
            _h8RealTimeModel._savedDataUpdateEvent += new EventHandler<LiveDataListEventArgs>(_h8RealTimeModel__savedDataUpdateEvent);
            _h8RealTimeModel.ItemTriggeredEvent += new EventHandler<LiveDataItemEventArgs>(_h8RealTimeModel_ItemTriggeredEvent);
            // This subscription is the one Dispose removes; without that, the hub would keep
            // calling into this object after disposal.
            _hub._appModelLayerUpdated += new AppModelLayerUpdatedEventHandler(_hub__appModelLayerUpdated);
        }

        /// <summary>
        /// Switches the active engine when the hub publishes a new app model layer. The hub is a
        /// shared instance, so this object stays subscribed to it until Dispose.
        /// </summary>
        void _hub__appModelLayerUpdated(object obj, HubUpdateEventArgs e)
        {
            // A single hub update can carry several keys; every key except AppModelLayer is
            // ignored.
            foreach (HubAccessId key in e._data.Keys)
            {
                if (key == HubAccessId.AppModelLayer)
                {
                    // The value is unboxed directly, so anything other than a boxed AppModelLayer
                    // under this key throws InvalidCastException.
                    AppModelLayer updatedValue = (AppModelLayer)e._data[key];
                    IRealTimeModel newModel;

                    if (updatedValue == AppModelLayer.H8)
                    {
                        newModel = _h8RealTimeModel;
                    }
                    else if (updatedValue == AppModelLayer.ThreeG)
                    {
                        newModel = _threeGRealTimeModel;
                    }
                    else
                    {
                        // Any other layer value clears the current engine, and every member then
                        // answers with its no-engine default.
                        newModel = null;
                    }

                    // ModelReset fires only on a real change. For example, if H8 is published
                    // while the H8 engine is already current, nothing happens; if ThreeG is
                    // published next, the engine swaps and one reset is raised.
                    if (_currentModel != newModel)
                    {
                        this._currentModel = newModel;
                        if (ModelReset != null)
                        {
                            // Raised with this object as sender and fresh EventArgs, the same way
                            // the engines' own resets are forwarded, so listeners cannot tell a
                            // switch reset from an engine reset.
                            ModelReset(this, new EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each forwarding handler below replaces the engine as sender with this object and keeps
        /// the event args unchanged. The null check skips raising when nobody has subscribed.
        /// </summary>
        void _h8RealTimeModel_ItemTriggeredEvent(object sender, LiveDataItemEventArgs e)
        {
            if (ItemTriggeredEvent != null)
            {
                ItemTriggeredEvent(this, e);
            }
        }

        void _threeGRealTimeModel_ItemTriggeredEvent(object sender, LiveDataItemEventArgs e)
        {
            if (ItemTriggeredEvent != null)
            {
                ItemTriggeredEvent(this, e);
            }
        }

        void _h8RealTimeModel__savedDataUpdateEvent(object sender, LiveDataListEventArgs e)
        {
            if (_savedDataUpdateEvent != null)
            {
                _savedDataUpdateEvent(this, e);
            }
        }

        void _threeGRealTimeModel__savedDataUpdateEvent(object sender, LiveDataListEventArgs e)
        {
            if (_savedDataUpdateEvent != null)
            {
                _savedDataUpdateEvent(this, e);
            }
        }

        void _h8RealTimeModel__savedDataReplayCompleteEvent(object sender, EventArgs e)
        {
            if (_savedDataReplayCompleteEvent != null)
            {
                _savedDataReplayCompleteEvent(this, e);
            }
        }

        void _threeGRealTimeModel__savedDataReplayCompleteEvent(object sender, EventArgs e)
        {
            if (_savedDataReplayCompleteEvent != null)
            {
                _savedDataReplayCompleteEvent(this, e);
            }
        }

        void _h8RealTimeModel__newLiveDataListEvent(object sender, LiveDataListEventArgs e)
        {
            if (_newLiveDataListEvent != null)
            {
                _newLiveDataListEvent(this, e);
            }
        }

        void _threeGRealTimeModel__newLiveDataListEvent(object sender, LiveDataListEventArgs e)
        {
            if (_newLiveDataListEvent != null)
            {
                _newLiveDataListEvent(this, e);
            }
        }

        void _h8RealTimeModel__liveDataUpdateEvent(object sender, LiveDataListEventArgs e)
        {
            if (_liveDataUpdateEvent != null)
            {
                _liveDataUpdateEvent(this, e);
            }
        }

        void _threeGRealTimeModel__liveDataUpdateEvent(object sender, LiveDataListEventArgs e)
        {
            if (_liveDataUpdateEvent != null)
            {
                _liveDataUpdateEvent(this, e);
            }
        }

        /// <summary>
        /// State changes from either engine are forwarded even when that engine is not current, so
        /// listeners that read State afterwards get the current engine's state, which may not be
        /// the one that changed.
        /// </summary>
        void _threeGRealTimeModel_ModelStateChanged(object sender, EventArgs e)
        {
            if (ModelStateChanged != null)
            {
                ModelStateChanged(this, e);
            }
        }

        void _h8RealTimeModel_ModelStateChanged(object sender, EventArgs e)
        {
            if (ModelStateChanged != null)
            {
                ModelStateChanged(this, e);
            }
        }

        /// <summary>
        /// An engine's own reset is passed on unchanged, in addition to the resets raised by an
        /// engine switch.
        /// </summary>
        void _threeGRealTimeModel_ModelReset(object sender, EventArgs e)
        {
            if (ModelReset != null)
            {
                ModelReset(this, e);
            }
        }

        void _h8RealTimeModel_ModelReset(object sender, EventArgs e)
        {
            if (ModelReset != null)
            {
                ModelReset(this, e);
            }
        }

        void _threeGRealTimeModel_ListReceived(object sender, AppLayer.AppLayerBase.ListReceivedEventArgs e)
        {
            if (ListReceived != null)
            {
                ListReceived(this, e);
            }
        }

        void _h8RealTimeModel_ListReceived(object sender, AppLayer.AppLayerBase.ListReceivedEventArgs e)
        {
            if (ListReceived != null)
            {
                ListReceived(this, e);
            }
        }

        void _threeGRealTimeModel_ErrorEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
            if (ErrorEvent != null)
            {
                ErrorEvent(this, e);
            }
        }

        void _h8RealTimeModel_ErrorEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
            if (ErrorEvent != null)
            {
                ErrorEvent(this, e);
            }
        }

        void _threeGRealTimeModel_EnableAttachedTab(object sender, EventArgs e)
        {
            if (EnableAttachedTab != null)
            {
                EnableAttachedTab(this, e);
            }
        }

        void _h8RealTimeModel_EnableAttachedTab(object sender, EventArgs e)
        {
            if (EnableAttachedTab != null)
            {
                EnableAttachedTab(this, e);
            }
        }

        void _threeGRealTimeModel_DisableAttachedTab(object sender, EventArgs e)
        {
            if (DisableAttachedTab != null)
            {
                DisableAttachedTab(this, e);
            }
        }

        void _h8RealTimeModel_DisableAttachedTab(object sender, EventArgs e)
        {
            if (DisableAttachedTab != null)
            {
                DisableAttachedTab(this, e);
            }
        }

        void _threeGRealTimeModel_AppScreenModeChanged(object sender, AppLayerBase.AppScreenModeEventArgs e)
        {
            if (AppScreenModeChanged != null)
            {
                AppScreenModeChanged(this, e);
            }
        }

        void _h8RealTimeModel_AppScreenModeChanged(object sender, AppLayerBase.AppScreenModeEventArgs e)
        {
            if (AppScreenModeChanged != null)
            {
                AppScreenModeChanged(this, e);
            }
        }

        void _threeGRealTimeModel_AppLayerFeedbackEvent(object sender, Brinetra.ThreeG.DataTypes.Feedback.FeedbackEventArgs e)
        {
            if (AppLayerFeedbackEvent != null)
            {
                AppLayerFeedbackEvent(this, e);
            }
        }

        void _h8RealTimeModel_AppLayerFeedbackEvent(object sender, Brinetra.ThreeG.DataTypes.Feedback.FeedbackEventArgs e)
        {
            if (AppLayerFeedbackEvent != null)
            {
                AppLayerFeedbackEvent(this, e);
            }
        }

        void _threeGRealTimeModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            if (AppLayerCancelFeedbackEvent != null)
            {
                AppLayerCancelFeedbackEvent(this, e);
            }
        }

        void _h8RealTimeModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            if (AppLayerCancelFeedbackEvent != null)
            {
                AppLayerCancelFeedbackEvent(this, e);
            }
        }

        /// <summary>
        /// Only one ECU-list handler exists, for the ThreeG engine.
        /// </summary>
        void _threeGRealTimeModel_AppLayerAvailableECUsEvent(object sender, AvailableECUsEventArgs e)
        {
            if (AppLayerAvailableECUsEvent != null)
            {
                AppLayerAvailableECUsEvent(this, e);
            }
        }

        public Brinetra.ThreeG.DataTypes.Manufacturer SelectedManufacturer
        {
            // Reads the current engine, or returns the type's default when no engine is current.
            get { return this._currentModel != null ? this._currentModel.SelectedManufacturer : default(Brinetra.ThreeG.DataTypes.Manufacturer); }
        }

        public void UpdateSelectedECUsLiveItems(int ecu)
        {
            // Calls the current engine, if one is current.
            if (this._currentModel != null)
                this._currentModel.UpdateSelectedECUsLiveItems(ecu);
        }

        /// <summary>
        /// DBCreatedItems is the mode reported when no engine is current.
        /// </summary>
        public LiveItemSelectionType LiveItemSelectionMode
        {
            get
            {
                if (_currentModel != null)
                    return _currentModel.LiveItemSelectionMode;
                else
                    return LiveItemSelectionType.DBCreatedItems;
            }
        }
        /// <summary>
        /// The &amp;&amp; short-circuit makes each boolean property false when no engine is
        /// current, without touching the null field.
        /// </summary>
        public bool IsECUSelected
        {
            get { return (_currentModel != null) && _currentModel.IsECUSelected; }
        }
        public bool AtReplayEnd
        {
            get { return (_currentModel != null) && _currentModel.AtReplayEnd; }
        }

        public bool AtReplayStart
        {
            get { return (_currentModel != null) && _currentModel.AtReplayStart; }
        }

        public bool CanAddItems
        {
            get { return (_currentModel != null) && _currentModel.CanAddItems; }
        }

        public bool CanAddManualItems
        {
            get { return (_currentModel != null) && _currentModel.CanAddManualItems; }
        }

        public bool CanCloseFile
        {
            get { return (_currentModel != null) && _currentModel.CanCloseFile; }
        }

        /// <summary>
        /// With no engine, State reports Idle, so this reduces to whether the merged saved-data
        /// list is non-empty. For example, 2 ThreeG files and 0 H8 files give Count 2 and true.
        /// </summary>
        public bool CanDeleteFile
        {
            get
            {
                if (_currentModel != null)
                    return _currentModel.CanDeleteFile;

                // SavedData here comes from the no-engine branch, which gathers files from both
                // engines.
                return (State == RealTimeModelState.Idle || State == RealTimeModelState.RtdIdle) && SavedData.Count > 0;
            }
        }

        public bool CanFastForward
        {
            get { return (_currentModel != null) && _currentModel.CanFastForward; }
        }

        /// <summary>
        /// With no engine, opening is allowed whenever either engine has a saved file, matching
        /// what OpenFile can then route by directory.
        /// </summary>
        public bool CanOpenFile
        {
            get 
            {
                if (_currentModel != null)
                    return _currentModel.CanOpenFile;
                else
                    return SavedData != null && SavedData.Count > 0;
            }
        }

        public bool CanPauseLiveData
        {
            get { return (_currentModel != null) && _currentModel.CanPauseLiveData; }
        }

        public bool CanPauseReplay
        {
            get { return (_currentModel != null) && _currentModel.CanPauseReplay; }
        }

        public bool CanRemoveItems
        {
            get { return (_currentModel != null) && _currentModel.CanRemoveItems; }
        }

        public bool CanRemoveManualItems
        {
            get { return (_currentModel != null) && _currentModel.CanRemoveManualItems; }
        }

        public bool CanSaveLiveData
        {
            get { return (_currentModel != null) && _currentModel.CanSaveLiveData; }
        }

        public bool CanStartLiveData
        {
            get { return (_currentModel != null) && _currentModel.CanStartLiveData; }
        }

        public bool CanStartReplay
        {
            get { return (_currentModel != null) && _currentModel.CanStartReplay; }
        }

        public bool CanStopLiveData
        {
            get { return (_currentModel != null) && _currentModel.CanStopLiveData; }
        }

        public bool CanStopReplay
        {
            get { return (_currentModel != null) && _currentModel.CanStopReplay; }
        }

        /// <summary>
        /// A new empty list is built on every call with no engine, so items added to the returned
        /// list are not kept anywhere.
        /// </summary>
        public List<LiveDataItem> AvailableDataItems
        {
            get
            {
                if (_currentModel != null)
                    return _currentModel.AvailableDataItems;

                return new List<LiveDataItem>();
            }
        }

        public List<LiveItemGroup> Groups
        {
            get
            {
                if (_currentModel != null)
                    return _currentModel.Groups;

                return new List<LiveItemGroup>();
            }
        }

        public List<LiveDataItem> ReplayDataItems
        {
            get
            {
                if (_currentModel != null)
                    return _currentModel.ReplayDataItems;

                return new List<LiveDataItem>();
            }
        }

        /// <summary>
        /// NORMAL is reported with no engine, and values assigned then are dropped, so a rate set
        /// before an engine is chosen does not carry over.
        /// </summary>
        public ReplaySpeed ReplayRate
        {
            get 
            {
                if (_currentModel != null)
                    return _currentModel.ReplayRate;

                return ReplaySpeed.NORMAL;
            }
            set 
            {
                if (_currentModel != null)
                    _currentModel.ReplayRate = value;
            }
        }

        public List<LiveDataItem> RequestedDataItems
        {
            get
            {
                if (_currentModel != null)
                    return _currentModel.RequestedDataItems;

                return new List<LiveDataItem>();
            }
        }

        /// <summary>
        /// With an engine current, only that engine's files are returned; the merged list applies
        /// only while no engine is chosen.
        /// </summary>
        public List<SavedDataFile> SavedData
        {
            get
            {
                if (_currentModel != null)
                    return _currentModel.SavedData;
                else
                {
                    //Gather data from both apps if app layer isnt updated
                    List<SavedDataFile> savedCurrentModels = new List<SavedDataFile>();
                    // The ThreeG engine contributes through GetAllSavedData, while the H8 engine
                    // contributes through its SavedData property.
                    savedCurrentModels.AddRange(_threeGRealTimeModel.GetAllSavedData());
                    savedCurrentModels.AddRange(_h8RealTimeModel.SavedData);

                    return savedCurrentModels;
                }
            }
        }

        /// <summary>
        /// Always merges both engines, ThreeG files first, whatever engine is current, and builds a
        /// new list on each read.
        /// </summary>
        public List<SavedDataFile> SavedDataFullList
        {
            get
            {
                    List<SavedDataFile> savedDataFull = new List<SavedDataFile>();
                    savedDataFull.AddRange(_threeGRealTimeModel.GetAllSavedData());
                    savedDataFull.AddRange(_h8RealTimeModel.SavedData);

                    return savedDataFull;
            }
        }

        /// <summary>
        /// Idle is the no-engine state, which CanDeleteFile relies on when no engine is chosen.
        /// </summary>
        public RealTimeModelState State
        {
            get 
            {
                if (_currentModel != null)
                    return _currentModel.State;

                return RealTimeModelState.Idle;
            }
        }

        /// <summary>
        /// Reads false and ignores writes while no engine is current.
        /// </summary>
        public bool StoreData
        {
            get 
            {
                if (_currentModel != null)
                    return _currentModel.StoreData;

                return false;
            }
            set 
            {
                if (_currentModel != null)
                    _currentModel.StoreData = value;
            }
        }

        /// <summary>
        /// Zero with no engine.
        /// </summary>
        public int StoredSampleCount
        {
            get
            {
                if (_currentModel != null)
                    return _currentModel.StoredSampleCount;

                return 0;
            }
        }

        public void CloseFile()
        {
            if (_currentModel != null)
                _currentModel.CloseFile();
        }

        /// <summary>
        /// The file is passed to both engines whether or not one is current; each engine's
        /// DeleteFile decides what to do with a file from the other engine.
        /// </summary>
        public void DeleteFile(SavedDataFile file)
        {
            _threeGRealTimeModel.DeleteFile(file);
            _h8RealTimeModel.DeleteFile(file);
        }

        public List<LiveDataItem> AddRequestItems(List<LiveDataItem> dataItems)
        {
            if (_currentModel != null)
                return _currentModel.AddRequestItems(dataItems);

            return new List<LiveDataItem>();
        }

        public void FastForward()
        {
            if (_currentModel != null)
                _currentModel.FastForward();
        }

        /// <summary>
        /// With no engine, the target is chosen by the file's directory path and becomes current
        /// without raising ModelReset. A later hub update for the same layer then causes no reset
        /// either.
        /// </summary>
        public bool OpenFile(SavedDataFile file)
        {
            if (_currentModel != null)
                return _currentModel.OpenFile(file);
            else
            {
                // String.Contains is ordinal and case-sensitive, so "…/RealTimeModelH8/…" routes
                // to H8 while "…/realtimemodelh8/…" routes to ThreeG. A null file or a null
                // Directory throws NullReferenceException here.
                if (file.Directory.Contains("RealTimeModelH8"))
                {
                    // The engine is made current before OpenFile runs and stays current even if
                    // opening returns false.
                    _currentModel = _h8RealTimeModel;
                    return _h8RealTimeModel.OpenFile(file);
                }
                else
                {
                    _currentModel = _threeGRealTimeModel;
                    return _threeGRealTimeModel.OpenFile(file);
                }
            }
        }

        public void PauseLiveDataSession()
        {
            if (_currentModel != null)
                _currentModel.PauseLiveDataSession();
        }

        public void PauseReplay()
        {
            if (_currentModel != null)
                _currentModel.PauseReplay();
        }

        /// <summary>
        /// With no engine, null is returned, the same value an engine may return.
        /// </summary>
        public Brinetra.ThreeG.DataTypes.Errors.Error ReadLiveItems(List<LiveDataItem> dataItems)
        {
            if (_currentModel != null)
                return _currentModel.ReadLiveItems(dataItems);

            return null;
        }

        /// <summary>
        /// Does nothing when no engine is current.
        /// </summary>
        public void RemoveAllRequestItems()
        {
            if (_currentModel != null)
                _currentModel.RemoveAllRequestItems();

        }

        public List<LiveDataItem> RemoveRequestItems(List<LiveDataItem> dataItems)
        {
            if (_currentModel != null)
                return _currentModel.RemoveRequestItems(dataItems);

            return new List<LiveDataItem>();
        }

        /// <summary>
        /// False with no engine, and no title is stored.
        /// </summary>
        public bool SaveLiveDataSession(string sessionTitle)
        {
            if (_currentModel != null)
                return _currentModel.SaveLiveDataSession(sessionTitle);

            return false;
        }

        /// <summary>
        /// Null when no engine is current, so callers must handle a missing element.
        /// </summary>
        public XElement SerializeLiveDataAsXml()
        {
            if (_currentModel != null)
                return _currentModel.SerializeLiveDataAsXml();

            return null;
        }

        /// <summary>
        /// Unlike OpenFile, the XML content is not inspected: with no engine, the ThreeG engine
        /// always becomes current and receives the element.
        /// </summary>
        public bool OpenXmlData(XElement element)
        {
            if (_currentModel != null)
                return _currentModel.OpenXmlData(element);
            else
            {
                _currentModel = _threeGRealTimeModel;
                return _threeGRealTimeModel.OpenXmlData(element);
            }
        }

        public void SelectGroup(Brinetra.ThreeG.DataTypes.LiveItemGroup group)
        {
            if (_currentModel != null)
                _currentModel.SelectGroup(group);
        }

        public Brinetra.ThreeG.DataTypes.Errors.Error StartLiveDataSession()
        {
            if (_currentModel != null)
                return _currentModel.StartLiveDataSession();

            return null;
        }

        public void StartReplay(ReplaySpeed speed)
        {
            if (_currentModel != null)
                _currentModel.StartReplay(speed);
        }

        public void StopLiveDataSession()
        {
            if (_currentModel != null)
                _currentModel.StopLiveDataSession();
        }

        public void StopReplay()
        {
            if (_currentModel != null)
                _currentModel.StopReplay();
        }

        public void UnselectGroup(Brinetra.ThreeG.DataTypes.LiveItemGroup group)
        {
            if (_currentModel != null)
                _currentModel.UnselectGroup(group);
        }

        /// <summary>
        /// Null with no engine, so callers must check before using the item.
        /// </summary>
        public LiveDataItem CreateManualLiveDataItem(int requestValue, int liveItemNumber)
        {
            if (_currentModel!=null)
                return _currentModel.CreateManualLiveDataItem(requestValue, liveItemNumber);

            return null;
        }

        /// <summary>
        /// Unlike the other Error-returning members, this one reports the missing engine as an
        /// error instead of returning null.
        /// </summary>
        public Brinetra.ThreeG.DataTypes.Errors.Error ResetVCI()
        {
            Brinetra.ThreeG.DataTypes.Errors.Error retError = null;
            if (_currentModel != null)
            {
                retError = _currentModel.ResetVCI();
            }
            else
            {
                // The error carries no exception, an unspecified level and the current-model-null
                // number, so callers can tell this case from an engine-side failure.
                retError = new Brinetra.ThreeG.DataTypes.Errors.Error((Exception)null, Brinetra.ThreeG.DataTypes.Errors.ErrorLevel.Unspecified,
                    Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.RUNTIME_CRITICAL_REALTIMEMODEL_CURRENTMODELNULL, "Current Model is NUll", "");
            }
            return retError;
        }

        /// <summary>
        /// Returns null when no engine is current, the same value as an engine stop that reports no
        /// error.
        /// </summary>
        public Brinetra.ThreeG.DataTypes.Errors.Error StopVCI()
        {
            Brinetra.ThreeG.DataTypes.Errors.Error retError = null;
            if (_currentModel != null)
            {
                retError = _currentModel.StopVCI();
            }
            return retError;
        }

        /// <summary>
        /// With no engine, shutdown goes to the ThreeG engine instead of being skipped, so a
        /// shutdown request is never silently dropped.
        /// </summary>
        public Brinetra.ThreeG.DataTypes.Errors.Error SystemShutdown(bool confirmationRequired)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error retError = null;
            if (_currentModel != null)
            {
                retError = _currentModel.SystemShutdown(confirmationRequired);
            }
            else
            {
                retError = _threeGRealTimeModel.SystemShutdown(confirmationRequired);
            }
            return retError;
        }

        /// <summary>
        /// Both engines are always told, and the H8 call runs even when ThreeG returns an error.
        /// ThreeG's error wins; H8's is returned only when ThreeG's is null.
        /// </summary>
        public Error TabDeselected()
        {
            Error retError = null;
            Error h8Error = null;
            // Called on the ThreeG engine whether or not it is current.
            retError = _threeGRealTimeModel.TabDeselected();
            h8Error = _h8RealTimeModel.TabDeselected();
            if (retError != null)
                return retError;
            return h8Error;
        }

        /// <summary>
        /// Follows the same order and precedence as TabDeselected: both engines are notified, and
        /// ThreeG's error wins when both fail.
        /// </summary>
        public Error TabSelected()
        {
            Error retError = null;
            Error h8Error = null;
            retError = _threeGRealTimeModel.TabSelected();
            h8Error = _h8RealTimeModel.TabSelected();
            if (retError != null)
                return retError;
            return h8Error;
        }

        public Error MenuUpSelected()
        {
            Error retError = null;
            if (_currentModel != null)
            {
                retError = _currentModel.MenuUpSelected();
            }
            return retError;
        }

        public Error ListItemSelected(Brinetra.ThreeG.DataTypes.MenuItem3G menuOption)
        {
            Error retError = null;
            if (_currentModel != null)
            {
                retError = _currentModel.ListItemSelected(menuOption);
            }
            return retError;
        }

        /// <summary>
        /// Forwarded only to the current engine; with none, the response is dropped and null is
        /// returned.
        /// </summary>
        public Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response)
        {
            Error retError = null;
            if (_currentModel != null)
            {
                retError = _currentModel.ResponseSelected(feedbackIdentifier, response);
            }
            return retError;
        }

        /// <summary>
        /// Same as the two-argument overload, with extra response bytes passed through unchanged.
        /// </summary>
        public Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response, List<byte> responseData)
        {
            Error retError = null;
            if (_currentModel != null)
            {
                retError = _currentModel.ResponseSelected(feedbackIdentifier, response, responseData);
            }
            return retError;
        }

        /// <summary>
        /// Null when no engine is current, so triggers set earlier on an engine cannot be read
        /// until that engine is current again.
        /// </summary>
        public Trigger GetTrigger(LiveDataItem item)
        {
            if (_currentModel != null)
                return _currentModel.GetTrigger(item);

            return null;
        }

        /// <summary>
        /// Dropped while no engine is current.
        /// </summary>
        public void AddTrigger(LiveDataItem item, Trigger trigger)
        {
            if (_currentModel != null)
                _currentModel.AddTrigger(item, trigger);
        }

        public void RemoveTrigger(LiveDataItem item)
        {
            if (_currentModel != null)
                _currentModel.RemoveTrigger(item);
        }





        /// <summary>
        /// These events are raised only by the forwarding handlers above, plus ModelReset from the
        /// engine switch.
        /// </summary>
        public event EventHandler<LiveDataListEventArgs> _liveDataUpdateEvent;
        public event EventHandler<LiveDataListEventArgs> _newLiveDataListEvent;
        public event EventHandler<EventArgs> _savedDataReplayCompleteEvent;
        public event EventHandler<LiveDataListEventArgs> _savedDataUpdateEvent;
        public event EventHandler<EventArgs> AppLayerCancelFeedbackEvent;
        public event EventHandler<FeedbackEventArgs> AppLayerFeedbackEvent;
        public event EventHandler<AvailableECUsEventArgs> AppLayerAvailableECUsEvent;
        public event EventHandler<EventArgs> DisableAttachedTab;
        public event EventHandler<EventArgs> EnableAttachedTab;
        public event EventHandler<EventArgs> ModelStateChanged;
        /// <summary>
        /// Raised from three sources: either engine's own reset, and the hub-driven engine switch.
        /// </summary>
        public event EventHandler<EventArgs> ModelReset;
        public event EventHandler<ErrorEventArgs> ErrorEvent;
        public event EventHandler<AppLayer.AppLayerBase.ListReceivedEventArgs> ListReceived;
        public event EventHandler<AppLayer.AppLayerBase.AppScreenModeEventArgs> AppScreenModeChanged;
        public event EventHandler<LiveDataItemEventArgs> ItemTriggeredEvent;
        /// <summary>
        /// Uses the exact runtime type, so anything other than a RealTimeModelH8 instance counts as
        /// ThreeG. Since the field only ever holds one of the two engines, that maps one-to-one.
        /// </summary>
        public CurrentModelType ModelInUse
        {
            get
            {
                CurrentModelType type = CurrentModelType.Null;
                if (_currentModel != null)
                    type = _currentModel.GetType() == typeof(RealTimeModelH8) ? CurrentModelType.H8 : CurrentModelType.ThreeG;
                return type;
            }
        }


        /// <summary>
        /// Disposes both engines, whichever one is current, and removes the hub subscription made
        /// in the constructor.
        /// </summary>
        public void Dispose()
        {
            // A new delegate with the same target and method compares equal to the one added in
            // the constructor, so this removes that subscription.
            _hub._appModelLayerUpdated -= new AppModelLayerUpdatedEventHandler(_hub__appModelLayerUpdated);
            _threeGRealTimeModel.Dispose();
            _h8RealTimeModel.Dispose();
        }
    }



}
