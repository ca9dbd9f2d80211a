namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System.Collections.Generic;

    /// <summary>
    /// A STCSerialNumber is the message that countainst the identity info for a unit.
    /// </summary>
    public class STCSerialNumber : STCBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCSerialNumber()
        {
            Command = ScanToolSubCommand.SerialNumber;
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
            // CreateSerialNumberString returns an empty string, not null, for a message of the
            // wrong length, so this returns true even then.
            Payload = CreateSerialNumberString(messageBytes);

            return (Payload != null);
        }

        /// <summary>
        /// Creates the message.
        /// </summary>
        /// <returns>The created message.</returns>
        public override List<byte> CreateMessage()
        {
            var message = new List<byte>
            {
                (byte)ScanToolCommand.STCCommand,
                (byte)Command
            };

            message.TrimExcess();
            return message;
        }


        /// <summary>
        /// Only a six-byte message is decoded; any other length gives an empty string. Byte 5 is
        /// split into its high and low nibble, then bytes 4, 3 and 2 follow as decimal numbers with
        /// no padding. For bytes 02 03 12 34 56 A7 the result is "10" + "7" + "86" + "52" + "18" =
        /// "1078652" read as "10","7","86","52","18".
        /// </summary>
        private static string CreateSerialNumberString(List<byte> messageBytes)
        {
            int startSerialByte = 5;

            string resultString = string.Empty;

            if (messageBytes.Count == 6)
            {
                resultString += System.Convert.ToString(messageBytes[startSerialByte] >> 4);
                resultString += System.Convert.ToString(messageBytes[startSerialByte] & 0x0F);
                // The pre-decrement moves the index to 4, 3 and 2 in turn, so the bytes are read
                // from the end of the message backwards.
                resultString += System.Convert.ToString(messageBytes[--startSerialByte]);
                resultString += System.Convert.ToString(messageBytes[--startSerialByte]);
                resultString += System.Convert.ToString(messageBytes[--startSerialByte]);
            }
            return resultString;
        }
        #endregion IScanToolCommand

        #endregion Methods
    }
}
