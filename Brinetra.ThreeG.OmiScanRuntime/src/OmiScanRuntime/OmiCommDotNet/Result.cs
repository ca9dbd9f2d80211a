namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// Return result codes for the H8Comms functions.
    /// </summary>
    public enum Result
    {
        /// <summary>
        /// Indicates that the function completed successfully.
        /// </summary>
        NO_ERROR = 0,

        /// <summary>
        /// Indicates that the function completed but comms to
        /// the tool were lost.
        /// </summary>
        COMMS_LOST,

        /// <summary>
        /// Indicates that the function failed.
        /// </summary>
        ERROR,

        /// <summary>
        /// Indicates that the function failed while attempting
        /// to reconnect to the tool.
        /// </summary>
        ERROR_RECONNECTING
    }
}
