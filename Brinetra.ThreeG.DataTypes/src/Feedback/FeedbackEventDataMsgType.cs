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
        ErrorNotification,
        // Names the callers use: new values first, then names for values above.
        UpdateStatusStrip,
        NotificationShowVciConnectForm,
        NotificationUpdateStatus,
        Timeout,
        TimedDisplayMsg,
        MsgTypeIgnitionOffTimeout,
        Dialog,
        OK__IGNITION_OFF_ON = IgnitionOffOn
    }
}
