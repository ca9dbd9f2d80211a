namespace Brinetra.ThreeG.Runtime.CommsFramework.Downloader
{
    /// <summary>
    /// Enumeration holding the States that a ProgrammingTask can exist in.
    /// </summary>
    public enum ProgrammingTaskStateType : uint
    {
        /// <summary>
        /// Idle is 0, so a default value reads as a task not yet started.
        /// </summary>
        Idle,
        Current,
        Pass,
        Fail
    }
}
