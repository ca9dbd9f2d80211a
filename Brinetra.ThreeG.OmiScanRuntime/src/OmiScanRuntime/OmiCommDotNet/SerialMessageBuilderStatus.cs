using System.Linq;

namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// Specifies the serial message builds status.
    /// </summary>
    /// <remarks>
    /// The values here are used to address an array, 
    /// so must not change and also, they are sequential
    /// from 0.
    /// </remarks>
    internal enum SerialMessageBuilderStatus : uint
    {
        /// <summary>
        /// The message has been completely received
        /// and built.
        /// </summary>
        Complete = 0x00,

        /// <summary>
        /// The message has not been completely received.
        /// </summary>
        Incomplete = 0x01,

        /// <summary>
        /// The message has been received but is not in
        /// the correct format.
        /// </summary>
        Invalid = 0x02
    }
}
