/*
 * Reads a range of bytes from a flash bank. CreateMessage serialises a ReadFlashBankRequest
 * Payload, and ParseMessage replaces it with a ReadFlashInformationBlock built from the reply.
 * Info therefore logs the request fields before a reply is parsed and the Payload's own ILogScan
 * text afterwards. AddVehicleBlock walks a byte list from a caller-held position and writes
 * numbered XML fields into a builder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCReadFlashBank : STCBase, ILogScan
    {
        const int ReadFlashBankResponseMinLength = 3;

        public STCReadFlashBank() : base()
        {
            this.Command = ScanToolSubCommand.ReadFlashBank;
        }
        
        public override List<byte> CreateMessage()
        {
            var payload = this.Payload as ReadFlashBankRequest;

            var toReturn = new List<byte>() { 0x010, (byte)this.Command };
            // Frame is 0x10, the command byte, then BankNumber, StartOffset and NumBytes as three
            // 16-bit values.
            ScanMath.AddInt16(toReturn, payload.BankNumber);
            ScanMath.AddInt16(toReturn, payload.StartOffset);
            ScanMath.AddInt16(toReturn, payload.NumBytes);
            this.RawData = toReturn;
            return toReturn;
        }
       

        public override bool ParseMessage(List<byte> messageBytes)
        {
            bool retVal = false;
            // Any reply of at least three bytes is accepted and handed whole to
            // ReadFlashInformationBlock. Shorter replies return false and leave Payload unchanged.
            if (messageBytes.Count >= ReadFlashBankResponseMinLength)
            {
                var item = new ReadFlashInformationBlock(messageBytes);
                Payload = item;
                retVal = true;
            }
            return retVal;
        }
        
        #region ILog Members       
        public string Info
        {
            get
            {
                var builder = new StringBuilder();
                if (Payload is ReadFlashBankRequest)
                {
                    var payload = (ReadFlashBankRequest)Payload;
                    LogHelper.AppendXML(builder, "BankNumber", payload.BankNumber);
                    LogHelper.AppendXML(builder, "StartOffset", payload.StartOffset);
                    LogHelper.AppendXML(builder, "NumBytes", payload.NumBytes);
                }
                else
                {
                    // On this branch, Payload must implement ILogScan for Info to produce text.
                    var item = Payload as ILogScan;
                    builder.Append(item.Info);
                }

                return builder.ToString();
            }
        }
        #endregion

        private void AddVehicleBlock(StringBuilder p_sBuilder, List<byte> p_lstBytes, ref int r_iPos, int p_VehicleNo)
        {
            // Logs four single-byte fields, then two strings, with each tag suffixed by the
            // vehicle number (e.g. VehicleLength2). r_iPos moves one step per byte field and is
            // then set through the out arguments of stringFromZeroTermBytes, so the caller's
            // position ends past the block.
            string sVNo = p_VehicleNo.ToString();

            LogHelper.AppendXML(p_sBuilder, "VehicleLength" + sVNo, (int)p_lstBytes[r_iPos]);
            r_iPos++;

            LogHelper.AppendXML(p_sBuilder, "Group" + sVNo, (int)p_lstBytes[r_iPos]);
            r_iPos++;

            LogHelper.AppendXML(p_sBuilder, "Address" + sVNo, (int)p_lstBytes[r_iPos]);
            r_iPos++;

            LogHelper.AppendXML(p_sBuilder, "FileLength" + sVNo, (int)p_lstBytes[r_iPos]);
            r_iPos++;

            LogHelper.AppendXML(p_sBuilder, "ECUName" + sVNo, ScanMath.stringFromZeroTermBytes(p_lstBytes, r_iPos, out r_iPos));

            LogHelper.AppendXML(p_sBuilder, "FileName" + sVNo, ScanMath.stringFromZeroTermBytes(p_lstBytes, r_iPos, out r_iPos));
        }
    }

}
