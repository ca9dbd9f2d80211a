/*
 * Collects the live data item definitions sent by the scan tool into one list, and passes readings
 * and supported-item counts on to the caller, through a single shared instance. Subscribe attaches
 * it to a ScanToolComms. SetCallBack must supply the list and reading callbacks before
 * LiveDataItem or LiveData commands arrive, since both are called directly. Items build up in
 * _liveDataList until an empty end marker arrives, and then the whole list is handed to the list
 * callback. Readings go straight through with no state kept.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class LiveDataHandler: ICommunications, IScanMSGBuilder
    {
        private LiveDataListDelegate _listComplete;
        private LiveDataDelegate _liveDataRead;
        private LiveDataItemsSupportedDelegate _liveDataItemsSupported;

        private ScanToolComms _scanTool;

        private List<H8LiveDataItem> _liveDataList;

        private static readonly LiveDataHandler _instance;

        public void Reset()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Subscribe(ScanToolComms scanTool)
        {
            this._scanTool = scanTool;
            this._scanTool._scanToolCommandReceived += new ScanToolComms.ScanToolCommandReceived(this._scanTool__scanToolCommandReceived);
        }

        public void Unsubscribe()
        {
            if (this._scanTool != null) this._scanTool._scanToolCommandReceived -= new ScanToolComms.ScanToolCommandReceived(this._scanTool__scanToolCommandReceived);
        }

        public void StreamingPlayback(bool bPlayingBackStream)
        {

        }

        // Instance variable indicating the live data list is complete
        private bool _liveDataListComplete = true;

        static LiveDataHandler()
        {
            _instance = new LiveDataHandler();
        }

        private LiveDataHandler()
        {
            _liveDataList = new List<H8LiveDataItem>();
        }

        public static LiveDataHandler Instance
        {
            get
            {
                return _instance;
            }
        }

        public void SetCallBack(LiveDataListDelegate liveDataListCallBack, LiveDataDelegate liveDataReadCallBack)
        {
            _listComplete = liveDataListCallBack;
            _liveDataRead = liveDataReadCallBack;
        }

        /// <summary>
        /// This form also sets the supported-items callback. The two-argument form leaves any
        /// callback stored earlier in place, so a count callback set before still fires.
        /// </summary>
        public void SetCallBack(LiveDataListDelegate liveDataListCallBack, LiveDataDelegate liveDataReadCallBack, LiveDataItemsSupportedDelegate livedataItemsSupportedCallBack)
        {
            _listComplete = liveDataListCallBack;
            _liveDataRead = liveDataReadCallBack;
            _liveDataItemsSupported = livedataItemsSupportedCallBack;
        }

        /// <summary>
        /// An item with a nonzero UniqueId and a nonempty Title is appended, and it starts a fresh
        /// list if the previous one was finished. An item whose LCDLineIdx, UniqueId and Title are
        /// all zero or empty ends the list. For example, items with ids 3 and 7 followed by the end
        /// marker give a two-item list. Anything else, such as UniqueId 0 with a title, is ignored.
        /// </summary>
        private void BuildLiveDataList(H8LiveDataItem liveDataItem)
        {
            //Check if the GUI received last list Item
            if (liveDataItem.UniqueId != 0 && liveDataItem.Title != String.Empty)
            {
                //Check if a list was already complete 
                if (_liveDataListComplete == true)
                {
                    // A new list object is made rather than clearing the old one, so a list
                    // already passed to the list callback keeps its items when the next build
                    // begins.
                    _liveDataList = new List<H8LiveDataItem>();
                }
                // Add new item to the list
                _liveDataList.Add(liveDataItem);
                // Set the Live Data list incomplete 
                _liveDataListComplete = false;
            }
            // If List complete message received
            else if (liveDataItem.LCDLineIdx == 0 && liveDataItem.UniqueId == 0 && liveDataItem.Title == String.Empty)
            {
                // Set the Live Data list complete
                _liveDataListComplete = true;
                //Dump the unnecessary memory held for Live data item list
                _liveDataList.TrimExcess();
                // Raise an event to send the completed list
                _listComplete(_liveDataList);
            }
        }

        private void _scanTool__scanToolCommandReceived(object obj, STCReceivedEventArgs e)
        {
            switch (e.Command.Command)
            {
                case ScanToolSubCommand.LiveDataItem:
                    BuildLiveDataList(e.Command.Payload as H8LiveDataItem);
                    break;
                case ScanToolSubCommand.LiveData:
                    _liveDataRead(e.Command.Payload as LiveDataReading);
                    break;
                case ScanToolSubCommand.LiveDataItemsSupported:
                    // The payload is unboxed directly to byte, so it must be a boxed byte. A null
                    // payload, or no supported-items callback, means the count is dropped.
                    Object SupportedItems = e.Command.Payload;
                    if ((SupportedItems != null) && (_liveDataItemsSupported != null))
                    {
                        _liveDataItemsSupported((byte)SupportedItems);
                    }
                    break;
                case ScanToolSubCommand.LiveDataItemSelect:
                    // Nothing to be acted upon
                    break;
            }

        }
    }

}
