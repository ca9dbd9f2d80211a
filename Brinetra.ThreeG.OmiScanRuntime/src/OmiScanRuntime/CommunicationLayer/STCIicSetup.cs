/*
 * Builds an IIC setup command in which the IIC_BLOCK flags choose the sections that follow the
 * four-byte header: fixed device-type bytes, a packed BCD serial number, and the security key as
 * one byte per character. Each section is added, in that order, whenever its flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.BravitecScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCIicSetup:STCBase
    {
        public STCIicSetup()
        {
            Command = ScanToolSubCommand.IicSetup;
        }

        public override List<byte> CreateMessage()
        {
            IicSetup setup = Payload as IicSetup;

            List<byte> message = new List<byte>() { 
                (byte)ScanToolCommand.Command,
                (byte)Command, 
                Convert.ToByte(setup.IICBlock),
                (byte)0 };  // delay 
            if ((setup.IICBlock & IIC_BLOCK.DEVICE_TYPE) == IIC_BLOCK.DEVICE_TYPE)
            {
                message.Add(0x60);
                message.Add(0x2);
                message.Add(0x6b);
            }
            if ((setup.IICBlock & IIC_BLOCK.SERIAL_NUMBER) == IIC_BLOCK.SERIAL_NUMBER)
            {
                // The encoded serial is padded at the front with zero entries up to five, and then
                // its first two entries merge into one byte. For example {0x12,0x34,0x56} becomes
                // {0,0,0x12,0x34,0x56} and then {0x00,0x12,0x34,0x56}. The first entry must stay
                // below 16, or Convert.ToByte throws.
                List<byte> bcdSerial = BCD.Encode(setup.SerialNumber);
                while (bcdSerial.Count < 5)
                {
                    bcdSerial.Insert(0, 0);
                }
                byte highNibble = Convert.ToByte(bcdSerial[0] << 4);
                highNibble = (byte)(highNibble | bcdSerial[1]);
                bcdSerial.RemoveRange(0, 2);
                bcdSerial.Insert(0, highNibble);
                message.AddRange(bcdSerial);
            }
            if ((setup.IICBlock & IIC_BLOCK.SECUTRITY_KEY) == IIC_BLOCK.SECUTRITY_KEY)
            {
                // A character above 255 makes Convert.ToByte throw OverflowException.
                message.AddRange(setup.SecurityKey.Select(ch => Convert.ToByte(ch)));
            }
            message.TrimExcess();
            RawData = message;
            return message;
        }
    }
}
