/*
 * Sends the two-byte are-you-still-there request and accepts any reply as success.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCAreYouStillThere : STCBase, ILogScan, ITxResponceMSG
    {
        public STCAreYouStillThere()
        {
            Command = ScanToolSubCommand.AreYouStillThere;
        }

        /// <summary>
        /// The reply's content is not examined.
        /// </summary>
        public override bool ParseMessage(List<byte> messageBytes)
        {
            return true;
        }
        /// <summary>
        /// Creates the Still there message.
        /// </summary>
        public override List<byte> CreateMessage()
        {
            var messageList = new List<byte>
                                            {
                                                (byte) ScanToolCommand.Command,
                                                (byte) Command
                                            };
            // Shrinks the list's capacity to its two bytes.
            messageList.TrimExcess();
            RawData = messageList;
            return messageList;
        }
        public string Info
        {
            // Empty, so a log entry for this command carries only its cmd and raw fields.
            get { return ""; }
        }

        /// <summary>
        /// TimeOuts and Msgs2Ignore satisfy ITxResponceMSG; nothing here sets them, so they stay
        /// null until a caller assigns them.
        /// </summary>
        public Queue<int> TimeOuts
        {
            get;
            set;
        }

        public List<ScanToolSubCommand> Msgs2Ignore
        {
            get;
            set;
        }
    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
