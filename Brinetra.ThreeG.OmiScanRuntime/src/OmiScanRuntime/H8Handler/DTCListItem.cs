/*
 * Plain holders for fault lists. DTCContainer keeps the latest data and status blocks of one DTC
 * kind with their ECU number. DTCListItem pairs one fault with its optional status and display
 * format, and DTCListItemWithECU wraps the flat list with a single ECU number.
 */
using System.Collections.Generic;

using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{

    internal class DTCContainer
    {
        public FaultDataBlock Data;
        public FaultDataBlock Status;
        public int ECUNumber;

        /// <summary>
        /// A zero ECU number marks an empty container; OmiScanDTCList copies only positive ECU
        /// numbers.
        /// </summary>
        public void Clear()
        {
            Data = null;
            Status = null;
            ECUNumber = 0;
        }
    }

    internal class DTCListItem
    {
        public int ECUNumber;
        public OmiScanDtc Data;
        /// <summary>
        /// Null when the container had no status for this fault.
        /// </summary>
        public OmiScanDtc Status;
        public FaultDisplayType DisplayType;

        public DTCListItem(int iECUNumber, OmiScanDtc rData, OmiScanDtc rStatus, FaultDisplayType rDisplayType)
        {
            ECUNumber = iECUNumber;
            Data = rData;
            Status = rStatus;
            DisplayType = rDisplayType;
        }
    }

    internal class DTCListItemWithECU
    {
        public int ECUNumber;
        public List<DTCListItem> ListItem;
    }

}
