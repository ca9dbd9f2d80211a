namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    /// <summary>
    /// Delegate DebugMessageDelegate
    /// </summary>
    /// <param name="message">The message.</param>
    public delegate void DebugMessageDelegate(string message);
}
