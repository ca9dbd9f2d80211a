namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A STCSelectEcuRequest specifies an ecu to switch to.
    /// 
    /// A STCSelectEcuRequest is created either from another STC message 
    /// or client code and then injected into the stream. When injected the code looks 
    /// for a STC buffer that has a bus address in it and matches selected ID. 
    /// When a match is found the this STCSelectEcuRequest causes the buffer pointer in stream to point at it.
    /// </summary>
    public class STCSelectEcuRequest : STCBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCSelectEcuRequest()
        {
            Command = ScanToolSubCommand.SelectEcuRequest;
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
            // The message is always three bytes: command, sub command, then the ECU identifier.
            // Convert.ToByte throws if Payload is null-free but above 255 or not convertible, so
            // callers must set a byte-sized value before calling.
            var message = new List<byte>
            {
                (byte)ScanToolCommand.STCCommand,
                (byte)Command,
                
                // The human identifier of the selected ecu. 
                Convert.ToByte(Payload)
            };

            // The list is built from a fixed initializer, so trimming only drops spare capacity
            // and leaves the bytes unchanged.
            message.TrimExcess();
            return message;
        }

        #endregion IScanToolCommand

        #endregion Methods
    }
}
