using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System.Collections.Generic;
    using Payload_Types;

    /// <summary>
    /// A STCWholeMenu returns the options available to the client.
    /// </summary>
    class STCWholeMenu : STCBase, ILogScan
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCWholeMenu()
        {
            Command = ScanToolSubCommand.WholeMenu;
        }

        #endregion Constructor

        #region IScanToolCommand

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="messageBytes">The message bytes.</param>
        /// <returns>True is success else false.</returns>
        public override bool ParseMessage(List<byte> messageBytes)
        {
            // Always true, because the constructed menu item is never null.
            Payload = new ScanToolMenuItem(messageBytes);
            return (Payload != null);
        }

        #endregion IScanToolCommand

        #region Logging
        #region ILogScan

        public string Info
        {
            get
            {
                // Gives null when the payload does not implement ILogScan.
                var res = Payload as ILogScan;
                if (res != null)
                    return res.Info;

                return null;
            }
        }

        #endregion ILogScan
        #endregion Logging
    }
}
