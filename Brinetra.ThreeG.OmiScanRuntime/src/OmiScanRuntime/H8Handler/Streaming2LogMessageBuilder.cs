using System;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// A class to hadle incomming STCCommands into MSG_STREAM events
    /// that can be read in the OmiScanHandler and sent to StreamAnalyser
    /// </summary>
    class Stream2LogBuilder : IScanMSGBuilder
    {
        private ScanToolComms _scanTool;
        private bool _bPlayingBackStream = false;
        private MSGStreamDelegate _MSGStreamDelegateCallBack;
        private bool _bEndOfMenuIdleRx = false;
        private static readonly Stream2LogBuilder _instance;
        private int m_iMsgNo = 0;
        

        /// <summary>
        /// Initializes the <see cref="Stream2LogBuilder"/> class.
        /// </summary>
        static Stream2LogBuilder()
        {
            _instance = new Stream2LogBuilder();
        }

        /// <summary>
        /// Private Consructor
        /// </summary>
        private Stream2LogBuilder(){
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static Stream2LogBuilder Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Subscribes the specified scan tool.
        /// </summary>
        /// <param name="scanTool">The scan tool.</param>
        public void Subscribe(ScanToolComms scanTool) 
        {
            _scanTool = scanTool;
            _scanTool._scanToolCommandReceived += new ScanToolComms.ScanToolCommandReceived(_scanTool__scanToolCommandReceived);
        }

        /// <summary>
        /// Unsubscribes this instance.
        /// </summary>
        public void Unsubscribe() 
        {
            if (_scanTool != null)
                _scanTool._scanToolCommandReceived -= _scanTool__scanToolCommandReceived;
        }

        /// <summary>
        /// Streamings the playback.
        /// </summary>
        /// <param name="bPlayingBackStream">if set to <c>true</c> [b playing back stream].</param>
        public void StreamingPlayback(bool bPlayingBackStream) 
        {
            _bPlayingBackStream = bPlayingBackStream;
        }

        /// <summary>
        /// Sets the call back.
        /// </summary>
        /// <param name="callBack">The call back.</param>
        public void SetCallBack(MSGStreamDelegate callBack) 
        {
            _MSGStreamDelegateCallBack = callBack;
        }

        /// <summary>
        /// Handles the _scanToolCommandReceived event of the _scanTool control.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="e">The <see cref="Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.STCReceivedEventArgs"/> instance containing the event data.</param>
        void _scanTool__scanToolCommandReceived(object obj, STCReceivedEventArgs e) {

            // Messages are numbered from 1 during playback; outside it the number stays 0.
            if (_bPlayingBackStream)
            {
                m_iMsgNo++;
            }
            else
            {
                m_iMsgNo = 0;
            }

            switch (e.Command.Command)
            {
                case ScanToolSubCommand.MsgStream:
                    STCMsgStream incomingCommand = e.Command as STCMsgStream;
                    // Capture and replay are always opposite, taken from the playback flag.
                    this._MSGStreamDelegateCallBack(new MSGStreamEventArgs(!_bPlayingBackStream, _bPlayingBackStream, incomingCommand.Start,
                        incomingCommand.StreamingComplete, incomingCommand.LogNo, incomingCommand.LogsMax,
                        incomingCommand.NoStreams, m_iMsgNo, incomingCommand.NoOfMsgs));
                    // A completed live capture that held streams arms playback for the next idle
                    // message.
                    if (!incomingCommand.NoStreams && !_bPlayingBackStream && incomingCommand.StreamingComplete)
                    {
                        _bEndOfMenuIdleRx = true;
                    }
                    break;
                case ScanToolSubCommand.Idle:
                    // The flag is cleared first so one capture triggers exactly one playback.
                    if (_bEndOfMenuIdleRx)
                    {
                        _bEndOfMenuIdleRx = false;
                        //Start the replay of a stream
                        _scanTool.PlayBackStream();
                    }
                    break;
                default:
                    break;
            }
        }
    }

#if false // older copy of MSGStreamEventArgs; the one in MSGStreamEventArgs.cs is built
    /// <summary>
    /// MSG_STREAM Event Arguments
    /// </summary>
    public class MSGStreamEventArgs : EventArgs
    {
        /// <summary>
        /// initializes a new instance of the <see cref="MSGStreamEventArgs"/> class.
        /// </summary>
        /// <param name="capture">if set to <c>true</c> [capture].</param>
        /// <param name="replay">if set to <c>true</c> [replay].</param>
        /// <param name="start">if set to <c>true</c> [start].</param>
        /// <param name="complete">if set to <c>true</c> [complete].</param>
        /// <param name="logNo">The log no.</param>
        /// <param name="logsMax">The logs max.</param>
        /// <param name="noStreams">if set to <c>true</c> [no streams].</param>
        /// <param name="msgNo">The MSG no.</param>
        /// <param name="msgMax">The MSG max.</param>
        public MSGStreamEventArgs(bool capture, bool replay, bool start,
            bool complete, byte logNo, byte logsMax, bool noStreams, int msgNo, int msgMax)
        {
            Capture = capture;
            Replay = replay;
            Start = start;
            Complete = complete;
            LogNo = logNo;
            LogsMax = logsMax;
            NoStreams = noStreams;
            MsgNo = msgNo;
            MsgMax = msgMax;
        }

        /// <summary>
        /// Gets a value indicating whether is entering stream mode
        /// </summary>
        public bool Capture { get; private set; }
        
        /// <summary>
        /// Gets a value indicating whether is entering replay mode.
        /// </summary>
        /// <value><c>true</c> if replay; otherwise, <c>false</c>.</value>
        public bool Replay { get; private set; }
        
        /// <summary>
        /// Gets a value indicating whether this instance start msg received.
        /// </summary>
        public bool Start { get; private set; }
        
        /// <summary>
        /// Gets a value indicating whether  completem.
        /// </summary>
        /// <value><c>true</c> if complete; otherwise, <c>false</c>.</value>
        public bool Complete { get; private set; }
        
        /// <summary>
        /// Gets the log no.
        /// </summary>
        public byte LogNo { get; private set; }
        
        /// <summary>
        /// Gets the logs max.
        /// </summary>
        public byte LogsMax { get; private set; }
        
        /// <summary>
        /// Gets a value indicating whether [no streams].
        /// </summary>
        public bool NoStreams { get; private set; }

        /// <summary>
        /// Gets the MSG no.
        /// </summary>
        public int MsgNo { get; private set; }
        
        /// <summary>
        /// Gets the MSG max.
        /// </summary>
        public int MsgMax { get; private set; }
    }
#endif
}
