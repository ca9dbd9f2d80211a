/*
 * Asks for the reflash memory map version with a two-byte frame and decodes a four-byte reply into
 * an int Payload. Unlike most senders here, CreateMessage does not fill RawData.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCReFlashMemMapVersion : STCBase
    {
        public STCReFlashMemMapVersion()
        {
            this.Command = ScanToolSubCommand.ReFlashMemMapVersion;
        }

        public override List<byte> CreateMessage()
        {
            return new List<byte>() { 0x10, (byte)this.Command };
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            if (messageBytes.Count == 4)
            {
                var lowByte = messageBytes[2];
                var highByte = messageBytes[3];
                // Byte 2 is the low half and byte 3 the high half, so 0x34, 0x12 gives 0x34 + 0x12
                // * 256 = 0x1234 (4660). Other lengths return false and leave Payload unchanged.
                var result = lowByte + highByte * 256;
                Payload = result;
                return true;
            }
            return false;
        }
    }
}
