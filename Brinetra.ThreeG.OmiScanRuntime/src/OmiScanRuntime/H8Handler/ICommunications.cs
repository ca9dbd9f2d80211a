/*
 * Internal contract for components that attach to a ScanToolComms through Subscribe, detach with
 * Unsubscribe, and can be Reset.
 */
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.Runtime.CommsFramework;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    internal interface ICommunications
    {
        void Reset();
        void Subscribe(ScanToolComms _scanTool);
        void Unsubscribe();
    }
}
