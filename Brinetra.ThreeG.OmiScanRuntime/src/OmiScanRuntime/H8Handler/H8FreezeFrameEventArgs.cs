using System;
using System.Collections.Generic;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// A freeze frame: the fault codes and the live data items read with them.
    /// </summary>
    public class H8FreezeFrameEventArgs : EventArgs
    {
        public H8FreezeFrameEventArgs(List<FaultType> dtcList, List<H8LiveDataItem> liveItems)
        {
            DTCList = dtcList;
            LiveItems = liveItems;
        }

        public List<FaultType> DTCList { get; private set; }

        public List<H8LiveDataItem> LiveItems { get; private set; }
    }
}
