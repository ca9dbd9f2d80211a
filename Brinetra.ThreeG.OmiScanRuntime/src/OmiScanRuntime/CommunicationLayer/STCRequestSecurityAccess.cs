/*
 * Requests security access with a two-byte frame, stored in RawData. It decodes the four-byte
 * reply into a RequestSecurityAccessResponse that holds the seed.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCRequestSecurityAccess : STCBase
    {
        private const int RequestSecurityAccessResponseLength = 4;
        private const int SeedMsbPosition = 3;
        private const int SeedLsbPosition = 2;

        public STCRequestSecurityAccess()
        {
            this.Command = ScanToolSubCommand.RequestSecurityAccess;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            var retVal = false;
            if (messageBytes.Count == RequestSecurityAccessResponseLength)
            {
                // Byte 2 is the low half and byte 3 the high half, so 0xCD, 0xAB gives 0xCD + 0xAB
                // * 256 = 0xABCD, and the seed never exceeds 65535. Other lengths return false and
                // leave Payload unchanged.
                var seed = (uint)(messageBytes[SeedLsbPosition] + (messageBytes[SeedMsbPosition] * 256));
                var item = new RequestSecurityAccessResponse(seed);
                Payload = item;
                retVal = true;
            }
            return retVal;
        }

        public override List<byte> CreateMessage()
        {
            var toReturn = new List<byte>
            {
                0x10,
                (byte)this.Command
            };
            this.RawData = toReturn;
            return toReturn;
        }
    }
}
