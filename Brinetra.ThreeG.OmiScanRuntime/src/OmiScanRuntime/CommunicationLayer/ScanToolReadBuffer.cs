/*
 * Declares PlayBackNextQueuedHandler, a callback that takes no arguments and returns nothing.
 */
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public delegate void PlayBackNextQueuedHandler();
}
