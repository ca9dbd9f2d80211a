/*
 * Builds the outgoing menu jump frame: 0x10, the command byte, then the AppId and EndPoint of a
 * MenuJumpItem Payload as one byte each. The frame is also stored in RawData.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCMenuJump : STCBase
    {
        public STCMenuJump()
            : base()
        {
            this.Command = ScanToolSubCommand.MenuJump;
        }

        public override List<byte> CreateMessage()
        {
            var toReturn = new List<byte>();
            var payload = this.Payload as MenuJumpItem;
            toReturn.Add(0x010);
            toReturn.Add((byte)this.Command);
            // Convert.ToByte throws OverflowException if AppId or EndPoint lies outside 0 to 255,
            // so both must fit in one byte.
            toReturn.Add(Convert.ToByte(payload.AppId));
            toReturn.Add(Convert.ToByte(payload.EndPoint));
               
            toReturn.TrimExcess();
            this.RawData = toReturn;
            return toReturn;
        }
    }
}
