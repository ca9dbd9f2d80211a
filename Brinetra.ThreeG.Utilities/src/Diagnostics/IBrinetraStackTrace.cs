/*
 * Frame-access contract that BrinetraStackTrace forwards to and looks for in the extended
 * assembly.
 */
namespace Brinetra.ThreeG.Utilities.Diagnostics
{
    public interface IBrinetraStackTrace
    {
        BrinetraStackFrame GetFrame(int frameNumber);
        int GetFrameCount();
    }
}
