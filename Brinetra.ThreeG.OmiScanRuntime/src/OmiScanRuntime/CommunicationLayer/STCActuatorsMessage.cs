/*
 * Carries actuator data both ways. Received bytes are wrapped in an ActuatorMessage. CreateMessage
 * serialises an ActuatorMessage Payload into a frame and stores that same list in RawData.
 */
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCActuatorsMessage : STCBase
    {
        public STCActuatorsMessage()
            : base()
        {
            this.Command = ScanToolSubCommand.ActuatorsMessage;
        }

        /// <summary>
        /// Parses this message when received from the other OmiScanEngine
        /// </summary>
        public override bool ParseMessage(List<byte> messageBytes)
        {
            this.Payload = new ActuatorMessage(messageBytes);
            return this.Payload != null;
        }

        public override List<byte> CreateMessage()
        {
            var payload = Payload as ActuatorMessage;
            var toReturn = new List<byte>
            {
                0x010,
                (byte)this.Command,
            };

            // Frame layout is 0x10, the command byte, ActuatorIndex as a 16-bit value, a 0x0D
            // byte, then every Value byte. Payload must be an ActuatorMessage.
            ScanMath.Int16IntoListByte(toReturn, payload.ActuatorIndex);
            toReturn.Add(0x0D);
            toReturn.AddRange(payload.Value);

            this.RawData = toReturn;
            return toReturn;
        }
    }
}
