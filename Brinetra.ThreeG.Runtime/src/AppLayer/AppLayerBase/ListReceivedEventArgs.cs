using System;
using System.Collections.Generic;

using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase
{
    /// <summary>
    /// Event args used when a recycle container needs to update its list items
    /// </summary>
    public class ListReceivedEventArgs : EventArgs
    {
        private List<MenuItem3G> _listItems;
        
        public List<MenuItem3G> ListItems
        {
            get { return _listItems; }
        }

        /// <summary>
        /// The list is stored by reference, so later changes by the sender show through ListItems.
        /// </summary>
        public ListReceivedEventArgs(List<MenuItem3G> listItems)
        {
            _listItems = listItems;
        }
    }
}
