using Brinetra.ThreeG.Utilities.Endianness;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Filters
{
    /// <summary>
    /// A filter on the 4-byte CAN identifier at the start of a CAN message.
    /// </summary>
    public class CanFilter : Filter
    {
        public CanFilter(byte[] maskFilter, byte[] patternFilter, FilterType filterType)
            : base(maskFilter, patternFilter, null, filterType)
        {
        }

        /// <summary>
        /// Passes the identifier the ECU answers on (testerAddress); on ISO15765 the flow-control
        /// frames go to the ECU's identifier (ecuAddress).
        /// </summary>
        public CanFilter(int testerAddress, int ecuAddress, bool can29bit)
            : base(EndianBitConverter.Big.GetBytes(can29bit ? 0x1FFFFFFF : 0x7FF), EndianBitConverter.Big.GetBytes(testerAddress), EndianBitConverter.Big.GetBytes(ecuAddress), FilterType.Pass)
        {
        }
    }
}
