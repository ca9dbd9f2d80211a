/*
 * Carries one OmiScanDialog to event handlers; the dialog cannot be replaced once built.
 */
using System;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class OmiScanDialogEventArgs:EventArgs
    {
        public OmiScanDialog Dialog { get; private set; }

        public OmiScanDialogEventArgs(OmiScanDialog dialog)
        {
            this.Dialog = dialog;
          
        }
    }
}
