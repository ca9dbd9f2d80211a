namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    /// <summary>
    /// How far should we unwind when unloading a control flow?
    /// </summary>
    internal enum UnwindDepth
    {
        /// <summary>
        /// Go back to the ECU menu.
        /// </summary>
        EcuMenu,

        /// <summary>
        /// Go back to the top level menu.
        /// </summary>
        TopLevelMenu
    }
}
