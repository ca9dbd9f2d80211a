namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    /// <summary>
    /// Type of Force mode running
    /// </summary>
    public enum ForceOutputMode
    {
        /// <summary>
        /// In a force output menu session
        /// </summary>
        SessionMode,

        /// <summary>
        /// In dialog box mode
        /// </summary>
        MenuDialogMode
    }
}
