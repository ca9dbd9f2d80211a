/*
 * Event data carrying one menu path string, held in a settable property that starts null.
 */
using System;

namespace Brinetra.ThreeG.Runtime.AppLayer.JobSheets
{
    public class JobSheetVehicleMenuEventArgs:EventArgs
    {
        private string _MenuPath;

        public JobSheetVehicleMenuEventArgs()
        {}

        public string MenuPath
        {
            get { return _MenuPath; }
            set { _MenuPath = value; }
        }
    }
}
