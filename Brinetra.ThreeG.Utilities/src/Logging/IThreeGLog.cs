using System;

namespace Brinetra.ThreeG.Utilities.Logging
{
    /// <summary>
    /// The log that Logging.GetLog hands to a class: one named logger, written at the level of each call.
    /// </summary>
    public interface IThreeGLog
    {
        void Debug(object message);
        void Debug(object message, Exception exception);
        void DebugFormat(string format, params object[] args);
        void Info(object message);
        void Info(object message, Exception exception);
        void Warn(object message);
        void Warn(object message, Exception exception);
        void Error(object message);
        void Error(object message, Exception exception);
        void Fatal(object message);
        void Fatal(object message, Exception exception);
    }
}
