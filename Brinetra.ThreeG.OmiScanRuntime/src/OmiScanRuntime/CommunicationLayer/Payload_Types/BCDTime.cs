namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    using System;

    /// <summary>
    /// The BCD time payload type.
    /// </summary>
    public class BCDTime
    {
        #region Properties

        /// <summary>
        /// Gets or sets the hour.
        /// </summary>
        /// <value>The hour.</value>
        public int Hour { get; private set; }
        /// <summary>
        /// Gets or sets the minute.
        /// </summary>
        /// <value>The minute.</value>
        public int Minute { get; private set; }
        /// <summary>
        /// Gets or sets the second.
        /// </summary>
        /// <value>The second.</value>
        public int Second { get; private set; }
        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BCDTime"/> class.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        public BCDTime(DateTime dateTime)
        {
            // Each field becomes its BCD form, so 13:45:07 gives 0x13, 0x45 and 0x07.
            this.Hour = ScanMath.IntToIntBCD(dateTime.Hour);
            this.Minute = ScanMath.IntToIntBCD(dateTime.Minute);
            this.Second = ScanMath.IntToIntBCD(dateTime.Second);
        }
        #endregion Constructor
    }
}
