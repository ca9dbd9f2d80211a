namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System.Collections.Generic;

    /// <summary>
    /// A STCInitSerialComms is the message that initializes the serial communications.
    /// </summary>
    internal class STCInitSerialComms : STCBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCInitSerialComms()
        {
            Command = ScanToolSubCommand.InitSerialComms;
        }

        #endregion Constructor

        #region Methods

        #region IScanToolCommand

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="messageBytes">The message bytes.</param>
        /// <returns>True is success else false.</returns>
        /// <remarks>
        /// The message has no payload, so we always return true.
        /// </remarks>
        public override bool ParseMessage(List<byte> messageBytes)
        {
            // The message carries no payload, so any bytes, including an empty list, are accepted.
            return true;
        }

        #endregion IScanToolCommand

        #endregion Methods
    }
}
