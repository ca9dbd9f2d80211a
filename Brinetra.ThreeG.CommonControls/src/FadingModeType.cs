namespace Brinetra.ThreeG.CommonControls
{
    /// <summary>
    /// How a FadePanel changes its images: None fades only on FadeNow, Cycle fades to the next
    /// image every fade delay.
    /// </summary>
    public enum FadingModeType
    {
        None = 0,
        Cycle
    }
}
