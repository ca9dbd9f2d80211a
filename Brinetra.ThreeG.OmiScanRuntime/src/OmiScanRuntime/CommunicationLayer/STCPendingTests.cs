/*
 * Decodes pending test results: the received bytes go to FaultDataBlock, which becomes the
 * Payload.
 */
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCPendingTests : STCBase
    {
        public STCPendingTests()
            : base()
        {
            this.Command = ScanToolSubCommand.PendingTests;
        }

        /// <summary>
        /// Parses this message when received from the other OmiScanEngine
        /// </summary>
        public override bool ParseMessage(List<byte> messageBytes)
        {
            // Payload is replaced on every call, and the method returns true whenever construction
            // succeeds, since new never yields null.
            this.Payload = new FaultDataBlock(messageBytes);
            return this.Payload != null;
        }        
    }
}
