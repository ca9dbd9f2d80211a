using System;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Configurations
{
    /// <summary>
    /// Defaults for a single-wire CAN link, including the high-speed rate and the tool-controlled
    /// switches.
    /// </summary>
    public class SWCANPhysicalLayerSettings : PhysicalLayerSettings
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
        /// The User data rate in bits per second for the SW-CAN HS channel.
        /// </summary>
        protected readonly System.Nullable<int> SW_CAN_HS_Data_Rate;

        /// <summary>
        /// This represents the configuration for allowing the tool to configure the data rate of the SW-CAN channel.
        /// This is the signal we use to toggle between low (0), and high (1).
        /// </summary>
        protected readonly System.Nullable<int> SW_CAN_SpeedChange_Enable;

        /// <summary>
        /// This represents the configuration for allowing the tool to turn on/off 1k resistor pull-up on ToolPlug.
        /// This is the signal we use to send internal data to the termination resistor.
        /// </summary>
        protected readonly System.Nullable<int> SW_CAN_Res_Switch;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SWCANPhysicalLayerSettings() : base()
        {
            PhysicalLayer = "SW_CAN";

            // Normal single-wire rate of 33,333 bit/s; the high-speed rate below applies only when
            // the speed change is used.
            DataRate = 33333;
            FlushBeforeTx = true;
            // Sample point as a percentage of the bit time.
            BitSamplePoint = 86;
            SyncJumpWidth = 14;

            // High-speed rate of 83,333 bit/s, 2.5 times the normal rate.
            SW_CAN_HS_Data_Rate = 83333;
            // 0 keeps the channel at the low rate; 1 selects high.
            SW_CAN_SpeedChange_Enable = 0;
            // 0 leaves the tool-side pull-up resistor unswitched by default.
            SW_CAN_Res_Switch = 0;
        }
    }
}
