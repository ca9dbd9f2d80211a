namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// Specifies the tool reset modes.
    /// </summary>
    public enum ResetMode
    {
        /// <summary>
        /// The tool is to run normally.
        /// </summary>
        Menu,

        /// <summary>
        /// The tool is to enter programming mode after reset.
        /// </summary>
        Program
    }
}
