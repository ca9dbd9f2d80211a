namespace Brinetra.ThreeG.DataTypes.Feedback
{
    /// <summary>
    /// Kinds of prompt shown to the user; members rely on implicit values starting at zero.
    /// </summary>
    public enum FeedbackEventDataMsgType
    {
        OK,
        OKCancel,
        IgnitionOff,
        IgnitionOn,
        IgnitionOffOn,
        ErrorNotification
    }
}
