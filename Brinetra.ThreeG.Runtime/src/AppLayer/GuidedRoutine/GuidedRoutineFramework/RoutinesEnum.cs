/*
 * Declares four named values, numbered 0 to 3 in declaration order.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    public enum RoutinesEnum
    {
        InProgress,
        Completed,
        Approved,
        Rejected
    }
}
