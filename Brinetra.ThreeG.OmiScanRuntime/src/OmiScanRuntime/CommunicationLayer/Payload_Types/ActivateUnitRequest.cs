namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// The ActivateUnitRequest payload type.
    /// </summary>
    public class ActivateUnitRequest
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivateUnitRequest"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="currentTime">The current time.</param>
        /// <param name="currentDate">The date.</param>
        /// <param name="warningDate">The warning data.</param>
        /// <param name="deactivationDate">The deactivation date.</param>
        public ActivateUnitRequest(uint key, BCDTime currentTime, BCDDate currentDate, BCDDate warningDate, BCDDate deactivationDate)
        {
            // Values are stored as given with no checks; dates and time are already converted to
            // BCD by their own types.
            this.Key = key;
            this.CurrentTime = currentTime;
            this.CurrentDate = currentDate;
            this.WarningDate = warningDate;
            this.DeactivationDate = deactivationDate;
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public uint Key { get; private set; }
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public BCDDate CurrentDate { get; private set; }
        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The time.</value>
        public BCDTime CurrentTime { get; private set; }
        /// <summary>
        /// Gets or sets the warning data.
        /// </summary>
        /// <value>The warning data.</value>
        public BCDDate WarningDate { get; private set; }
        /// <summary>
        /// Gets or sets the deactivation date.
        /// </summary>
        /// <value>The deactivation date.</value>
        public BCDDate DeactivationDate { get; private set; }
        #endregion
    }
}
