/*
 * Carries a HardwareInfo value to event handlers; it is set once in the constructor and cannot be
 * changed from outside.
 */
using System;
using System.Timers;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class HardwareInfoEventArgs : EventArgs
    {
        public HardwareInfoEventArgs(HardwareInfo hardware)
        {
            Hardware = hardware;
        }
        public HardwareInfo Hardware { get; private set; }
    }
}
