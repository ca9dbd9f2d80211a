/*
 * Requests the common code version with a bare 0x10 plus command frame and takes one byte from the
 * reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCCommonCodeVersion : STCBase
    {
        private const int _iMsgSize = 5;
        private const int _iCCIndex = 2;

        public STCCommonCodeVersion()
        {
            Command = ScanToolSubCommand.CommonCodeVersion;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            // Only a five-byte reply sets Payload, to the byte at index 2. Other lengths leave
            // Payload as it was, so the result then depends on its earlier value.
            if (_iMsgSize == messageBytes.Count)
            {
                Payload = messageBytes[_iCCIndex];
            }

            return Payload != null;
        }

        public override List<byte> CreateMessage()
        {
            var toReturn = new List<byte>() { 0x010, (byte)Command };

            return toReturn;
        }
    }
}
