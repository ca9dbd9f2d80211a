using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// A message received from the tool: the command byte, the sub-command byte and the payload,
    /// with the frame's length and checksum already taken off by the message builder.
    /// </summary>
    public class OmiCommRxMessage
    {
        public OmiCommRxMessage(List<byte> data)
        {
            Data = data;
        }

        public List<byte> Data { get; private set; }

        /// <summary>
        /// A message needs at least a command and a sub-command byte to be handled.
        /// </summary>
        public bool IsValid
        {
            get { return Data != null && Data.Count >= 2; }
        }
    }
}
