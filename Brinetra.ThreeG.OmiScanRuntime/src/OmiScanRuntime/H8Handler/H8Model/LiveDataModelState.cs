using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    /// <summary>
    /// Specifies the states of a live data mode model.
    /// </summary>
    public enum LiveDataModelState
    {
        /// <summary>
        /// Live data is not running.
        /// </summary>
        Stopped,

        /// <summary>
        /// Live data is suspended.
        /// </summary>
        Suspended,

        /// <summary>
        /// Live data is running.
        /// </summary>
        Running
    }
}
