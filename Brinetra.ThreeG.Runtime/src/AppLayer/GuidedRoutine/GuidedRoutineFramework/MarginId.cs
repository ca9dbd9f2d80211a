namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    /// <summary>
    /// Indicates Button or Image margin identifiers
    /// </summary>
    public enum MarginId
    {
        /// <summary>
        /// Lower-case member names; if routine content refers to margins by name, renaming breaks
        /// that content.
        /// </summary>
        left,
        top,
        bottom,
        right
    }
}
