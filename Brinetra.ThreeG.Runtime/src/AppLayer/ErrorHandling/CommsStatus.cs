namespace Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling
{
    /// <summary>
    /// Comms Status
    /// </summary>
    public enum CommsStatus
    {
        /// <summary>
        /// Running
        /// </summary>
        Running = 0,
        /// <summary>
        /// Not Running
        /// </summary>
        NotRunning = 1,
        /// <summary>
        /// In Error
        /// </summary>
        InError = 2,
    }
}
