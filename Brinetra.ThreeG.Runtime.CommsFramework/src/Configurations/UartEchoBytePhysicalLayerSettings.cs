/*
 * Fixed defaults for a UART echo-byte physical layer: the constructor names the layer, sets a 9600
 * data rate, fills nine timing limits and selects five-baud wake-up. The limits are readonly, so
 * derived classes can read them but never reassign them after construction.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Configurations
{
    public class UartEchoBytePhysicalLayerSettings : PhysicalLayerSettings
    {
        #region Members

        /// <summary>
        /// These are declared nullable, yet the only constructor assigns all nine, so none is null
        /// once built.
        /// </summary>
        protected readonly int? UEB_T0_MIN;
        protected readonly int? UEB_T1_MAX;
        protected readonly int? UEB_T2_MAX;
        protected readonly int? UEB_T3_MAX;
        protected readonly int? UEB_T4_MIN;
        protected readonly int? UEB_T5_MAX;
        protected readonly int? UEB_T7_MIN;
        protected readonly int? UEB_T7_MAX;
        protected readonly int? UEB_T9_MIN;

        #endregion

        #region Constructors

        public UartEchoBytePhysicalLayerSettings()
        {
            this.PhysicalLayer = "UART_ECHO_BYTE";
            DataRate = 9600;
            UEB_T0_MIN = 10;
            UEB_T1_MAX = 400;
            UEB_T2_MAX = 200;
            UEB_T3_MAX = 300;
            UEB_T4_MIN = 1;
            UEB_T5_MAX = 1000;
            UEB_T7_MIN = 1;
            UEB_T7_MAX = 40;
            UEB_T9_MIN = 1;
            WakeUpMode = "FiveBaudInit";
        }

        #endregion
    }
}
