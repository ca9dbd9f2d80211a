/*
 * Decodes screen data by keeping every received byte after the first two as a List<byte> Payload.
 */
using System.Collections.Generic;
using System.Text;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCScreenData : STCBase, ILogScan
    {
        private const int _minSize = 0x02;

        public STCScreenData()
            : base()
        {
            this.Command = ScanToolSubCommand.ScreenData;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            // Payload and result follow the same length rule. A five-byte message yields a
            // three-byte payload and true; two or fewer bytes give null and false.
            this.Payload = messageBytes.Count > 2 ?  messageBytes.GetRange(2, messageBytes.Count - 2) : null;
            return (messageBytes.Count > _minSize);
        }

        #region ILog Members

        public string Info
        {
            get
            {
                var strBuilder = new StringBuilder();
                return strBuilder.ToString();
            }
        }

        #endregion
    }
}
