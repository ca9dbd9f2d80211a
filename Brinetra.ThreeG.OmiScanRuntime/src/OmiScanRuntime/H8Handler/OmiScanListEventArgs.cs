using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    ///<summary>
    /// Container class for List events
    /// Simple wrapper class for an item that occurs in a list.
    /// The various types of list items in the Omiscan widget have 
    /// the same structure so they are taken to be the instances of
    /// this class
    /// </summary>
    public class OmiScanListEventArgs : EventArgs
    {
        public OmiScanListType ListType { get; set; }

        public List<OmiScanListItem> OmiScanList { get; set; }

        public OmiScanListEventArgs(OmiScanListType type,List<OmiScanListItem> omiScanList)
        {
            this.ListType = type;
            this.OmiScanList = omiScanList;
        }
    }

    /// <summary>
    /// Value holds the payload this item was built from. Its type depends on ListType, and
    /// receivers must cast it to that type.
    /// </summary>
    public class OmiScanListItem
    {
        public OmiScanListType ListType { get; private set; }

        public string Id { get; private set; }

        public Object Value { get; private set; }

        /// <summary>
        /// Title is only filled in for plain list items. Menu and ECU items leave it null.
        /// </summary>
        public string Title { get; set; }

        public OmiScanListItem(OmiScanListType type,string id,Object value)
        {
            this.ListType = type;
            this.Id = id;
            this.Value = value;
        }
    }
}
