namespace Brinetra.ThreeG.DataTypes.EOBD
{
    /// <summary>
    /// Whether an item is offered when the PID it relies on is supported, or when it is not.
    /// </summary>
    public enum PIDLogic
    {
        Supported,
        NotSupported
    }
}
