using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.H8Debuging
{
    /// <summary>
    /// Handler signature for debug text events carried in H8DebugEventArgs.
    /// </summary>
    public delegate void H8DebugTextDelegate(H8DebugEventArgs args);
}
