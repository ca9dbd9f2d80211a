namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// Specifies the type of tool connection.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// The tool is connected via the PassThru device.
        /// </summary>
        PassThruConnection,

        /// <summary>
        /// The tool is connected using a direct FTDI connection.
        /// </summary>
        FtdiDirectDriveConnection,

        /// <summary>
        /// The tool is connected using an RS232 connection.
        /// </summary>
        RS232
    }
}
