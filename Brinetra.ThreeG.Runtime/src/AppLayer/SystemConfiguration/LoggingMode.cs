/*
 * Defines a logging mode entry, which pairs a mode string with text for display, and a typed
 * collection of such entries built on CollectionBase.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    public class LoggingModes
    {
        #region Constants
        /// <summary>
        /// Level names intended for LoggingMode; the property itself accepts any string.
        /// </summary>
        public const string DEBUG_MODE = "DEBUG";
        public const string INFO_MODE = "INFO";
        public const string WARN_MODE = "WARN";
        public const string ERROR_MODE = "ERROR";
        public const string FATAL_MODE = "FATAL";
        public const string OFF_MODE = "OFF";
        #endregion

        #region Fields
        /// <summary>
        /// Both fields start as empty strings rather than null, so a new entry reads as empty text.
        /// </summary>
        private string _loggingMode = string.Empty;
        private string _displayValue = string.Empty;
        #endregion

        #region CSTR
        public LoggingModes()
        {
        }
        #endregion

        #region Properties
        public string LoggingMode
        {
            get { return _loggingMode; }
            set { _loggingMode = value; }
        }

        public string DisplayValue
        {
            get { return _displayValue; }
            set { _displayValue = value; }
        }
        #endregion  
    }

    /// <summary>
    /// Collection of loggingmodes
    /// </summary>
    public class LoggingModesCollection : System.Collections.CollectionBase
    {
        #region CSTR
        public LoggingModesCollection() { }
        #endregion

        #region Members
        public void Add(LoggingModes aLoggingModes)
        {
            List.Add(aLoggingModes);
        }

        /// <summary>
        /// An out-of-range index is ignored rather than thrown: with three entries, Remove(3) and
        /// Remove(-1) leave the collection unchanged.
        /// </summary>
        public void Remove(int index)
        {
            //See if the index is in range. If so, Remove the index
            //that was passed in
            if (index <= Count - 1 && index >= 0)
                List.RemoveAt(index);
        }

        /// <summary>
        /// Unlike Remove, this throws from the underlying list when the index is out of range.
        /// </summary>
        public LoggingModes Item(int Index)
        {
            return (LoggingModes)List[Index];
        }
        #endregion
    }
}
