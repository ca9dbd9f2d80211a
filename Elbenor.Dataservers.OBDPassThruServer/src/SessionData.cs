/*
 * Holds what has been read from the vehicle during the current session: fault lists, supported
 * live and freeze-frame items, supported tests and identification entries. OBDPassThruCommand
 * keeps one static instance, so every command reads and writes the same data. Clear returns it to
 * an empty state, and readers such as CODECOUNT treat a null list as empty.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Logging;

namespace Elbenor.Dataservers.OBDPassThruServer
{
    public class SessionData
    {
        #region Protected Members

        /// <summary>
        /// Lists are set to null rather than emptied, so callers must check for null. FaultCount
        /// goes back to zero and LastCommsTime restarts at the current time.
        /// </summary>
        public void Clear()
        {
            if (_log != null)
            {
                _log.Debug("Clearing session data");
            }
            FaultList = null;
            // Treats clearing as fresh activity, just as Execute stamps this value after a
            // successful comms command.
            LastCommsTime = DateTime.Now;

            FaultListMode3 = null;
            FaultListMode7 = null;
            FaultListMode10 = null;
            FaultCount = 0;
            SupportedLiveDataItems = null;
            SupportedFreezeLiveDataItems = null;
            SupportedTests = null;
            RpmDataItem = null;
            TempDataItem = null;
            ObdSupDataItem = null;
            identResponses = null;
        }

        #endregion


        #region Public and Protected Members

        /// <summary>
        /// The list of faults read from the ECU.
        /// </summary>
        public List<Fault> FaultList
        {
            get;
            set;
        }

        /// <summary>
        /// Set to DateTime.Now by Execute and by repeating commands when _isCommsCommand is true.
        /// </summary>
        public DateTime LastCommsTime
        {
            get;
            set;
        }

        public List<Fault> FaultListMode3
        {
            get;
            set;
        }
        public List<Fault> FaultListMode7
        {
            get;
            set;
        }
        public List<Fault> FaultListMode10
        {
            get;
            set;
        }
        /// <summary>
        /// Kept separately from the lists; CODECOUNT uses FaultList.Count, not this value.
        /// </summary>
        public int FaultCount
        {
            get;
            set;
        }
        public List<LiveDataItem> SupportedLiveDataItems
        {
            get;
            set;
        }
        public List<LiveDataItem> SupportedFreezeLiveDataItems
        {
            get;
            set;
        }
        /// <summary>
        /// Entries are EOBDTestResultsData; their IsValid accepts only modes 5 and 6.
        /// </summary>
        public List<EOBDTestResultsData> SupportedTests
        {
            get;
            set;
        }
        public LiveDataItem RpmDataItem
        {
            get;
            set;
            
        }
        public LiveDataItem TempDataItem
        {
            get;
            set;

        }
        public LiveDataItem ObdSupDataItem
        {
            get;
            set;
            
        }
        /// <summary>
        /// Each entry's strings are trimmed as they are set.
        /// </summary>
        public List<InfoItemData> identResponses
        {
            get;
            set;
        }


        #endregion

        #region Protected Members

        /// <summary>
        /// Clear logs only when this is not null.
        /// </summary>
        protected IThreeGLog _log = Logging.GetLog();

        #endregion

    }
}
