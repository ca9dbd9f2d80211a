using System;
using System.Linq;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Configurations
{
    /// <summary>
    /// Fault-tolerant CAN defaults plus ISO 15765 transport parameters and addressing.
    /// </summary>
    public class FTISO15765PhysicalLayerSettings : FTCANPhysicalLayerSettings
    {
        /// <summary>
        /// The Block Size from the External Tester Transmit Side.
        /// The other side's values is sent in the Flow Control.
        /// Defaults to 0xFFFF.
        /// </summary>
        protected readonly System.Nullable<int> BSTx;

        /// <summary>
        /// The Block Size from the External Tester Receive Side.
        /// Defaults to 0x00.
        /// </summary>
        protected readonly System.Nullable<int> Iso15765BS;

        /// <summary>
        /// DSTminRx. Minimum separation time for consecutive frames.
        /// Defaults to 0x00.
        /// </summary>
        protected readonly System.Nullable<int> Iso15765STMin;

        /// <summary>
        /// Number of Wait Frames on the Receive Side.
        /// The number of Wait Frames allowed by the External Tester.
        /// Defaults to 0x00.
        /// </summary>
        protected readonly System.Nullable<int> ISO15765WftMax;

        /// <summary>
        /// DSTminTx.
        /// Default set to 0xFFFF.
        /// When the seperation time is set to 0xFFFF, the tool shall use the 
        /// separation time supplied by the ECU.
        /// Defaults to 0xFFFF.
        /// </summary>
        protected readonly System.Nullable<int> STminTx;

        /// <summary>
        /// CAN Mixed Format. Defaults to 0x00.
        /// </summary>
        protected readonly System.Nullable<int> CANMixedFormat;

        public FTISO15765PhysicalLayerSettings() : base()
        {
            // Replaces the base layer name so this transport variant is selected instead of raw
            // FT_CAN.
            PhysicalLayer = "FT_ISO15765";
            // Single-byte ECU, tester and functional addresses used for this link.
            EcuAddress = ( byte )0xE0;
            TesterAddress = ( byte )0xF1;
            FunctionalAddress = ( byte )0xDF;

            // 0xFFFF on the transmit side defers to the block size the ECU sends in its flow
            // control.
            BSTx = 0xFFFF;
            // A receive block size of 0 lets the ECU send all consecutive frames without waiting
            // for further flow control.
            Iso15765BS = 0x00;
            Iso15765STMin = 0x00;
            ISO15765WftMax = 0x00;
            // 0xFFFF makes the tool use the separation time supplied by the ECU.
            STminTx = 0xFFFF;
            CANMixedFormat = 0x00;
        }
    }
}
