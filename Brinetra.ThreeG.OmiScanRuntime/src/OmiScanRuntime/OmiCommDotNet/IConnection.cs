using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;

namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// Defines a connection to the tool, with an <see cref="P:IsOpen"/> property
    /// to determine whether the connection is open.
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// Gets a value indicating whether the current
        /// connection is open.
        /// </summary>
        bool IsOpen { get; }

        /// <summary>
        /// Tries to open a connection to the first FtdiDevice device found
        /// with a supported description.
        /// </summary>
        /// <returns><see cref="F:Result.NO_ERROR"/> if successful;
        /// otherwise <see cref="F:Result.ERROR"/>.</returns>
        Result Open();

        /// <summary>
        /// Tries to open a connection to the FtdiDevice device at the
        /// specified location.
        /// </summary>
        /// <param name="location">Location of the device.</param>
        /// <returns><see cref="F:Result.NO_ERROR"/> if successful;
        /// otherwise <see cref="F:Result.ERROR"/>.</returns>
        Result Open(uint location);

        /// <summary>
        /// Tries to open a connection to the FtdiDevice device with
        /// the described description.
        /// </summary>
        /// <param name="description">Description of the device.</param>
        /// <returns><see cref="F:Result.NO_ERROR"/> if successful;
        /// otherwise <see cref="F:Result.ERROR"/>.</returns>
        Result Open(string description);

        /// <summary>
        /// Re-opens the current connecion if it is already open.
        /// </summary>
        /// <returns><see cref="F:Result.NO_ERROR"/> if successful;
        /// otherwise <see cref="F:Result.ERROR"/>.</returns>
        Result ReOpen();

        /// <summary>
        /// Closes the current connection if it is open.
        /// </summary>
        void Close();

        /// <summary>
        /// Starts a reset on the tool.
        /// </summary>
        /// <returns><see cref="F:Result.NO_ERROR"/> if successful;
        /// otherwise <see cref="F:Result.ERROR"/>.</returns>
        Result BeginReset();

        /// <summary>
        /// Completes a reset on the tool of the specified reset mode.
        /// </summary>
        /// <param name="mode">The reset mode.</param>
        /// <returns><see cref="F:Result.NO_ERROR"/> if successful;
        /// otherwise <see cref="F:Result.ERROR"/>.</returns>
        Result CompleteReset(ResetMode mode);

        /// <summary>
        /// Sends an array of data to the tool.
        /// </summary>
        /// <param name="data">Data to be sent to the tool.</param>
        /// <returns><see cref="F:Result.NO_ERROR"/> if successful;
        /// otherwise <see cref="F:Result.ERROR"/>.</returns>
        Result WriteData(byte[] data);

        /// <summary>
        /// Copies data from the receive buffer and puts it into
        /// an array of bytes to be used by the diagnostic modules.
        /// </summary>
        /// <remarks>
        /// The buffer needs to be copied by the diag module. A reference
        /// will not suffice.
        /// </remarks>
		/// <param name="data">Area to store the data to.</param>
        /// <param name="numBytes">Number of bytes copied.</param>
        /// <returns><see cref="F:Result.NO_ERROR"/> if successful;
        /// otherwise <see cref="F:Result.ERROR"/>.</returns>
        Result ReadData(ref byte[] data, out uint numBytes);

        /// <summary>
        /// Sends an ACK to the tool.
        /// </summary>
        void Ack();

        /// <summary>
        /// Sets the baud rate for communication with the tool.
        /// </summary>
        /// <param name="baudRate">The baud rate.</param>
        /// <returns>
        ///   <c>true</c> if successful.
        /// </returns>
        bool SetBaudRate(int baudRate);
    }
}
