namespace Brinetra.ThreeG.DataTypes.Feedback
{
    /// <summary>
    /// Reason shown while waiting; None is zero and so the default.
    /// </summary>
    public enum WaitReason
    {
        None,
        ConnectingVCI
    }
}
