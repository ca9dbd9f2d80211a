/*
 * Carries the bank number, start offset and byte count of a flash read request. Only the
 * constructor sets them, and it stores them unchanged.
 */
namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public class ReadFlashBankRequest
    {
        #region Constructor

        public ReadFlashBankRequest(int bankNumber, int startOffset, int numBytes)
        {
            BankNumber = bankNumber;
            StartOffset = startOffset;
            NumBytes = numBytes;
        }
        #endregion Constructor

        #region Properties

        public int BankNumber { get; private set; }
        public int StartOffset { get; private set; }
        public int NumBytes { get; private set; }
        #endregion Properties



    }
}
