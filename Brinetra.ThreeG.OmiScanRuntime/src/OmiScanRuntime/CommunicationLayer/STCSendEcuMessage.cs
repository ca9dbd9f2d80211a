namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System.Collections.Generic;
    using Payload_Types;

    /// <summary>
    /// A STC carrying an ECU item sent by an SELLATIX.
    /// </summary>
    class STCSendEcuMessage : STCBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCSendEcuMessage()
        {
            Command = ScanToolSubCommand.SendEcuMessage;
        }

        #endregion Constructor

        #region Methods

        #region IScanToolCommand

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="messageBytes">The message bytes.</param>
        /// <returns>True is success else false.</returns>
        public override bool ParseMessage(List<byte> messageBytes)
        {
            // Payload is assigned from a constructor call, so it is never null here and this
            // always returns true; parse failures must be detected from the EcuItem itself.
            Payload = new EcuItem(messageBytes);
            return (Payload != null);
        }

        #endregion IScanToolCommand

        #endregion Methods
    }
}
