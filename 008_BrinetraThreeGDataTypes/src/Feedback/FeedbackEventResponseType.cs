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
        AppDefined
    }
}
