namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
}
