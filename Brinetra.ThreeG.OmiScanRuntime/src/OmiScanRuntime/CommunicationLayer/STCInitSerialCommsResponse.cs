/*
 * Answers the scan tool's serial-comms initialisation with a Response-type message that names the
 * tech-centre connection type. Any incoming InitSerialComms message is accepted without its bytes
 * being read, and the log text holds only a date and time.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCInitSerialCommsResponse : STCBase, ILogScan
    {
        public STCInitSerialCommsResponse()
        {
            Command = ScanToolSubCommand.InitSerialComms;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            return true;
        }

        public override List<byte> CreateMessage()
        {
            List<byte> message = new List<byte>() {
                (byte)ScanToolCommand.Response,
                (byte)ScanToolSubCommand.InitSerialComms, 
                Convert.ToByte(ConnectionType.TECH_CENTER) };
            message.TrimExcess();
            RawData = message;
            return message;
        }

        #region ILogScan Members

        /// <summary>
        /// The date and time are read when Info is called, not when the message arrived.
        /// </summary>
        public string Info
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                LogHelper.AppendXML(sb, "Date", DateTime.Now.ToShortDateString());
                LogHelper.AppendXML(sb, "Time", DateTime.Now.ToShortTimeString());
                return sb.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Cast to a byte as the third message byte, so its values must stay within 0 to 255.
        /// </summary>
        public enum ConnectionType : int
        {
            TECH_CENTER = 2,
        }
    }
}
