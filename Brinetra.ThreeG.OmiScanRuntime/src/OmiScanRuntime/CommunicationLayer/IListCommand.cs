/*
 * Declares a contract for commands that report their place in a list through a ListPositionType
 * value.
 */
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    interface IListCommand
    {
        ListPositionType ListPosition { get; }
    }
}
