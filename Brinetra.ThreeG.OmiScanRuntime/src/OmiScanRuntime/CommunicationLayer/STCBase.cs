namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// The base for all STCs.
    /// </summary>
    public class STCBase : IScanToolCommand
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public STCBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="STCBase"/> class.
        /// </summary>
        /// <param name="cmd">The sub command.</param>
        public STCBase(ScanToolSubCommand cmd)
        {
            Command = cmd;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="STCBase"/> class.
        /// </summary>
        /// <param name="commandType">The command type.</param>
        public STCBase(object commandType)
        {
            // The cast throws InvalidCastException unless commandType is a boxed
            // ScanToolSubCommand or a boxed value of its underlying type.
            Command = (ScanToolSubCommand)commandType;
        }

        #endregion Constructor

        #region Methods

        #region IScanToolCommand

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="messageBytes">The message bytes.</param>
        /// <returns>True is success else false.</returns>
        public virtual bool ParseMessage(List<byte> messageBytes)
        {
            // Default for commands without a payload: every message is accepted.
            return true;
        }
        /// <summary>
        /// Creates the message.
        /// </summary>
        /// <returns>The created message.</returns>
        public virtual List<byte> CreateMessage()
        {
            // Returns null for commands that are never sent; callers must not send the result of a
            // subclass that does not override this.
            return null;
        }

        #endregion IScanToolCommand

        /// <summary>
        /// Throws if RawData has not been set, because foreach on a null list fails. Bytes are
        /// shown as two-digit hex separated by single spaces, for example "0A FF 01".
        /// </summary>
        public override string ToString()
        {
            StringBuilder tmpStrRawData = new StringBuilder();

            foreach (var raw_byte in RawData)
            {
                tmpStrRawData.Append(raw_byte.ToString("X2"));
                tmpStrRawData.Append(" ");
            }

            // Removes the trailing space added after the last byte; skipped when there were no
            // bytes.
            if (tmpStrRawData.Length > 0)
                tmpStrRawData.Remove(tmpStrRawData.Length - 1, 1);

            _info = tmpStrRawData.ToString();

            return "STC: " + Command.ToString() + " (Raw data: " + _info + ")";
        }

        #endregion Methods

        #region Types

        /// <summary>
        /// A index into the message bytes.
        /// </summary>
        protected enum MsgByteIdx
        {
            /// <summary>
            /// Byte offset for the command.
            /// </summary>
            COMMAND,

            /// <summary>
            /// Byte offset for the sub command.
            /// </summary>
            SUB_COMMAND
        }

        #endregion Types

        string _info;
        public List<byte> RawData { get; set; }

        #region IScanToolCommand

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>The command.</value>
        public ScanToolSubCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        /// <value>The payload.</value>
        public Object Payload { get; set; }

        #endregion IScanToolCommand


    }
}
