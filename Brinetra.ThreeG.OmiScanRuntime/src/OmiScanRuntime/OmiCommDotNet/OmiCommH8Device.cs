
namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// Called when an attempt to open the H8 device has completed.
    /// </summary>
    /// <param name="h8status">Whether the device was opened.</param>
    public delegate void OpenH8DeviceDelegate(bool h8status);
}
