/*
 * Looks up one fault code. CreateMessage serialises a LookupDtcRequest Payload, and the reply is
 * parsed into a LookupDtcResponse that replaces it. As an ITxResponceMSG it also supplies a
 * timeout schedule and a settable list of sub-commands to ignore. Info returns the Payload's own
 * log text when Payload implements ILogScan, and null otherwise.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCLookUpDtc : STCBase, ILogScan, ITxResponceMSG
    {
        public STCLookUpDtc()
        {
            this.Command = ScanToolSubCommand.LookUpDtc;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new LookupDtcResponse(messageBytes);
            return Payload != null;
        }

        public override List<byte> CreateMessage()
        {
            var payload = Payload as LookupDtcRequest;

            var toReturn = new List<byte>
            {
                0x010,
                (byte)this.Command,
                Convert.ToByte(payload.AppId),
            };

            ScanMath.AddInt16(toReturn, payload.EcuCode);
            // When ExtraData is present, 0x40 is added to the fault format byte, and the extra
            // block's format byte gets 0x80 added. For example, fault format 2 is sent as 0x42 and
            // extra format 1 as 0x81.
            byte formatByte = Convert.ToByte(payload.Fault.Format);
            
            if (payload.ExtraData != null)
            {
                formatByte += Convert.ToByte(0x040);
            }

            toReturn.Add(Convert.ToByte(formatByte));

            toReturn.AddRange(payload.Fault.DTCBytes);

            if (payload.ExtraData != null)
            {
                toReturn.Add((byte)(Convert.ToByte(payload.ExtraData.Format) + 0x080));
                toReturn.AddRange(payload.ExtraData.DTCBytes);
            }

            this.RawData = toReturn;
            return toReturn;
        }

        #region ILog Members

        public string Info
        {
            get
            {
                var item = Payload as ILogScan;
                if (item != null)
                {
                    return item.Info;
                }
                return null;
            }
        }

        /// <summary>
        /// Timeout expecting reply
        /// </summary>
        public Queue<int> TimeOuts
        {
            get
            {
                // A new queue is built on every read, so a consumer can dequeue from it without
                // changing later reads. It holds three waits of 1000 each.
                var Times = new Queue<int>();
                Times.Enqueue(1000);
                Times.Enqueue(1000);
                Times.Enqueue(1000);

                return Times;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// List of messages to ignore
        /// </summary>
        public List<ScanToolSubCommand> Msgs2Ignore { get; set; }
        #endregion
    }
}
