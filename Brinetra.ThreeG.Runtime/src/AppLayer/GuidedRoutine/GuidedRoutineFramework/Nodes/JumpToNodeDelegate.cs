namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// Delegate for jumping to a specific node within the GuidedRoutine File
    /// </summary>
    public delegate void JumpToNodeDelegate(int jumpNodeID);
}
