/*
 * Carries a list of force data items as an event payload; the list stays null until a caller
 * assigns it through DataItems.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    public class ForceDataEventArgs
    {
        private List<ForceDataItem> _dataItems;

        public ForceDataEventArgs()
        { }

        public List<ForceDataItem> DataItems
        {
            get { return _dataItems; }
            set { _dataItems = value; }
        }
    }
}
