/*
 * Builds the activate-unit request from an ActivateUnitRequest payload and turns the tool's
 * three-byte reply into an ActivateUnitResponse status.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCActivateUnit : STCBase
    {
        private const int ActivateUnitResponseLength = 3;
        private const int StatusPosition = 2;

        public STCActivateUnit()
        {
            Command = ScanToolSubCommand.ActivateUnit;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            bool ret = false;
            // Accepts only a reply of exactly command, subcommand and one status byte whose value
            // is defined in ActivateUnitStatus; anything else returns false and leaves Payload
            // untouched.
            if (messageBytes.Count == ActivateUnitResponseLength 
                && (ActivateUnitStatus.IsDefined(typeof(ActivateUnitStatus), messageBytes[StatusPosition])))
            {
                    var methodPayload = new ActivateUnitResponse((ActivateUnitStatus) messageBytes[StatusPosition]);
                    Payload = methodPayload;
                    ret = true;
            }
            return ret;
        }

        public override List<byte> CreateMessage()
        {
            // Payload must be an ActivateUnitRequest; otherwise this is null and the Key access
            // below throws.
            var methodPayload = Payload as ActivateUnitRequest;
            var messageList = new List<byte>
                                {
                                    (byte) ScanToolCommand.Command,
                                    (byte) Command
                                };
            // After the two header bytes and the key come twelve single bytes: current date,
            // current time, warning date and deactivation date. Each value keeps only its low
            // eight bits, so a year field of 300 would go out as 44.
            messageList.AddRange(methodPayload.Key.Uint16ToListBytes());
            messageList.Add( (byte) methodPayload.CurrentDate.Year);
            messageList.Add((byte)methodPayload.CurrentDate.Month);
            messageList.Add((byte)methodPayload.CurrentDate.Day);
            messageList.Add((byte)methodPayload.CurrentTime.Hour);
            messageList.Add((byte)methodPayload.CurrentTime.Minute);
            messageList.Add((byte)methodPayload.CurrentTime.Second);
            messageList.Add((byte)methodPayload.WarningDate.Year);
            messageList.Add((byte)methodPayload.WarningDate.Month);
            messageList.Add((byte)methodPayload.WarningDate.Day);
            messageList.Add((byte)methodPayload.DeactivationDate.Year);
            messageList.Add((byte)methodPayload.DeactivationDate.Month);
            messageList.Add((byte)methodPayload.DeactivationDate.Day);

            // The built bytes are kept in RawData, which the logger writes as the raw field.
            RawData = messageList;
            return messageList;
        }
    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
