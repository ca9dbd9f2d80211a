namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System.Collections.Generic;
    using Payload_Types;

    /// <summary>
    /// A STCVehicleIdMessage is the message tells which vehicle the SELLATIX is connected to.
    /// </summary>
    public class STCVehicleIdMessage : STCBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCVehicleIdMessage()
        {
            Command = ScanToolSubCommand.VehicleIdMessage;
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
            // Always true: a constructor never yields null.
            Payload = new VehicleIdMessage(messageBytes);
            return (Payload != null);
        }

        #endregion IScanToolCommand

        #endregion Methods

    }
}
