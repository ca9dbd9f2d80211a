using System;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Configurations
{
    /// <summary>
    /// Defaults for a fault-tolerant CAN link; derived classes override the layer name and add
    /// transport settings.
    /// </summary>
    public class FTCANPhysicalLayerSettings : PhysicalLayerSettings
    {
        /// <summary>
        /// Synchronization Jump Width.
        /// </summary>
        protected readonly System.Nullable<int> SyncJumpWidth;

        /// <summary>
        /// Bit sampling point rate.
        /// </summary>
        protected readonly System.Nullable<int> BitSamplePoint;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FTCANPhysicalLayerSettings() : base()
        {
            PhysicalLayer = "FT_CAN";

            // Data rate in bits per second, here 50 kbit/s.
            DataRate = 50000;
            FlushBeforeTx = true;
            // Sample point as a percentage of the bit time.
            BitSamplePoint = 68;
            SyncJumpWidth = 15;
        }
    }
}
