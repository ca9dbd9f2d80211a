/*
 * Event argument types for three kinds of live data output: one reading, a count of supported
 * items, and a finished item list. The reading and the count can be replaced after construction.
 * The list property has no setter, but it returns the same list instance that was passed in, so
 * the list's contents can still change.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class OmiScanLiveDataEventArgs: EventArgs
    {
        public LiveDataReading Reading { get; set; }

        public OmiScanLiveDataEventArgs(LiveDataReading reading)
        {
            Reading = reading;
        }
    }

    public class OmiScanLiveDataItemsSupportedEventArgs : EventArgs
    {
        public int NoOfSupportedItems { get; set; }

        public OmiScanLiveDataItemsSupportedEventArgs(int iNoOfSupportedItems)
        {
            NoOfSupportedItems = iNoOfSupportedItems;
        }
    }

    public class OmiScanLiveDataListEventArgs: EventArgs
    {
        private List<H8LiveDataItem> _LiveDataList;

        //Read Only Properties
        public List<H8LiveDataItem> LiveDataList
        {
            get { return _LiveDataList; }
        }

        public OmiScanLiveDataListEventArgs(List<H8LiveDataItem> liveDataItemList)
        {
            _LiveDataList = liveDataItemList;
        }
    }

}
