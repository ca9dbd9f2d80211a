/*
 * Decodes a message-stream marker: a start or stop flag, the current and maximum log numbers, and,
 * on a nine-byte stop message, the number of messages in that log. ScanMsgQ.ValidateStream uses
 * the derived flags to check a recorded stream.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using System.Text;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCMsgStream : STCBase, ILogScan
    {
 
        /// <summary>
        /// Layout: start/stop flag at byte 2, Int16 log number at 3, Int16 log maximum at 5, Int16
        /// message count at 7.
        /// </summary>
        private const int mc_iStartStopIdx = 2;
        private const int mc_iLogNoIdx = 3;
        private const int mc_iLogMaxIdx = 5;
        private const int mc_iNoOfMsgsIdx = 7;

        private enum enuStreamingStatus : byte
        {
            Start = 0x01
        }

        public bool Start { get; private set; }
        public int LogNo { get; private set; }
        public int LogsMax{ get; private set; }
        public bool IsFirstStream { get; private set; }
        public bool StreamingComplete { get; private set; }
        public bool NoStreams { get; private set; }
        public int NoOfMsgs { get; private set; }

        public STCMsgStream()
        {
            Command = ScanToolSubCommand.MsgStream;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Start = messageBytes[mc_iStartStopIdx] == (byte)enuStreamingStatus.Start;

            LogNo = messageBytes.GetInt16(mc_iLogNoIdx);  //  message-numbers
            LogsMax = messageBytes.GetInt16(mc_iLogMaxIdx);

            // Start with LogNo 1 marks the first stream. A stop with LogNo 3 and LogsMax 3
            // completes streaming. A stop with both numbers 0 means there were no streams.
            IsFirstStream = Start && 1 == LogNo;
            StreamingComplete = LogNo == LogsMax && !Start;
            NoStreams = !Start && 0 == LogNo && 0 == LogsMax;
            
            // Only a stop message of exactly nine bytes carries a message count; start messages
            // and shorter stops report 0.
            if (!Start && messageBytes.Count == 9)
            {
                NoOfMsgs = messageBytes.GetInt16(mc_iNoOfMsgsIdx);
            }
            else
            {
                NoOfMsgs = 0;
            }

            return true;
        }

        public string Info
        {
            get
            {
                var sb = new StringBuilder();
                sb.AppendXML("Start", Start);
                sb.AppendXML("LogNo", LogNo);
                sb.AppendXML("LogsMax", LogsMax);
                sb.AppendXML("IsFirstStream", IsFirstStream);
                sb.AppendXML("StreamingComplete", StreamingComplete);
                sb.AppendXML("NoStreams", NoStreams);
                sb.AppendXML("NoOfMsgs", NoOfMsgs);

                return sb.ToString();
            }
        }
    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
