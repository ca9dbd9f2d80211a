/*
 * Decodes a ScreenGotoXy message by passing the received bytes to ScreenPosition and storing the
 * result as Payload. It returns true whenever that constructor returns.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCScreenGotoXy : STCBase
    {
        public STCScreenGotoXy()
            : base()
        {
            this.Command = ScanToolSubCommand.ScreenGotoXy;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            this.Payload = new ScreenPosition(messageBytes);
            return true;
        }
    }
}
