/*
 * Wraps an incoming fault data block. Parsing hands the whole message to the FaultDataBlock
 * constructor, and the log text comes from that payload.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCFaultDataBlock : STCBase,ILogScan
    {
        public STCFaultDataBlock()
        {
            Command = ScanToolSubCommand.FaultDataBlock;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new FaultDataBlock(messageBytes);
            return Payload != null;
        }

        #region ILogScan Members

        /// <summary>
        /// Null when the payload does not implement ILogScan, including before any parse.
        /// </summary>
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
