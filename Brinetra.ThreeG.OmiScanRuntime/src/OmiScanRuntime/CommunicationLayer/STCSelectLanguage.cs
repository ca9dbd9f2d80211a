namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A STC telling an SELLATIX to switch to the selected language.
    /// </summary>
    public class STCSelectLanguage : STCBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCSelectLanguage()
        {
            Command = ScanToolSubCommand.SelectLanguage;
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
            // Same three-byte layout as the ECU selection: command, sub command, language
            // identifier. A Payload that does not fit in a byte makes Convert.ToByte throw instead
            // of truncating.
            var message = new List<byte>
            {
                (byte)ScanToolCommand.STCCommand,
                (byte)Command,
                
                // The human identifier of the selected language
                Convert.ToByte(Payload)
            };

            message.TrimExcess();
            return message;
        }

        #endregion IScanToolCommand

        #endregion Methods
    }
}
