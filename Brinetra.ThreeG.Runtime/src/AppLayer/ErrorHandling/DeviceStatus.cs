namespace Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling
{
    /// <summary>
    /// Device Status
    /// </summary>
    public enum DeviceStatus
    {
        /// <summary>
        /// Connected
        /// </summary>
        Connected = 0,
        /// <summary>
        /// Not Connected
        /// </summary>
        NotConnected = 1,
    }
}
