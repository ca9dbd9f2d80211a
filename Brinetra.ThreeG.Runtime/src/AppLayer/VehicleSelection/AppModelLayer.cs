namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    /// <summary>
    /// Which layer chosed by user
    /// </summary>
    public enum AppModelLayer
    {
        /// <summary>
        /// Layer chosen by the user; None means no choice yet.
        /// </summary>
        ThreeG,
        H8,
        None
    }
}
