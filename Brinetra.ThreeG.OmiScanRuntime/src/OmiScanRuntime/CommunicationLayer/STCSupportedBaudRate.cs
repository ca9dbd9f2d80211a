namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System;
    using System.Collections.Generic;
    using Payload_Types;

    /// <summary>
    /// A STCSupportedBaudRate is the message that asks for list of supported baud rates at SELLATIX level.
    /// </summary>
    public class STCSupportedBaudRate: STCBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCSupportedBaudRate()
        {
            Command = ScanToolSubCommand.SupportedBaudRate;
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
            // The check needs more than four bytes, so a message of exactly four is rejected even
            // though the value read needs only four bytes from index 0.
            bool validSize = messageBytes.Count > _minSize;
            if (validSize)
            {
                Payload = ScanMath.IntFrom4ScanBytes(messageBytes, 0);
            }
            else
            {
                Payload = null;
            }
            return validSize;
        }

        /// <summary>
        /// Creates the message.
        /// </summary>
        /// <returns>The created message.</returns>
        public override List<byte> CreateMessage()
        {
            // Payload must be a SelectedBaudRate; any other type leaves info null and the next
            // access to BaudRate throws.
            var info = Payload as SelectedBaudRate;
            var buffer = new List<byte>
            {
                (byte)ScanToolCommand.STCCommand,
                (byte)Command
            };

            // The baud rate is appended after the command and sub command as four bytes.
            ScanMath.UInt32IntoListByte(buffer, (UInt32)info.BaudRate);
            RawData = buffer;
            return buffer;
        }

        #endregion IScanToolCommand

        #endregion Methods

        #region Data

        private const int _minSize = 4;

        #endregion Data
    }
}
