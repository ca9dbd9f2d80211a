/*
 * Declares a parameterless callback type returning nothing, used for comms detection.
 */
namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    internal delegate void CommsDetectDelegate();
}
