using System;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// The security key read from the tool.
    /// </summary>
    public class SecurityKeyEventArgs : EventArgs
    {
        public SecurityKeyEventArgs(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }
}
