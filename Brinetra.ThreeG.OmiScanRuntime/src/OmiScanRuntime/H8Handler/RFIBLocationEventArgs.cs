using System;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// Event data holding an integer location.
    /// </summary>
    public class RFIBLocationEventArgs : EventArgs
    {
        /// <summary>
        /// initializes a RFIB event args object
        /// </summary>
        /// <param name="location">The location.</param>
        public RFIBLocationEventArgs(int location)
        {
            Location = location;
        }

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <value>The location.</value>
        public int Location { get; private set; }
    }
}
