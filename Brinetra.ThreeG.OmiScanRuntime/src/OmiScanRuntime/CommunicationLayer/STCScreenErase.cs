/*
 * Handles a screen erase message that carries no data: ParseMessage clears Payload and always
 * reports success without reading the bytes.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCScreenErase : STCBase
    {
        public STCScreenErase()
            : base()
        {
            this.Command = ScanToolSubCommand.ScreenErase;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            this.Payload = null;
            return true;
        }
    }
}
