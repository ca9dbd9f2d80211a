namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    /// <summary>
    /// Job sheet groupings; Suspended is zero and so the default value.
    /// </summary>
    public enum JobSheetCategory
    {
        Suspended,
        Completed,
        Searched,
        // Names the callers use: new values first, then names for values above.
        Search = Searched
    };
}
