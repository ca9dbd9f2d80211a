namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System.Collections.Generic;

    /// <summary>
    /// A STCSoftwareVersionRequest is the message that requests info about an SELLATIX unit's
    /// software version.
    /// </summary>
    public class STCSoftwareVersionRequest : STCBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCSoftwareVersionRequest()
        {
            Command = ScanToolSubCommand.SoftwareVersionRequest;
        }

        #endregion Constructor

        #region Methods

        #region IScanToolCommand

        /// <summary>
        /// Creates the message.
        /// </summary>
        /// <returns>The created message.</returns>
        public override List<byte> CreateMessage()
        {
            // The third byte is a selection filter sent as zero. RawData is kept so ToString can
            // show the bytes that were sent.
            var buffer = new List<byte>
            {
                (byte)ScanToolCommand.STCCommand,
                (byte)Command,
                0x00, //UINEx selection filter
            };
            RawData = buffer;
            return buffer;
        }

        #endregion IScanToolCommand

        #endregion Methods
    }
}
