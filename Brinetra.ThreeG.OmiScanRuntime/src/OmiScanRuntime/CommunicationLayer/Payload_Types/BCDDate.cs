namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    using System;

    /// <summary>
    /// The BCD date payload type.
    /// </summary>
    public class BCDDate
    {
        #region Properties

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>The year.</value>
        public int Year { get; private set; }
        /// <summary>
        /// Gets or sets the month.
        /// </summary>
        /// <value>The month.</value>
        public int Month { get; private set; }
        /// <summary>
        /// Gets or sets the day.
        /// </summary>
        /// <value>The day.</value>
        public int Day { get; private set; }
        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BCDDate"/> class.
        /// </summary>
        /// <param name="date">The date.</param>
        public BCDDate(DateTime date)
        {
            int year;
            // Keeps only the last two digits of the year, so 2024 becomes 24 and then BCD 0x24.
            // Years before 2000 wrap the same way.
            int.TryParse(date.Year.ToString().Remove(0, 2), out year);
            this.Year = ScanMath.IntToIntBCD(year);
            this.Month = ScanMath.IntToIntBCD(date.Month);
            this.Day = ScanMath.IntToIntBCD(date.Day);
        }
        #endregion Constructor
    }
}
