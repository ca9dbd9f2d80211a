namespace Brinetra.ThreeG.DataTypes.Errors
{
    /// <summary>
    /// How serious an error is, from no error up to fatal. The parts of the program grew their
    /// own names for the same grades; each name is kept so that every caller reads as written,
    /// and a name that differs only in case has the same value.
    /// </summary>
    public enum ErrorLevel
    {
        None = 0,
        Unspecified,
        Verbose,
        Debug,
        FlowLevel,
        INFORMATIONAL,
        CONTINUENOLOG,
        Detected,
        Concern,
        Minor,
        MINOR = Minor,
        NonCritical,
        Recoverable,
        Moderate,
        Warning,
        ERROR_CONFIRM,
        Error,
        ErrorType,
        Fault,
        Failure,
        Major,
        MajorFault,
        Severe,
        Critical,
        CRITICAL = Critical,
        CriticalError,
        ERR_CRITICAL,
        CriticalSoftware,
        NonRecoverable,
        HardFail,
        Fatal,
        FATAL = Fatal,
        FatalError,
        FatalDeveloper
    }
}
