namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    /// <summary>
    /// Delegate InfoMessageDelegate
    /// </summary>
    /// <param name="message">The message.</param>
    public delegate void InfoMessageDelegate(string message);
}
