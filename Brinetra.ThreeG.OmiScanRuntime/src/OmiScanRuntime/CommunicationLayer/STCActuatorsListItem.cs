/*
 * Decodes an incoming actuator list item by handing the full received byte list to
 * ActuatorListItem and storing it as Payload.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCActuatorsListItem : STCBase
    {
        public STCActuatorsListItem()
            : base()
        {
            this.Command = ScanToolSubCommand.ActuatorsListItem;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            // The null check always passes, because new either yields an object or throws.
            this.Payload = new ActuatorListItem(messageBytes);
            return this.Payload != null;
        }
    }
}
