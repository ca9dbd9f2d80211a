namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    /// <summary>
    /// Delegate StartFaultReadDelegate
    /// </summary>
    public delegate void StartFaultReadDelegate();
}
