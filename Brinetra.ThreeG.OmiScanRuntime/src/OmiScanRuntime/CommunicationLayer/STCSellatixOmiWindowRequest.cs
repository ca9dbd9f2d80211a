/*
 * Decodes a window request flag: byte 2 of the message becomes a bool Payload, true for any
 * non-zero value.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCSellatixOmiWindowRequest : STCBase
    {
        private const int _omiWindowIdx = 2;

        public STCSellatixOmiWindowRequest()
            : base()
        {
            this.Command = ScanToolSubCommand.SellatixOmiWindowRequest;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            // Messages shorter than three bytes make the indexer throw ArgumentOutOfRangeException
            // rather than return false.
            Payload = Convert.ToBoolean(messageBytes[_omiWindowIdx]);
            return true;
        }
    }
}
