/*
 * Frames messages for an ISO9141 serial link. The constructor fixes the line settings. WrapMessage
 * builds a frame from the format byte, the target and tester addresses when addressing is enabled,
 * a length byte, the payload and a checksum from CalculateChecksum. UnwrapMessage copies the
 * payload back out of a received frame.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Protocols
{
    using System;
    using System.Collections.Generic;

    using Brinetra.ThreeG.DataTypes;
    using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
    using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;

    public class KW2000StarProtocol : KW2000Protocol
    {
        private const byte FormatByte = 0xB8;

        public KW2000StarProtocol(Configuration config, PhysicalLayerSettings physicalLayerConfiguration)
            : base(config, physicalLayerConfiguration)
        {
            _name = "ISO9141";
            _config["PhysicalLayer"] = "ISO9141";
            _config["Parity"] = "Even";
            _config["DataBits"] = "8";
            _config["DataRate"] = "9600";
            _config["UserGeneratedChecksum"] = "true";
            _config["WakeUpMode"] = "None";
        }

        public override Message WrapMessage(Message message)
        {
            Message wrappedMessage = null;

            var bytes = new List<byte>();

            if (message != null)
            {
                bytes.Add(FormatByte);
                if (_addressing != Addressing.None)
                {
                    byte targetAddress;
                    if (_addressing == Addressing.Physical)
                    {
                        if (StartCommsMsg)
                        {
                            // A start-comms message goes to the wakeup address when one is set,
                            // and otherwise to the ECU address.
                            targetAddress = _wakeupAddress ?? _ecuAddress;
                        }
                        else
                        {
                            targetAddress = _ecuAddress;
                        }
                    }
                    else
                    {
                        targetAddress = _functionalAddress;
                    }
                    bytes.Add(targetAddress);
                    bytes.Add(_testerAddress);
                }
                // The length byte counts only the payload. The cast keeps its low 8 bits.
                bytes.Add((byte)message.Length);
                bytes.AddRange(message.Data);
                // The checksum covers every byte added so far, addresses included. For example, B8
                // 10 F1 01 3E gives 0x66.
                bytes.Add(CalculateChecksum(bytes));
                wrappedMessage = new Message(bytes);
            }
            return wrappedMessage;
        }

        public override Message UnwrapMessage(Message message)
        {
            if (message == null || message.Length <= 4)
            {
                return null;
            }

            // Byte 3 is read as the payload length, and the payload starts at index 4. The
            // trailing checksum is neither checked nor copied.
            byte responseSize = message[3];
            // A declared length longer than the bytes after the header yields null instead of an
            // out-of-range copy.
            if (responseSize > message.Length - 4)
            {
                return null;
            }
            var unwrappedMessage = new byte[responseSize];
            Array.Copy(message.Data, 4, unwrappedMessage, 0, responseSize);

            return new Message(unwrappedMessage);
        }

        public override byte CalculateChecksum(IList<byte> bytes)
        {
            // The XOR of all bytes, so an empty list yields 0.
            byte checksum = 0x00;
            foreach (byte b in bytes)
            {
                checksum = (byte)(checksum ^ b);
            }
            return checksum;
        }
    }
}
