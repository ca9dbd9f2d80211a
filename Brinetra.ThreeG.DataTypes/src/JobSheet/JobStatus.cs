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
        Report,
        // Names the callers use: new values first, then names for values above.
        Open,
        In_Progress,
        Closed,
        Complete = Completed
    };
}
