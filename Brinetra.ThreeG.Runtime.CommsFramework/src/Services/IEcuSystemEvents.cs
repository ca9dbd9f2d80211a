namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    /// <summary>
    /// Delegate Event Handler for the EcuIdentServiceResults on the EcuSystem class.
    /// </summary>
    public delegate void EcuIdentUpdateEventHandler(object obj, EcuIdentUpdateEventArgs e);
}
