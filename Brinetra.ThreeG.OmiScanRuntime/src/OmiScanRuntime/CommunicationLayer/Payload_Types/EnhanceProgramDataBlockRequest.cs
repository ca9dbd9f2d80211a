namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// One block of data a re-flash writes, with its number, the block count and its address.
    /// </summary>
    public class EnhanceProgramDataBlockRequest
    {
        public EnhanceProgramDataBlockRequest(int blockNumber, int totalNumberOfBlocks, int startAddress, byte[] blockData)
        {
            BlockNumber = blockNumber;
            TotalNumberOfBlocks = totalNumberOfBlocks;
            StartAddress = startAddress;
            BlockData = blockData;
        }

        public int BlockNumber { get; private set; }
        public int TotalNumberOfBlocks { get; private set; }
        public int StartAddress { get; private set; }
        public byte[] BlockData { get; private set; }
    }
}
