using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// Builder that listens to a ScanToolComms. Subscribe and Unsubscribe should be called in
    /// pairs.
    /// </summary>
    interface IScanMSGBuilder
    {
        void Subscribe(ScanToolComms scanTool);
        void Unsubscribe();

        // Flag used to indicate to the Trim builder that it should save the stream
        // data isntead of playing it back when the permissions are granted.
        void StreamingPlayback(bool bPlayingBackStream);

    }
}
