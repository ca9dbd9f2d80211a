/*
 * Declares a public contract that exposes a single read-only text property, Info.
 */
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public interface ILogScan
    {
        string Info { get; }
    }
}
