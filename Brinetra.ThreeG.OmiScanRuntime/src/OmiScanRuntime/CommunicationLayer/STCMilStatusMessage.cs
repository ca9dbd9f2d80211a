/*
 * Decodes an incoming MIL status message by wrapping the received bytes in a MilStatusMessage
 * Payload.
 */
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCMilStatusMessage : STCBase
    {
        public STCMilStatusMessage()
            : base()
        {
            this.Command = ScanToolSubCommand.MilStatusMessage;
        }

        /// <summary>
        /// Parses this message when received from the other OmiScanEngine
        /// </summary>
        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new MilStatusMessage(messageBytes);
            // The result does not depend on the bytes; only an exception from the MilStatusMessage
            // constructor interrupts this path.
            return true;
        }
    }
}
