/*
 * Event argument that hands a list of jobs to event handlers; the parameterless constructor leaves
 * the list unset.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.JobSheet;

namespace Brinetra.ThreeG.Runtime.AppLayer.JobSheets
{
    public class JobSheetListEventArgs : EventArgs
    {
        #region Private Member Variables
        private List<Job> _jobSheets;
        #endregion

        public JobSheetListEventArgs()
        {
        }

        /// <summary>
        /// The getter returns whatever reference was last assigned, or null.
        /// </summary>
        public List<Job> JobSheets
        {
            get { return _jobSheets; }
            set { _jobSheets = value; }
        }
    }
}
