using System;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    /// <summary>
    /// One line of debug text from the runtime.
    /// </summary>
    public class H8DebugEventArgs : EventArgs
    {
        public H8DebugEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
