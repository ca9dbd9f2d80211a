/*
 * Decodes an incoming non-continuous test result by passing all received bytes to
 * NonContinuousTestItem and storing it as Payload.
 */
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCNonContinuousTests : STCBase
    {
        public STCNonContinuousTests()
            : base()
        {
            this.Command = ScanToolSubCommand.NonContinuousTests;
        }

        /// <summary>
        /// Parses this message when received from the other OmiScanEngine
        /// </summary>
        public override bool ParseMessage(List<byte> messageBytes)
        {
            // A freshly constructed object is never null, so this returns true unless the
            // constructor throws.
            Payload = new NonContinuousTestItem(messageBytes);
            return Payload != null;
        }
    }
}
