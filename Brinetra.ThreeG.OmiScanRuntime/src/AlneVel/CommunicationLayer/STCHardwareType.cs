/*
 * Requests the hardware type with a two-byte message and reads a two-byte value from the four-byte
 * reply.
 */
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCHardwareType : STCBase
    {
        public STCHardwareType() { Command = ScanToolSubCommand.HardwareType; }

        public override List<byte> CreateMessage()
        {
            return new List<byte>
                       {
                           (byte)ScanToolCommand.Command,
                           (byte)Command
                       };  //Create a new list and add request data.
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            if (messageBytes.Count == 4)
            {
                int p1 = messageBytes[2];
                int p2 = messageBytes[3];
                // Byte 2 is the low byte and byte 3 the high byte: a reply ending 0x34, 0x12 gives
                // 0x34 + 0x12*256 = 0x1234 (4660). Any other reply length returns false and leaves
                // Payload unchanged.
                HardwareInfo hi = new HardwareInfo(p1+(p2*256));
                Payload = hi;
                return true;
            }
            return false;
        }
    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
