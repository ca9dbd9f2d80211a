namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// The ActivateUnitResponse payload type.
    /// </summary>
    public class ActivateUnitResponse
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivateUnitResponse"/> class.
        /// </summary>
        /// <param name="status">The activation status.</param>
        public ActivateUnitResponse(ActivateUnitStatus status)
        {
            // Stored as given.
            this.Status = status;
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the activation status of this <see cref="ActivateUnitResponse"/>.
        /// </summary>
        /// <value>The activation status.</value>
        public ActivateUnitStatus Status { get; private set; }
        #endregion
    }
}
