/*
 * Internal read-only view of a list item: its list type, a string Id and an untyped Value.
 */
using System;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    internal interface IOmiScanListItem
    {
        OmiScanListType ListType { get; }
        String Id { get; }
        Object Value { get; }
    }
}
