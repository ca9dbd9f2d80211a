namespace Brinetra.ThreeG.DataTypes.Feedback
{
    /// <summary>
    /// Possible user replies; implicit numbering means inserting a member shifts every later value.
    /// </summary>
    public enum FeedbackEventResponseType
    {
        On,
        Off,
        Ok,
        Retry,
        Cancel,
        Yes,
        No,
        Accept,
        Back,
        Exclamation,
        LeftRight,
        Up,
        Down,
        AppDefined,
        // Names the callers use: new values first, then names for values above.
        Abort,
        Cleardtcs,
        Fault,
        Generic,
        ListSelect,
        Next,
        Options3,
        Page1,
        Page2,
        Quit,
        Reset,
        OK = Ok
    }
}
