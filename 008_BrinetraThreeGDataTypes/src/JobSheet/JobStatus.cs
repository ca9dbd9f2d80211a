namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    /// <summary>
    /// Job state; reordering members changes any stored numeric values.
    /// </summary>
    public enum JobStatus
    {
        Suspended,
        Completed,
        New,
        Empty,
        Report
    };
}
