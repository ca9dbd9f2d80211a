/*
 * Carries one flash information block to event handlers; the block is set in the constructor and
 * exposed read-only as RFIB.
 */
using System;
using System.Timers;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class FlashBankEventArgs : EventArgs
    {
        public ReadFlashInformationBlock RFIB { get; private set; }

        public FlashBankEventArgs(ReadFlashInformationBlock p_RFIB)
        {
            RFIB = p_RFIB;
        }
    }
}
