using System;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// Event data holding an integer memory map version.
    /// </summary>
    public class ReFlashMemMapVersionEventArgs : EventArgs
    {
        /// <summary>
        /// initializes a re-flash command event args object
        /// </summary>
        /// <param name="version">The version.</param>
        public ReFlashMemMapVersionEventArgs(int version)
        {
            Version = version;
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public int Version { get; private set; }
    }
}
