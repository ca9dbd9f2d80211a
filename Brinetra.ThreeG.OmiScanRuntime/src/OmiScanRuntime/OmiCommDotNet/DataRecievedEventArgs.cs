using System;

namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// Carries one message received from the tool.
    /// </summary>
    public class DataRecievedEventArgs : EventArgs
    {
        public DataRecievedEventArgs(OmiCommRxMessage msg)
        {
            Msg = msg;
        }

        public OmiCommRxMessage Msg { get; private set; }
    }
}
