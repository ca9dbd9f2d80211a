/*
 * Carries one parsed scan-tool command to the handlers of ScanToolComms._scanToolCommandReceived.
 */
using System;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCReceivedEventArgs :EventArgs
    {
        public STCReceivedEventArgs(IScanToolCommand cmd)
        {
            Command = cmd;
        }

        public IScanToolCommand Command { get; set; }
    }
}
