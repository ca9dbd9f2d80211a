namespace Brinetra.ThreeG.Utilities.Logging
{
    /// <summary>
    /// The lowest level that reaches the appenders. The mixed-case names are the same levels
    /// under the names the dataservers use.
    /// </summary>
    public enum LoggingLevelType
    {
        OFF,
        FATAL,
        ERROR,
        WARN,
        INFO,
        DEBUG,
        ALL,
        Off = OFF,
        Fatal = FATAL,
        Error = ERROR,
        Warn = WARN,
        Info = INFO,
        Debug = DEBUG,
        All = ALL,
    }
}
