using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    /// <summary>
    /// The tool's station id message; it carries no data the session reads.
    /// </summary>
    public class STCStationId : STCBase
    {
        public STCStationId()
            : base(ScanToolSubCommand.StationId)
        {
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            this.Payload = null;
            return true;
        }
    }
}
