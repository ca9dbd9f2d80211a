namespace Brinetra.ThreeG.DataTypes.Errors
{
    /// <summary>
    /// The answer the handler that showed an error gives back to the code that raised it.
    /// NoActionRequired stands until a handler sets another.
    /// </summary>
    public enum ErrorHandlingReturnStatus
    {
        NoActionRequired = 0,
        ReportMessage_Only,
        OK,
        Pass,
        Continue,
        Ignore,
        ClearError,
        Retry,
        RETRY = Retry,
        Cancel,
        Abort,
        No,
        Finish,
        CLOSE_CONTEXT_BROWSER
    }
}
