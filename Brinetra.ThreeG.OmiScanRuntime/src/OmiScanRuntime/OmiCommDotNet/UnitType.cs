using Brinetra.ThreeG.BravitecScanRuntime.BravitecCommDotNet;
namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// Specifies the unit types.
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// The tool type has not yet been set.
        /// </summary>
        [SELLATIXSupported(false)]
        [UnitReset(false)]
        [RTSLine(false)]
        NotSet,

        /// <summary>
        /// The tool type is OmiNspect.
        /// </summary>
        [SELLATIXSupported(true)]
        [UnitReset(false)]
        [RTSLine(true)]
        OmiNspect,

        /// <summary>
        /// The tool type is OmiScan.
        /// </summary>
        [SELLATIXSupported(true)]
        [UnitReset(true)]
        [RTSLine(false)]
        OmiScan,

        /// <summary>
        /// The tool type is a hybrid VCI.
        /// </summary>
        [SELLATIXSupported(true)]
        [UnitReset(true)]
        [RTSLine(false)]
        HybridVCI,

        /// <summary>
        /// The tool type is OmiPro.
        /// </summary>
        [SELLATIXSupported(true)]
        [UnitReset(true)]
        [RTSLine(false)]
        OmiPro,

        /// <summary>
        /// The tool type is OmiCheck.
        /// </summary>
        [SELLATIXSupported(true)]
        [UnitReset(true)]
        [RTSLine(false)]
        OmiCheck,

        /// <summary>
        /// The tool type is OmiVCI.
        /// </summary>
        [SELLATIXSupported(true)]
        [UnitReset(false)]
        [RTSLine(true)]
        OmiVCI,

        /// <summary>
        /// The tool type is OmiNspect without SELLATIX support.
        /// </summary>
        [SELLATIXSupported(false)]
        [UnitReset(false)]
        [RTSLine(true)]
        OmiNspectNoSELLATIX,
    }
}
