/*
 * Exchanges input box data in both directions. Outgoing frames are built from an InputBoxMessage
 * Payload. Incoming frames are parsed by SELLATIXInputBox, which replaces that Payload only when
 * parsing succeeds. TimeOuts and Msgs2Ignore are plain settable properties with no values of their
 * own.
 */
using System.Collections.Generic;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    /// <summary>
    /// Actual key pressed is viewable by reading payload as a InputBoxMessage
    /// </summary>
    public class STCSellatixInputBox : STCBase, ILogScan, ITxResponceMSG
    {
        /// <summary>
        /// Outgoing frames carry an InputBoxMessage, but incoming replies are parsed into an
        /// SELLATIXInputBox.
        /// </summary>
        public STCSellatixInputBox()
            : base()
        {
            this.Command = ScanToolSubCommand.SellatixInputBox;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            // Payload is cleared first, so a failed parse leaves it null and returns false instead
            // of keeping the outgoing request.
            Payload = null;

            var msg = new SELLATIXInputBox();
            if (msg.Parse(messageBytes))
            {
                Payload = msg;
            }
            else
            {
                var strBuilder = new StringBuilder();
                foreach (var error in msg.Errors)
                {
                    strBuilder.AppendLine(error);
                }
            }

            return Payload != null;
        }

        public override List<byte> CreateMessage()
        {          
            var payload = Payload as InputBoxMessage;

            // Frame is 0x10, the command byte, Key as one byte, then every byte of Value. The list
            // is also stored in RawData.
            var toReturn = new List<byte> { 0x010, (byte)this.Command, (byte)payload.Key };

            toReturn.AddRange(payload.Value);

            this.RawData = toReturn;
            return toReturn;
        }

        #region ILog Members

        public string Info
        {
            get
            {
                var item = Payload as ILogScan;
                string retVal = null;
                if (item != null)
                {
                    retVal = item.Info;
                }
                // Falls back to an empty string when Payload gives no text, so callers always get
                // a non-null string.
                return retVal ?? string.Empty;
            }
        }

        /// <summary>
        /// Timeout expecting reply
        /// </summary>
        public Queue<int> TimeOuts { get; set; }

        /// <summary>
        /// List of messages to ignore
        /// </summary>
        public List<ScanToolSubCommand> Msgs2Ignore { get; set; }
        #endregion
    }
}
