/*
 * Builds the outgoing list selection frame from a ListItem Payload: 0x10, the command byte, ListId
 * as one byte, then Index as a 16-bit value.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCSelectListItemMessage : STCBase
    {
        public STCSelectListItemMessage()
            : base()
        {
            this.Command = ScanToolSubCommand.SelectListItemMessage;
        }

        public override List<byte> CreateMessage()
        {
            var payload = Payload as ListItem;
            var toReturn = new List<byte>
            {
                0x010,
                (byte)this.Command,
                Convert.ToByte(payload.ListId)
            };

            // The frame is returned without being stored in RawData. Convert.ToByte throws
            // OverflowException if ListId is outside 0 to 255.
            ScanMath.AddInt16(toReturn, payload.Index);           
            toReturn.TrimExcess();

            return toReturn;
        }
    }
    
}
