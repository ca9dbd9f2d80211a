/*
 * Routes info and debug text from anywhere in the framework to whichever handlers are attached to
 * the two public delegate fields of one shared instance. The format variants build the string
 * first, then each call forwards it to its handler, and with no handler attached the message is
 * simply dropped.
 */
using System.Diagnostics;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    /// <summary>
    /// This class is the logger
    /// </summary>
    public class LoggerSingleton
    {
        public InfoMessageDelegate InfoMessage;
        public DebugMessageDelegate DebugMessage;
        /// <summary>
        /// Created once during type initialisation; the protected constructor leaves Instance as
        /// the only way to reach it.
        /// </summary>
        private static readonly LoggerSingleton _instance = new LoggerSingleton();


        #region  Public methods
        #region Constructors
        /// <summary>
        /// Protected constructor follows the singleton patert. This forces the class to use the Instance property
        /// </summary>
        protected LoggerSingleton()
        {
        }
        #endregion
        #endregion


        #region Public properties and methods

        public static LoggerSingleton Instance
        {
            [DebuggerStepThrough]
            get { return _instance; }
        }
        #endregion

        #region Public methods
        [DebuggerStepThrough]
        public void Info(object message)
        {
            // A null message throws here, before any handler is checked.
            onInfo(message.ToString());
        }

        [DebuggerStepThrough]
        public void InfoFormat(string format, params object[] args)
        {
            Info(string.Format(format, args));
        }

        [DebuggerStepThrough]
        public void Debug(object message)
        {
            OnDebug(message.ToString());
        }

        [DebuggerStepThrough]
        public void DebugFormat(string format, params object[] args)
        {
            Debug(string.Format(format, args));
        }

        #endregion

        #region Private methods
        private void onInfo(string message)
        {
            // Checking for null lets logging run before any handler is attached.
            if (InfoMessage != null)
                InfoMessage(message);
        }

        private void OnDebug(string message)
        {
            if (DebugMessage != null)
                DebugMessage(message);
        }
        #endregion
    }
}
