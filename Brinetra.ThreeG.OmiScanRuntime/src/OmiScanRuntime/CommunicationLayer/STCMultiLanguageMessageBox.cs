/*
 * Decodes an incoming multi-language message box into a MultiLanguageMessageBox Payload. Logging
 * goes through that Payload's own Info when it implements ILogScan.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCMultiLanguageMessageBox : STCBase, ILogScan
    {
        public STCMultiLanguageMessageBox()
        {
            this.Command = ScanToolSubCommand.MultiLanguageMessageBox;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new MultiLanguageMessageBox(messageBytes);
            return Payload != null;
        }

        public string Info
        {
            get
            {
                // Returns null rather than an empty string when Payload is absent or does not
                // implement ILogScan.
                var item = Payload as ILogScan;
                if (item != null)
                {
                    return item.Info;
                }
                return null;
            }
        }
    }
}
