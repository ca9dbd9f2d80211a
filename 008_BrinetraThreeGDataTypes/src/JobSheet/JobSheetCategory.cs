namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    /// <summary>
    /// Job sheet groupings; Suspended is zero and so the default value.
    /// </summary>
    public enum JobSheetCategory
    {
        Suspended,
        Completed,
        Searched
    };
}
