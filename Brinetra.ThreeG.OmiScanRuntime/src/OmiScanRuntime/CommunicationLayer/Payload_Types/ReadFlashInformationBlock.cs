using System.Collections.Generic;
using System.Text;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// A block of the tool's re-flash information read back with ReadFlashBank: the bytes after
    /// the command and sub-command.
    /// </summary>
    public class ReadFlashInformationBlock : ILogScan
    {
        public ReadFlashInformationBlock(List<byte> messageBytes)
        {
            Data = messageBytes.GetRange(2, messageBytes.Count - 2);
        }

        public List<byte> Data { get; private set; }

        public string Info
        {
            get
            {
                var builder = new StringBuilder();
                LogHelper.AppendXML(builder, "Data", Data.BytesAsString());
                return builder.ToString();
            }
        }
    }
}
