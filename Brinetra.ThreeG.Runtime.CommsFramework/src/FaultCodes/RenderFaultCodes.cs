/*
 * Fault rendering modes, where All and None alias 1 and 2; Undefined is 0, the default.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes
{
    public enum RenderFaultCodes
    {
        Undefined,
        RenderAllFaults,
        RenderKnownFaultsOnly,
        All = RenderAllFaults,
        None = RenderKnownFaultsOnly
    }
}
