namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// Specifies the mode of communications.
    /// </summary>
    public enum OmiCommMode
    {
        /// <summary>
        /// The tool is to go into programming mode.
        /// </summary>
        Programming,

        /// <summary>
        /// The tool is to go into user mode.
        /// </summary>
        User
    }
}
