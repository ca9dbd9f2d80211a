/*
 * Wraps a SELLATIXMessageBox payload and produces its log text, using the payload's own Info when
 * it has one.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using System.Text;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCSellatixMessageBox : STCBase, ILogScan
    {
        public STCSellatixMessageBox() { Command = ScanToolSubCommand.SellatixMessageBox; }  // Message shown

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new SELLATIXMessageBox(messageBytes);
            // Returns true whenever the SELLATIXMessageBox constructor completes.
            return ((SELLATIXMessageBox)Payload) != null;
        }

        public string Info
        {
            get
            {
                var p = Payload as ILogScan;
                if (p != null)
                {
                    return p.Info;
                }

                // Fallback for payloads without ILogScan: writes the importance, the two yes/no
                // flags as 1 or 0, and the extra data, under tag names held in BaseDLL. The result
                // is an empty string when the payload is not a SELLATIXMessageBox.
                var ret = new StringBuilder();
                const string YES = "1";
                const string NO = "0";

                PayLoadMsgBox p2 = Payload as SELLATIXMessageBox;
                if (p2 != null)                   
                {
                    ret.AppendXML(BaseDLL.sMessageBoxImportance, p2.Importance.ToString());
                    ret.AppendXML(BaseDLL.sMessageBoxTwoLines, p2.TwoLines ? YES : NO);
                    ret.AppendXML(BaseDLL.sWaitForClear, p2.WaitForClear ? YES : NO);
                    ret.AppendXML(BaseDLL.sExtraMessageData, p2.ExtraMessageData);
                }
                
                return ret.ToString();
            }
        }
    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
