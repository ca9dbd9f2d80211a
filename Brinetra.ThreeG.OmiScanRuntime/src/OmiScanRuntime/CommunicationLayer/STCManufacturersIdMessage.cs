/*
 * Carries the manufacturer identification both ways. Incoming bytes are parsed by the
 * ManufacturersId constructor. Outgoing messages are built from a ManufacturersId payload as the
 * header, an application id byte, then the ECU id added by Int16IntoListByte.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCManufacturersIdMessage : STCBase
    {
        public STCManufacturersIdMessage()
        {
            Command = ScanToolSubCommand.ManufacturersIdMessage;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new ManufacturersId(messageBytes);
            return Payload != null;
        }

        public override List<byte> CreateMessage()
        {
            ManufacturersId Id = Payload as ManufacturersId;

            List<byte> message = new List<byte>() { 
                (byte)ScanToolCommand.Command, 
                (byte)Command,
                Convert.ToByte(Id.AppId),
                };
            message.Int16IntoListByte(Id.EcuId);
            message.TrimExcess();
            RawData = message;
            return message;
        }
    }
}
