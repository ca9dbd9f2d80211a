/*
 * Marks an item's place in a sequence as first, body or last, with Invalid as the fourth value.
 */
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public enum ListPositionType
    {
        FirstItem = 0x0,
        BodyItem = 0x1,
        LastItem = 0x2,
        Invalid = 0x3
    };
}
