using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.Utilities.Hub
{
    /// <summary>
    /// Event arguments carrying the Hub data items that have been updated
    /// </summary>
    public class HubUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// The updated access ids and their data objects
        /// </summary>
        public IDictionary<HubAccessId, object> _data;

        /// <summary>
        /// HubUpdateEventArgs constructor
        /// </summary>
        /// <param name="data">The updated access ids and their data objects</param>
        public HubUpdateEventArgs(IDictionary<HubAccessId, object> data)
        {
            // No copy is made. The Hub passes a fresh dictionary for each event, so holders of
            // these args see only that event's keys.
            _data = data;
        }
    }
}
