using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.H8Debuging
{
    /// <summary>
    /// Handler signature for debug text events carried in H8DebugEventArgs.
    /// </summary>
    public delegate void H8DebugTextDelegate(H8DebugEventArgs args);

    /// <summary>
    /// Hands the runtime's debug text to whoever listens on DebugText.
    /// </summary>
    public static class H8Debug
    {
        public static event H8DebugTextDelegate DebugText;

        public static void Text(string text)
        {
            H8DebugTextDelegate handler = DebugText;
            if (handler != null)
            {
                handler(new H8DebugEventArgs(text));
            }
        }
    }
}
