using System;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// A message taken from a bus logger, with the time it was seen, its frame identifier and the
    /// addresses of an extended frame; a log entry (e.g. an error frame) carries no data of its own.
    /// </summary>
    public class LoggedMessage : Message
    {
        public enum LoggedMessageType
        {
            Message,
            Log
        }

        public LoggedMessage(byte[] data, DateTime timestamp)
            : base(data)
        {
            Timestamp = timestamp;
            MessageType = LoggedMessageType.Message;
        }

        public DateTime Timestamp { get; private set; }

        public int FrameID { get; set; }

        public int TgtAddr { get; set; }

        public LoggedMessageType MessageType { get; set; }
    }
}
