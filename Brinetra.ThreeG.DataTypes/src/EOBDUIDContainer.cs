/*
 * Wraps each available live data item with its reliance-map entry, looked up by mnemonic, and
 * returns them under new sequential keys.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.DataTypes
{
    public partial class EOBDUIDContainer
    {
        public static Dictionary<int, EOBDDataItem> AttachPidReliance(System.Collections.Generic.Dictionary<int, Brinetra.ThreeG.DataTypes.LiveDataItem> availableItems)
        {
            // Runs before the loop, which reads _relianceMap.
            PopulateRelianceMap();

            Dictionary<int, EOBDDataItem> eobdRelianceItems = new Dictionary<int, EOBDDataItem>();

            int pidRelianceCounter = 0;
            foreach (LiveDataItem item in availableItems.Values)
            {               
                // The original keys are dropped, so three items get keys 0, 1 and 2. A mnemonic
                // with no map entry gets null.
                eobdRelianceItems.Add(pidRelianceCounter++, new EOBDDataItem(item, _relianceMap.ContainsKey(item.Mnemonic) ? _relianceMap[item.Mnemonic] : null));
            }

            return eobdRelianceItems;
        }
    }
}
