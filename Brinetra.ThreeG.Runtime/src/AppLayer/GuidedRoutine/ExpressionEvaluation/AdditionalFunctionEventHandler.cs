namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.ExpressionEvaluation
{
    /// <summary>
    /// Delegate that defines the structure of a addition function event handler
    /// </summary>
    /// <param name="sender">Calling object</param>
    /// <param name="e">Custom Event Args</param>
    public delegate void AdditionalFunctionEventHandler(object sender, AdditionalFunctionEventArgs e);
}
