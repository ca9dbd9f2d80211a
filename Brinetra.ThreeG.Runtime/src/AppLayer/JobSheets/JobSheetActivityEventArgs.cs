/*
 * Event argument carrying a list of job sheet activities to handlers; the list is assigned after
 * construction.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.JobSheet;

namespace Brinetra.ThreeG.Runtime.AppLayer.JobSheets
{
    public class JobSheetActivityEventArgs : EventArgs
    {
        private List<Activity> _JobSheetActivity;

        public JobSheetActivityEventArgs()
        {
        }
        /// <summary>
        /// Stores the caller's list reference as given, so it stays null until set.
        /// </summary>
        public List<Activity> JobSheetActivity
        {
            get { return _JobSheetActivity; }
            set { _JobSheetActivity = value; }
        }
    }
}
