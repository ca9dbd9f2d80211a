namespace Brinetra.ThreeG.Runtime.AppLayer.JobSheets
{
    /// <summary>
    /// Columns of the job sheet table.
    /// </summary>
    internal enum JobSheetTableCol
    {
        /// <summary>
        /// Implicit indices from 0 in column order; Open button last.
        /// </summary>
        Date,
        Manufacturer,
        Model,
        Registration,
        Vin,
        Surname,
        OpenButton
    }
}
