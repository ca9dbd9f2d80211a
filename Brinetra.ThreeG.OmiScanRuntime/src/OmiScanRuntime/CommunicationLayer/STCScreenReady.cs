/*
 * Handles a screen ready message with no data: ParseMessage ignores the bytes, clears Payload and
 * always returns true. With no access modifier, the class is internal to its assembly.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    class STCScreenReady : STCBase
    {
        public STCScreenReady()
            : base()
        {
            this.Command = ScanToolSubCommand.ScreenReady;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            this.Payload = null;
            return true;
        }
    }
}
