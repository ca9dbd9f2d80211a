namespace Brinetra.ThreeG.DataTypes.Feedback
{
    /// <summary>
    /// Reason shown while waiting; None is zero and so the default.
    /// </summary>
    public enum WaitReason
    {
        None,
        ConnectingVCI,
        // Names the callers use: new values first, then names for values above.
        WaitingForCommunications,
        WaitingForDevice
    }
}
