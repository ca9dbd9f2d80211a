namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
}
