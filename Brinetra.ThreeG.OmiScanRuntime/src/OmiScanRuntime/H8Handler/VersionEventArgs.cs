using System;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// A software version read from the tool.
    /// </summary>
    public class VersionEventArgs : EventArgs
    {
        public VersionEventArgs(string version)
        {
            Version = version;
        }

        public string Version { get; private set; }
    }
}
