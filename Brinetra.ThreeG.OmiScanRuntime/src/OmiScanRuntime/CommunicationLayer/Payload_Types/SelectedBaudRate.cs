namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// Carries the baud rate reported back by the scan tool.
    /// </summary>
    public class SelectedBaudRate
    {
        /// <summary>
        /// Constructor for case of a scan tool response/answer
        /// </summary>
        public SelectedBaudRate(int baudRate)
        {
            this.BaudRate = baudRate;
        }

        public int BaudRate { get; private set; }
    }
}
