/*
 * Bundles a fault list for an event. The list is fixed at construction, while the primary and
 * secondary fault blocks stay null until assigned.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class OmiScanFaultCodesEventArgs : EventArgs
    {
        public List<FaultType> DTCList { get; private set; }
        public FaultDataBlock PrimaryFaultInfo { get; set; }
        public FaultDataBlock SecondaryFaultInfo { get; set; }

        public OmiScanFaultCodesEventArgs(List<FaultType> dtcList)
        {
            DTCList = dtcList;
        }

    }

}
