namespace Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling
{
    /// <summary>
    /// Expanding Form Status
    /// </summary>
    public enum ExpandingFormStatus
    {
        /// <summary>
        /// Showing
        /// </summary>
        Showing = 0,
        /// <summary>
        /// Not Showing
        /// </summary>
        NotShowing = 1,
    }
}
