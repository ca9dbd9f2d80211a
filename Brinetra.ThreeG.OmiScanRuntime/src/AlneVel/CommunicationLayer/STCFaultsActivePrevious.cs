/*
 * Parses the faults-active-previous reply with the FaultDataBlock payload type, giving it the
 * whole byte list including the two header bytes.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCFaultsActivePrevious : STCBase, ILogScan
    {
        public STCFaultsActivePrevious() { Command = ScanToolSubCommand.FaultsActivePrevious; }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new FaultDataBlock(messageBytes);
            return Payload != null;
        }

        public string Info
        {
            get
            {
                var p = Payload as ILogScan;
                // Null when the payload is missing or does not implement ILogScan.
                return p == null ? null : p.Info;
            }
        }
    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
