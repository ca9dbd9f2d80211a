/*
 * Requests the RFIB location with a two-byte frame, also stored in RawData. It reads a four-byte
 * reply into a 16-bit value taken from offset 2, which Info logs as Address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCReadRFIBLocation : STCBase, ILogScan
    {
        public STCReadRFIBLocation()
        {
            this.Command = ScanToolSubCommand.ReadRFIBLocation;
        }

        public override List<byte> CreateMessage()
        {
            var toReturn = new List<byte>
            {
                0x10,
                (byte)this.Command
            };

            this.RawData = toReturn;
            return toReturn;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            // Only a four-byte reply is accepted; other lengths return false and leave Payload as
            // it was.
            if (4 == messageBytes.Count)
            {
                this.Payload = ScanMath.GetInt16(messageBytes, 2);
                return true;
            }

            return false;
        }

        #region ILog Members

        public string Info
        {
            get
            {
                var builder = new StringBuilder();
                // Convert.ToInt32 turns a null Payload into 0, so Info logs Address 0 until a
                // reply has been parsed.
                LogHelper.AppendXML(builder, "Address", Convert.ToInt32(Payload).ToString());

                return builder.ToString();
            }
        }

        #endregion
    }
}
