namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard
{
    /// <summary>
    /// One step of the wizard: shows a page and wires its Next, Back and details-entered handlers.
    /// </summary>
    public delegate void ChangePage();

    /// <summary>
    /// New text for a wizard button.
    /// </summary>
    public delegate void ChangeText(string text);

    /// <summary>
    /// Whether the wizard may move in one direction.
    /// </summary>
    public delegate void CanMove(bool allow);
}
