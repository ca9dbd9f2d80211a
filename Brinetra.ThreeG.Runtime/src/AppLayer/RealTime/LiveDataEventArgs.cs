/*
 * Event-argument types for live data: one item, a list of items, or the item whose help is asked
 * for.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    public class LiveDataItemEventArgs : EventArgs
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used and nothing is assigned.
        /// </summary>
        private LiveDataItem _item = null;

        public LiveDataItemEventArgs()
            : base()
        {
        }

        public LiveDataItemEventArgs(LiveDataItem item)
        {
            this.Item = item;
        }

        public LiveDataItem Item
        {
            get { return _item; }
            set { _item = value; }
        }
    }

    public class LiveDataListEventArgs : EventArgs
    {
        /// <summary>
        /// Null unless set. RealTimeModelH8 passes its own lists here, not copies, so handlers see
        /// later changes.
        /// </summary>
        private List<LiveDataItem> _dataItems = null;

        public LiveDataListEventArgs()
            : base()
        {

        }

        public List<LiveDataItem> DataItems
        {
            get { return _dataItems; }
            set { _dataItems = value; }
        }

    }

        public class LiveDataItemHelpEventArgs : EventArgs
        {
            public LiveDataItem LiveDataItem { get; set; }

            public LiveDataItemHelpEventArgs(LiveDataItem liveDataItem)
            {
                LiveDataItem = liveDataItem;
            }
        }
}
