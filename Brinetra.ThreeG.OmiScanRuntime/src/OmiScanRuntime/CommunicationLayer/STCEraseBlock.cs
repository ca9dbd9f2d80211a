/*
 * Requests erasure of a run of blocks and reads back a short reply. The outgoing Payload is an
 * EraseBlockRequest, which ParseMessage replaces with a reply byte or null.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCEraseBlock : STCBase, ILogScan
    {
        const int _size = 7;

        public STCEraseBlock()
            : base()
        {
            this.Command = ScanToolSubCommand.EraseBlock;
        }

        public override List<byte> CreateMessage()
        {
            EraseBlockRequest payload = this.Payload as EraseBlockRequest;

            List<byte> toReturn = new List<byte> { 0x10, (byte)this.Command };
            // Frame is 0x10, the command byte, StartingBlockNumber as 16 bits, then NumberOfBlocks
            // as one byte. Convert.ToByte throws OverflowException for counts outside 0 to 255.
            ScanMath.Int16IntoListByte(toReturn, payload.StartingBlockNumber);
            toReturn.Add(Convert.ToByte(payload.NumberOfBlocks));
            this.RawData = toReturn;
            return toReturn;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            // Seven-byte replies keep byte 2. Any reply longer than two bytes counts as success,
            // even when Payload ends up null.
            if (messageBytes.Count == _size)
            {
                this.Payload = messageBytes[2];
            }
            else
            {
                this.Payload = null;
            }
            return (messageBytes.Count > 2);
        }

        #region ILog Members

        public string Info
        {
            get
            {
                var payload = this.Payload as EraseBlockRequest;
                var strBuilder = new System.Text.StringBuilder();
                if (payload != null)
                {
                    LogHelper.AppendXML(strBuilder, "StartingBlockNumber", payload.StartingBlockNumber);
                    LogHelper.AppendXML(strBuilder, "NumberOfBlocks", payload.NumberOfBlocks);
                }
                return strBuilder.ToString();
            }
        }

        #endregion
    }
}
