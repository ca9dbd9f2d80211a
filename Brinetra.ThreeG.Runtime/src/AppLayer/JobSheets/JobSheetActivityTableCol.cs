namespace Brinetra.ThreeG.Runtime.AppLayer.JobSheets
{
    /// <summary>
    /// Columns of the job sheet activity table.
    /// </summary>
    internal enum JobSheetActivityTableCol
    {
        /// <summary>
        /// The members are implicitly numbered from 0, so the order is meant to follow the activity
        /// table's column order; reordering moves data between columns.
        /// </summary>
        Date,
        Ecu,
        Description,
        Result,
        XmlData,
        OpenStreamButton,
        /// <summary>
        /// Button column last; adding a data column before it changes its index.
        /// </summary>
        DeleteButton
    }
}
