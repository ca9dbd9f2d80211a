/*
 * Sends one block of program data and reads back a short reply. CreateMessage serialises an
 * EnhanceProgramDataBlockRequest Payload. ParseMessage then replaces that Payload with a single
 * reply byte or null. As a result, Info logs the request fields only while Payload still holds the
 * request.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCEnhanceProgramDataBlock : STCBase, ILogScan
    {
        const int _size = 7;

        public STCEnhanceProgramDataBlock()
        {
            this.Command = ScanToolSubCommand.EnhanceProgramDataBlock;
        }

        public override List<byte> CreateMessage()
        {
            EnhanceProgramDataBlockRequest payload = this.Payload as EnhanceProgramDataBlockRequest;

            // Layout is 0x10, the command byte, 0x01, then BlockNumber and TotalNumberOfBlocks as
            // 16-bit values, StartAddress as a 32-bit value, and finally the raw block bytes.
            var toReturn = new List<byte>() { 0x10, (byte)this.Command, 0x01 };
            ScanMath.Int16IntoListByte(toReturn, payload.BlockNumber);
            ScanMath.Int16IntoListByte(toReturn, payload.TotalNumberOfBlocks);
            ScanMath.UInt32IntoListByte(toReturn, (uint)payload.StartAddress);
            toReturn.AddRange(payload.BlockData);
            this.RawData = toReturn;
            return toReturn;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            // A seven-byte reply keeps its byte at index 2. Success needs only more than two
            // bytes, so a 3- to 6-byte reply returns true with a null Payload.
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
                var payload = this.Payload as EnhanceProgramDataBlockRequest;
                var strBuilder = new System.Text.StringBuilder();
                if (payload != null)
                {
                    LogHelper.AppendXML(strBuilder, "BlockNumber", payload.BlockNumber);
                    LogHelper.AppendXML(strBuilder, "StartAddress", payload.StartAddress);
                    LogHelper.AppendXML(strBuilder, "TotalNumberOfBlocks", payload.TotalNumberOfBlocks);
                    LogHelper.AppendXML(strBuilder, "Blocks", ScanMath.BytesAsString(payload.BlockData));
                }
                return strBuilder.ToString();
            }
        }

        #endregion
    }
}
