/*
 * Wraps a DTCInfo payload built from the whole reply and forwards the payload's log text.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCDTCInfo : STCBase, ILogScan
    {
        public STCDTCInfo() { Command = ScanToolSubCommand.DTCInfo; }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            // DTCInfo receives the full byte list, header bytes included; returns true whenever
            // that constructor completes.
            Payload = new DTCInfo(messageBytes);
            return Payload != null;
        }

        public string Info
        {
            get
            {
                var p = Payload as ILogScan;
                // Null when the payload does not implement ILogScan.
                return p == null ? null : p.Info;
            }
        }
    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
