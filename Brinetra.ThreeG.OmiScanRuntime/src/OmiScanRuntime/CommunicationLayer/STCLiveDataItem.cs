/*
 * Wraps one incoming live data item. The whole message, header bytes included, goes to the
 * H8LiveDataItem constructor, which does all the parsing.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCLiveDataItem : STCBase
    {
        public STCLiveDataItem()
        {
            Command = ScanToolSubCommand.LiveDataItem;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new H8LiveDataItem(messageBytes);
            return Payload != null;
        }

    }
}
