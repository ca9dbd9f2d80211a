/*
 * Parses an incoming SELLATIX message box by trying four payload layouts in a fixed order: the
 * base box first, then options one to three, each built from the raw bytes and the base box. The
 * first layout whose CanParse succeeds becomes the Payload, and the log text is taken from it.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCSellatixMessageBox : STCBase,ILogScan
    {
        public STCSellatixMessageBox()
        {
            Command = ScanToolSubCommand.SellatixMessageBox;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            // Cleared first, so a payload from an earlier parse cannot survive a message that no
            // layout accepts.
            Payload = null;

            SELLATIXMessageBox mbox = new SELLATIXMessageBox(messageBytes);
            if (mbox.CanParse())
            {
                Payload = mbox;
            }

            if (Payload == null)
            {
                SELLATIXMessageBoxOption1 opt1 = new SELLATIXMessageBoxOption1(messageBytes, mbox);
                if (opt1.CanParse())
                {
                    Payload = opt1;
                }
            }

            if (Payload == null)
            {
                SELLATIXMessageBoxOption2 opt2 = new SELLATIXMessageBoxOption2(messageBytes, mbox);
                if (opt2.CanParse())
                {
                    Payload = opt2;
                }
            }

            if (Payload == null)
            {
                SELLATIXMessageBoxOption3 opt3 = new SELLATIXMessageBoxOption3(messageBytes, mbox);
                if (opt3.CanParse())
                {
                    Payload = opt3;
                }
            }

            // False when none of the four layouts accepts the bytes, which leaves Payload null.
            return Payload != null;
        }

        #region ILogScan Members

        public string Info
        {
            get
            {
                if (Payload is ILogScan)
                {
                    return (Payload as ILogScan).Info;
                }
                return null;
            }
        }

        #endregion
    }
}
