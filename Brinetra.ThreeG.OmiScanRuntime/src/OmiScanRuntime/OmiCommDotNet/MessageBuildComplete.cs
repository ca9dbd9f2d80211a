namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// Called when an Omi comms message has been built.
    /// </summary>
    /// <param name="message">The message that was built.</param>
    internal delegate void MessageBuildComplete(OmiCommRxMessage message);
}
