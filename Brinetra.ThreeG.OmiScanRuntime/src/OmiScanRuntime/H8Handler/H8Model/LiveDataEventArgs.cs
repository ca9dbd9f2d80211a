/*
 * Carries one live-data item to event handlers; the item is set at construction and can be
 * replaced through its public setter.
 */
using System;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    public class LiveDataEventArgs : EventArgs
    {
        public H8LiveDataItem Item { get; set; }

        public LiveDataEventArgs(H8LiveDataItem item)
        {
            Item = item;
        }
    }
}
