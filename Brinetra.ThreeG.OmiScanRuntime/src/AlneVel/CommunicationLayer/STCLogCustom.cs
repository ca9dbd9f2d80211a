/*
 * Keeps the bytes that follow the command and subcommand of a custom log message as a List<byte>
 * payload.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCLogCustom : STCBase, ILogScan
    {
        public STCLogCustom() { Command = ScanToolSubCommand.LogCustom; }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = null;
            // ignore the first 2 bytes, as they represent CMD & SUBCMD
            if (messageBytes != null && messageBytes.Count > 2)
            {
                // A null list or one of two bytes or fewer leaves Payload null and returns false;
                // Info needs a successful parse first, because it calls ToString on Payload
                // directly.
                Payload = messageBytes.GetRange(2, messageBytes.Count - 2);
            }
            return (Payload != null);
        }

        public string Info
        {
            get { return Payload.ToString(); }
        }
    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
