namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// Whether a system test has been run yet.
    /// </summary>
    public enum SystemTestStatus
    {
        NotExecuted
    }
}
