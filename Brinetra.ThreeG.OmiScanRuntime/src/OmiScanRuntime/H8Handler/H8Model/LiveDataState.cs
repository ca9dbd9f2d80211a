/*
 * Manages live data for the H8 model. A full item list arrives, and items move between an
 * available set and a selected set. The selected items' line indexes are sent to the session to
 * start a stream. PerformOperation dispatches to Select, Deselect, Start and Stop. Readings come
 * back through LiveDataRead and are matched to selected items by index. Select and Deselect wrap
 * their list edits in Suspend and Resume, so a running stream is stopped, edited and restarted
 * with the new selection. Stopping is done by sending an empty selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    [SupportedOperations(H8Operations.LiveDataInitialise)]
    [SupportedOperations(H8Operations.LiveDataSelect)]
    [SupportedOperations(H8Operations.LiveDataDeselect)]
    [SupportedOperations(H8Operations.LiveDataStart)]
    [SupportedOperations(H8Operations.LiveDataStop)]
    class LiveDataState : H8StateBase, IH8State
    {
        LiveDataModelState _liveDataModelState;

        public override LiveDataModelState LiveDataModelState { get { return _liveDataModelState; } }

        public override bool CanStartLiveData
        {
            get
            {
                // Starting needs a stream that is not Running, at least one selected item and at
                // least one live data provider. Both Suspended and Stopped count as not running.
                if (_liveDataModelState != LiveDataModelState.Running && _selectedLiveItems.Count > 0 && _liveDataProviders.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public override bool CanStopLiveData
        {
            get
            {
                // Any state other than Stopped reports true, so a Suspended stream can also be
                // stopped. ExitState relies on this to decide whether to send a stop.
                if (_liveDataModelState == LiveDataModelState.Stopped)
                    return false;
                else
                    return true;
            }
        }

        public override bool CanAddLiveDataItem
        {
            get
            {
                // Adding needs room under LiveDataItemsSupported, an item left in the available
                // set and a provider. For example, with a limit of 4 and 4 items already selected,
                // this is false.
                if (_selectedLiveItems.Count < LiveDataItemsSupported && _availableLiveItems.Count > 0 && _liveDataProviders.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public override bool CanRemoveLiveDataItem
        {
            get
            {
                // Removal only needs a non-empty selection; the stream state is not checked.
                if (_selectedLiveItems.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public LiveDataState(H8Model h8Model, OmiScanSession session, H8StateBase state)
            : base(h8Model, session, state)
        {
            H8CurrentPosition = H8Position.InLiveData;
        }   

        void Select(List<H8LiveDataItem> items)
        {
            // A running stream is paused before the selected list changes, so Resume can restart
            // it with the larger selection.
            Suspend();
            
            foreach (H8LiveDataItem item in items)
            {
                // Items that are not in the available set are skipped, so an item passed twice or
                // already selected is not moved a second time.
                if (_availableLiveItems.Contains(item))
                {
                    _availableLiveItems.Remove(item);
                    _selectedLiveItems.Add(item);
                }
            }
            
            Resume();
            
            // The model is notified whether or not any item actually moved.
            H8ModelObject.SignalModelStateChanged();
        }

        void Deselect(List<H8LiveDataItem> items)
        {
            Suspend();

            foreach (H8LiveDataItem item in items)
            {
                if (_selectedLiveItems.Contains(item))
                {
                    _selectedLiveItems.Remove(item);
                    _availableLiveItems.Add(item);
                }
            }

            // If the last selected item was removed, the stream is stopped rather than resumed,
            // which turns Suspended into Stopped. If items remain, a suspended stream restarts
            // with the smaller selection.
            if (_selectedLiveItems.Count > 0)
            {
                Resume();
            }
            else
            {
                Stop(false);
            }

            H8ModelObject.SignalModelStateChanged();
        }

        void Start(bool notify)
        {
            // Each selected item's LCDLineIdx becomes a ushort in the request. Convert.ToUInt16
            // throws OverflowException for a value outside 0 to 65535.
            List<ushort> selectedList = new List<ushort>();

            foreach (H8LiveDataItem item in _selectedLiveItems)
            {
                selectedList.Add(Convert.ToUInt16(item.LCDLineIdx));
                
            }

            _omiScanSession.LiveDataSelect(selectedList);

            // Running is set as soon as the request is sent, without waiting for any reply.
            _liveDataModelState = LiveDataModelState.Running;

            if (notify)
            {
                H8ModelObject.SignalModelStateChanged();
            }
        }

        void Stop(bool notify)
        {
            // An empty selection list is what ends the stream.
            List<ushort> selectedList = new List<ushort>();

            _omiScanSession.LiveDataSelect(selectedList);

            _liveDataModelState = LiveDataModelState.Stopped;

            if (notify)
            {
                H8ModelObject.SignalModelStateChanged();
            }
        }

        /// <summary>
        /// Only a running stream is paused. Stop sets Stopped, and the next line overrides it with
        /// Suspended so that Resume knows to restart. A Stopped stream stays Stopped.
        /// </summary>
        void Suspend()
        {
            if (_liveDataModelState == LiveDataModelState.Running)
            {
                Stop(false);
                _liveDataModelState = LiveDataModelState.Suspended;
            }
        }

        /// <summary>
        /// Restarts only a suspended stream, without notifying, because Select and Deselect notify
        /// once at the end.
        /// </summary>
        void Resume()
        {
            if (_liveDataModelState == LiveDataModelState.Suspended)
            {
                Start(false);
            }
        }

        /// <summary>
        /// Compares a new list with the stored full list, first by count, then by LCDLineIdx at
        /// each position. For example, indexes 1,2,3 against 1,3,2 differ at position 1 and report
        /// a change. Titles and readings are not compared.
        /// </summary>
        bool LiveDataListChanged(List<H8LiveDataItem> liveDataItems)
        {
            bool changed = _allLiveDataItems.Count != liveDataItems.Count;

            if (!changed)
            {
                for (int i = 0; i < _allLiveDataItems.Count; i++)
                {
                    if (_allLiveDataItems[i].LCDLineIdx != liveDataItems[i].LCDLineIdx)
                    {
                        changed = true;
                        break;
                    }
                }
            }
            return changed;
        }

        protected override void ExitState()
        {
            // A stop is sent only if the stream is not already Stopped. All three lists are then
            // emptied, so the next entry starts from a newly received list.
            if (CanStopLiveData)
            {
                Stop(false);
            }

            _selectedLiveItems.Clear();
            _availableLiveItems.Clear();
            _allLiveDataItems.Clear();
        }

        public override void LiveDataListComplete(List<H8LiveDataItem> liveDataItems)
        {
            // A newly received list replaces everything: every item becomes available and any
            // earlier selection is dropped. The stream state itself is not changed here.
            _selectedLiveItems.Clear();
            _availableLiveItems.Clear();
            _allLiveDataItems.Clear();

            foreach (H8LiveDataItem item in liveDataItems)
            {
                _allLiveDataItems.Add(item);
                _availableLiveItems.Add(item);
            }
            // At this point the available list holds every received item, so the whole list is
            // logged.
            LiveDataLog(_availableLiveItems);
            H8ModelObject.SignalLiveDataListChanged();
            H8ModelObject.SignalModelStateChanged();
        }

        private void LiveDataLog(List<H8LiveDataItem> liveDataList)
        {
            StringBuilder builder = new StringBuilder("<" + "LiveDataItems" + ">" + "\n");
            foreach (H8LiveDataItem item in liveDataList)
            {
                // Each item becomes one element with a fixed CMid of 0. Its title is passed
                // through ScanMath.ConvertOrRemoveCharactersForXML before it goes into the
                // attribute.
                builder.AppendLine("<" + "LiveDataList" + " CMid=\"0\"" + " Name=\"" + ScanMath.ConvertOrRemoveCharactersForXML(item.Title) + "\"" + "/>");
            }
            builder.Append("</" + "LiveDataItems" + ">");

            Log("live data", builder.ToString());
        }

        public override void LiveDataRead(LiveDataReading reading)
        {
            // Readings are dropped unless the stream is Running. The first selected item whose
            // LCDLineIdx equals the reading index takes the reading and is signalled.
            if (_liveDataModelState == LiveDataModelState.Running)
            {
                foreach (H8LiveDataItem item in _selectedLiveItems)
                {
                    if (item.LCDLineIdx == reading.Index)
                    {
                        item.Reading = reading;

                        H8ModelObject.SignalLiveDataRead(item);
                        break;
                    }
                }
            }
        }

        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            switch (opp)
            {
                case H8Operations.LiveDataInitialise:
                    // The provider under the first entry of the key list is selected. With no
                    // providers, only the state change is signalled.
                    if(_liveDataProviders.Count > 0)
                    {
                        List<string> keys = new List<string>(_liveDataProviders.Keys);
                        _omiScanSession.EcuMenuSelect(_liveDataProviders[keys[0]]);
                    }

                    H8Model.Instance.SignalModelStateChanged();

                    break;

                case H8Operations.LiveDataSelect:
                    // paramList[0] is expected to be a List of H8LiveDataItem; the as cast turns
                    // any other type into null.
                    List<H8LiveDataItem> selectedItems = paramList[0] as List<H8LiveDataItem>;

                    Select(selectedItems);

                    break;

                case H8Operations.LiveDataDeselect:
                    List<H8LiveDataItem> deSelectedItems = paramList[0] as List<H8LiveDataItem>;

                    Deselect(deSelectedItems);

                    break;

                case H8Operations.LiveDataStart:
                    Start(true);
                    break;

                case H8Operations.LiveDataStop:

                    Stop(true);
                    break;
            }
        }

        public override void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            // When the ECU menu list returns, the stream is stopped. If providers and available
            // items remain, the first provider is selected again. Otherwise the position moves
            // back to the ECU menu and the ECU is signalled as selected.
            if (IsEcuMenu(omiScanList))
            {
                _omiScanList.Clear();
                Stop(false);

                if (_liveDataProviders.Count > 0 && _availableLiveItems.Count > 0)
                {
                    List<string> keys = new List<string>(_liveDataProviders.Keys);
                    _omiScanSession.EcuMenuSelect(_liveDataProviders[keys[0]]);
                }
                else
                {
                    H8ModelObject.SignalEcuSelected();
                    H8CurrentPosition = H8Position.AtEcuMenu;
                }

                H8ModelObject.SignalModelStateChanged();
            }
            else
            {
                // Any other list goes to the base state's handling.
                base.OmiScanListComplete(listType, omiScanList);
            }
        }
    }
}
