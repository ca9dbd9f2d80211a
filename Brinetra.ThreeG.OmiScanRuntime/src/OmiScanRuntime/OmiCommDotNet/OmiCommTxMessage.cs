using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// A message for the tool, framed as the message builder reads it back: a 16-bit frame length,
    /// the command bytes, and a 16-bit sum of all bytes before it.
    /// </summary>
    public class OmiCommTxMessage
    {
        public OmiCommTxMessage(List<byte> data)
        {
            Data = data;
            List<byte> frame = new List<byte>();
            frame.AddInt16(data.Count + 4);
            frame.AddRange(data);
            frame.AddInt16(frame.Checksum(frame.Count));
            Frame = frame.ToArray();
        }

        public List<byte> Data { get; private set; }

        public byte[] Frame { get; private set; }
    }
}
