namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// The flash blocks a re-flash erases: how many, from which block on.
    /// </summary>
    public class EraseBlockRequest
    {
        public EraseBlockRequest(int numberOfBlocks, int startingBlockNumber)
        {
            NumberOfBlocks = numberOfBlocks;
            StartingBlockNumber = startingBlockNumber;
        }

        public int NumberOfBlocks { get; private set; }
        public int StartingBlockNumber { get; private set; }
    }
}
