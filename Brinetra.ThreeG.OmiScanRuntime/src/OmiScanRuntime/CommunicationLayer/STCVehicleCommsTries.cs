using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System.Collections.Generic;
    using Payload_Types;

    /// <summary>
    /// A STCVehicleCommsTries is the message tells the start and end of SELLATIX's attempts
    /// to communicate with the ECUs attached to the vehicle.
    /// </summary>
    public class STCVehicleCommsTries : STCBase
    {


        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCVehicleCommsTries()
        {
            Command = ScanToolSubCommand.VehicleCommsTries;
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
            // Always true, because a newly constructed payload is never null.
            Payload = new VehicleCommsAttempt(messageBytes);
            return (Payload != null);
        }

        #endregion IScanToolCommand

        #endregion Methods
    }
}
