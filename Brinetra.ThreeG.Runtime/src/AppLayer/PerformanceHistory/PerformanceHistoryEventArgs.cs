using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.PerformanceHistory
{
    /// <summary>
    /// Performance History Event Args
    /// </summary>
    public class PerformanceHistoryEventArgs : EventArgs
    {
        /// <summary>
        /// Null until set; the empty constructor leaves no list.
        /// </summary>
        private List<PerformanceDataItem> _performanceData;

        /// <summary>
        /// Constructor
        /// </summary>
        public PerformanceHistoryEventArgs()
        {

        }

        /// <summary>
        /// Get and set the performance data
        /// </summary>
        public List<PerformanceDataItem> PerformanceData
        {
            get { return this._performanceData; }
            set { this._performanceData = value; }
        }
    }
}
