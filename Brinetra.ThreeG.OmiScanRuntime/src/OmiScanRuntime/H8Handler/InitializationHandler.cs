/*
 * Answers the scan tool's serial initialisation request and reports when the screen is ready after
 * it, through a single shared instance. After Subscribe attaches it to a ScanToolComms, an
 * InitSerialComms command is answered and marks a reset as pending. The next ScreenReady then
 * fires the callback given to SetCallBack once and clears the mark. Reset and Unsubscribe also
 * clear it.
 */
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public sealed class InitializationHandler : ICommunications, IScanMSGBuilder
    {
        private static readonly InitializationHandler _instance;

        static InitializationHandler()
        {
            _instance = new InitializationHandler();
        }

        private InitializationHandler()
        {
        }

        public static InitializationHandler Instance
        {
            get
            {
                return _instance;
            }
        }

        private ScanToolComms _scanTool;


        /// <summary>
        /// Set only after an InitSerialComms response has been sent, so a ScreenReady with no
        /// initialisation before it is ignored.
        /// </summary>
        private bool _isOmiScanReset = false;


        private InitializedDelegate _callBack;

        public void Reset()
        {
            _isOmiScanReset = false;
        }

        public void Subscribe(ScanToolComms scanTool)
        {
            _scanTool = scanTool;
            _scanTool._scanToolCommandReceived += new ScanToolComms.ScanToolCommandReceived(scanTool__scanToolCommandReceived);
        }

        public void Unsubscribe()
        {
            _isOmiScanReset = false;
            if (_scanTool != null) _scanTool._scanToolCommandReceived -= new ScanToolComms.ScanToolCommandReceived(scanTool__scanToolCommandReceived);
        }

        public void StreamingPlayback(bool bPlayingBackStream)
        {

        }

        public void SetCallBack(InitializedDelegate initialized)
        {
            _callBack = initialized;
        }

        /// <summary>
        /// This is the handler for the reset request from the scantool
        /// </summary>
        private void scanTool__scanToolCommandReceived(object obj, STCReceivedEventArgs e)
        {
            switch (e.Command.Command)
            {
                case ScanToolSubCommand.InitSerialComms:
                    if (_scanTool != null)
                    {
                        _scanTool.SendCommand(new STCInitSerialCommsResponse());
                        _isOmiScanReset = true;
                    }
                    break;
                case ScanToolSubCommand.ScreenReady:
                    // If no callback is set yet, the flag stays true, so a later ScreenReady after
                    // SetCallBack still fires the callback once.
                    if (_isOmiScanReset && _callBack!=null)
                    {
                        _callBack();
                        _isOmiScanReset = false;
                    }
                    break;
            }
        }

    }

}
