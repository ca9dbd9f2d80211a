namespace Brinetra.ThreeG.DataTypes.Actuators
{
    /// <summary>
    /// Values are ordered by stage: pre-routine, actuation, then post-routine.
    /// </summary>
    public enum ActuatorErrorReason
    {
        ErrorDuringPreRoutine = 0,
        FailedPreRoutine = 1,
        ErrorActuating = 2,
        ErrorDuringPostRoutine = 3,
        FailedPostRoutine = 4,
        // Names the callers use: new values first, then names for values above.
        None,
        OverlineValue,
        ResetUnable,
        SecurityProblem,
        SeednKeyProblem
    }
}
