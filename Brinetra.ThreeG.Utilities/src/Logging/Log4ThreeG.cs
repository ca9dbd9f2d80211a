using System;
using log4net;

namespace Brinetra.ThreeG.Utilities.Logging
{
    /// <summary>
    /// An IThreeGLog that writes through the log4net logger of the given name, so the levels and
    /// appenders set up by Logging apply to it.
    /// </summary>
    public class Log4ThreeG : IThreeGLog
    {
        readonly ILog _log;

        public Log4ThreeG(string name)
        {
            _log = LogManager.GetLogger(name);
        }

        public void Debug(object message) { _log.Debug(message); }
        public void Debug(object message, Exception exception) { _log.Debug(message, exception); }
        public void DebugFormat(string format, params object[] args) { _log.DebugFormat(format, args); }
        public void Info(object message) { _log.Info(message); }
        public void Info(object message, Exception exception) { _log.Info(message, exception); }
        public void Warn(object message) { _log.Warn(message); }
        public void Warn(object message, Exception exception) { _log.Warn(message, exception); }
        public void Error(object message) { _log.Error(message); }
        public void Error(object message, Exception exception) { _log.Error(message, exception); }
        public void Fatal(object message) { _log.Fatal(message); }
        public void Fatal(object message, Exception exception) { _log.Fatal(message, exception); }
    }
}
