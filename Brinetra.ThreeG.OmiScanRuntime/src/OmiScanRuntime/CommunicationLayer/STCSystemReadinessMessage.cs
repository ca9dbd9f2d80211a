using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System.Collections.Generic;
    using Payload_Types;

    /// <summary>
    /// A STCSystemReadinessMessage is the message that returns the 
    /// 'Readiness' for the SELLATIX's current ECU.
    /// </summary>
    public class STCSystemReadinessMessage : STCBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCSystemReadinessMessage()
        {
            Command = ScanToolSubCommand.SystemReadinessMessage;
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
            // The constructor result is never null, so this always returns true.
            Payload = new SystemReadinessMessage(messageBytes);
            return (Payload != null);
        }

        #endregion IScanToolCommand

        #endregion Methods
    }
}
