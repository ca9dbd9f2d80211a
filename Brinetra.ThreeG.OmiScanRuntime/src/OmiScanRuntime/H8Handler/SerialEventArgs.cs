using System;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// The serial number read from the tool.
    /// </summary>
    public class SerialEventArgs : EventArgs
    {
        public SerialEventArgs(string serial)
        {
            Serial = serial;
        }

        public string Serial { get; private set; }
    }
}
