/*
 * Emits a fixed three-byte frame, 0x81 0x00 0x00, that ignores Command (left as Invalid) and does
 * not set RawData.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCBeginDownload : STCBase
    {
        public STCBeginDownload()
        {
            Command = ScanToolSubCommand.Invalid;
        }
        public override List<byte> CreateMessage()
        {
            return new List<byte>() { 0x81, 0x00, 0x00 };
        }
    }
}
