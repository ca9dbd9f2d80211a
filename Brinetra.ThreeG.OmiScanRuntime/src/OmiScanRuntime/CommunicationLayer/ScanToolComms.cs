/*
 * Owns the connection to a scan tool through an OmiComm port: it opens and closes the port, sends
 * commands and delivers received messages to subscribers. Outgoing commands go to a TXManager,
 * which calls back the send, retry and timed-out handlers here, and those handlers write through
 * the port. Incoming messages are queued, and a background thread routes each one by its
 * subcommand byte, either to subscribers or into a ScanMsgQ while a stream is being recorded. The
 * ScanMsgQ later replays queued messages through the same delivery path. Open must succeed before
 * any member that uses the port, because only Open creates it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;
using System.Threading;
using Result = Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet.Result;
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class ScanToolComms
    {
        /// <summary>
        /// True only after both ConnectPort and OpenOmiscanPort return NO_ERROR; Close, and an Open
        /// that throws, set it to false.
        /// </summary>
        private bool _isOpen;
        /// <summary>
        /// Null until the first Open, which creates a new OmiComm each time. Reset, SetBaudRate,
        /// CloseThenOpen, NoSELLATIXSupportMsg and the TXManager handlers all dereference it.
        /// </summary>
        private OmiComm _omiscanPort;
        private object receiveQueueLock = new object();
        /// <summary>
        /// Filled by ReceiveCommand and drained by ReceivedCommandProcessor on its own thread;
        /// every access holds receiveQueueLock.
        /// </summary>
        private Queue<DataRecievedEventArgs> receivedEventQueue = new Queue<DataRecievedEventArgs>();
        private Thread rxCmdProcessingThread;

        private OmiCommMode _omiCommMode = OmiCommMode.User;
        /// <summary>
        /// Decides how OpenOmiscanPort opens the port: a non-empty description wins over a non-zero
        /// USB location, and with neither the default OpenPort is used. Close clears both.
        /// </summary>
        private string _passThruDescription = string.Empty;
        private uint _usbLocation;

        /// <summary>
        /// Holds diverted and streamed messages and raises PlayBackNextQueued to replay them.
        /// </summary>
        private ScanMsgQ m_ScanMsgQ = new ScanMsgQ();
        /// <summary>
        /// SendCommand hands commands to it, and the handlers for its Event_MsgSend, Event_MsgRetry
        /// and Event_MsgTimedOut do the writing and the error handling. MsgRx reports each received
        /// subcommand to it.
        /// </summary>
        private TXManager m_TXManager = new TXManager();

        #region Event handler declarations

        public delegate void ScanToolCommandReceived(object obj, STCReceivedEventArgs e);

        public delegate void ScanToolCommsLost(object obj, EventArgs e);

        public delegate void ScanReadyAfterReset(object obj, EventArgs e);

        public delegate void StreamingPlayback(object obj, ScanMSGArg e);

        public delegate void LogUploadError(object obj, EventArgs e);

        #endregion

        #region Events

        public event ScanToolCommandReceived _scanToolCommandReceived;
        public event ScanToolCommsLost _scanToolCommsLost;
        public event ScanReadyAfterReset _scanReadyAfterReset;
        public event StreamingPlayback _streamingPlayback;
        public event LogUploadError _LogUploadError;

        #endregion

        public ScanToolComms(ConnectionType requiredConnectionType)
            : this(requiredConnectionType, OmiCommMode.User, UnitType.NotSet)
        {
        }

        public ScanToolComms(ConnectionType requiredConnectionType, UnitType unitType)
            : this(requiredConnectionType, OmiCommMode.User, unitType)
        {
        }

        /// <summary>
        /// Does not create the port, which Open does; it only records the settings, logs them and
        /// wires the queue and TXManager events.
        /// </summary>
        public ScanToolComms(ConnectionType requiredConnectionType, OmiCommMode mode, UnitType unitType)
        {
            ScanLogRequired();

            StringBuilder sb = new StringBuilder();
            LogHelper.AppendXML(sb, "Time", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            LogHelper.AppendXML(sb, "ScanToolComms", "constructor");
            LogHelper.AppendXML(sb, "ConnectionType", requiredConnectionType.ToString());
            LogHelper.AppendXML(sb, "mode", mode.ToString());
            LogHelper.AppendXML(sb, "UnitType", unitType.ToString());

            LogScan.Log(LogScan.LogTypes.Action, sb.ToString());

            _omiCommMode = mode;

            _isOpen = false;
            _omiscanPort = null;

            m_ScanMsgQ.PlayBackNextQueued += ScanMsgQ_PlayBackNextQueued;
            m_TXManager.Event_MsgSend += TXManager_MsgSendHandler;
            m_TXManager.Event_MsgRetry += TXManager_MsgRetryHandler;
            m_TXManager.Event_MsgTimedOut += TXManager_MsgTimedOutHandler;
            CommsConnectionType = requiredConnectionType;
            InterfaceUnitType = unitType;
        }

        public UnitType InterfaceUnitType { get; private set; }

        public ConnectionType CommsConnectionType { get; private set; }

        #region Command threads handling


        /// <summary>
        /// Starts a new processing thread only when none exists or the previous one has stopped.
        /// </summary>
        private void CreateRxCmdProssesingThread()
        {
            if (rxCmdProcessingThread == null || (rxCmdProcessingThread.ThreadState & ThreadState.Stopped) == (ThreadState.Stopped))
            {
                // EndRxCmdProssesingThread leaves the stop event signalled; without this Reset the
                // new thread would see it set and exit at once.
                _stopRxCmdProcessor.Reset();
                rxCmdProcessingThread = new Thread(ReceivedCommandProcessor);
                rxCmdProcessingThread.Name = "rxCmdProcessingThread";
                rxCmdProcessingThread.IsBackground = true;
                rxCmdProcessingThread.Start();
            }
        }

        /// <summary>
        /// Signals the thread to stop and waits for it. It skips the wait when the calling thread
        /// has the processing thread's name, such as a handler on that thread calling Close,
        /// because Join would then wait forever.
        /// </summary>
        private void EndRxCmdProssesingThread()
        {
            if (rxCmdProcessingThread != null && rxCmdProcessingThread.IsAlive)
            {
                _stopRxCmdProcessor.Set();
                if (Thread.CurrentThread.Name != rxCmdProcessingThread.Name)
                {
                    rxCmdProcessingThread.Join();
                }
            }
        }

        /// <summary>
        /// Handles the port's data event. Invalid messages are logged as errors and dropped; valid
        /// ones are queued, so subscriber code runs on the processing thread rather than inside the
        /// port's event.
        /// </summary>
        private void ReceiveCommand(object obj, DataRecievedEventArgs e)
        {
            //**Validate message
            if (e.Msg.IsValid)
            {
                //**Save message for later processing
                lock (receiveQueueLock)
                {
                    receivedEventQueue.Enqueue(e);
                }
            }
            else
            {
                LogScan.Log(LogScan.LogTypes.Error, e.Msg.Data.BytesAsString());
            }
        }

        private object _rxCmdProcessingLock = new object();
        ManualResetEvent _stopRxCmdProcessor = new ManualResetEvent(false);

        /// <summary>
        /// Polls the stop event without blocking and dequeues at most one message per pass. The
        /// message is handled while receiveQueueLock is held, so ReceiveCommand waits until
        /// subscribers return. The 5 ms sleep happens only when nothing was handled.
        /// </summary>
        private void ReceivedCommandProcessor()
        {
            while (!_stopRxCmdProcessor.WaitOne(0, false))
            {
                bool processedEvent = false;
                lock (receiveQueueLock)
                {
                    if (receivedEventQueue.Count > 0)
                    {
                        DataRecievedEventArgs e = receivedEventQueue.Dequeue();
                        if (e != null)
                        {
                            CommandReceivedHandler(e.Msg.Data, LogScan.LogTypes.RX);
                            processedEvent = true;
                        }
                    }
                }
                if (!processedEvent)
                {
                    //**Give up timeslice
                    Thread.Sleep(5);
                }
            }
        }

        /// <summary>
        /// Byte 0 is the command type and byte 1 the subcommand, matching the layouts that
        /// CreateMessage builds; a message shorter than two bytes throws
        /// ArgumentOutOfRangeException. With no subscriber, nothing is done, not even the TXManager
        /// report.
        /// </summary>
        private void CommandReceivedHandler(List<byte> lstMsgData, LogScan.LogTypes LT)
        {
            if (_scanToolCommandReceived != null)
            {
                ScanToolSubCommand cmd = (ScanToolSubCommand)lstMsgData[1];
                // Reported before any routing, so diverted and stream messages reach TXManager
                // too.
                m_TXManager.MsgRx(cmd);

                // ScreenReady is never diverted: the ready event fires, the message is delivered,
                // and then the current diverting and playback state is announced.
                if (ScanToolSubCommand.ScreenReady == cmd)
                {
                    ScanReadyEvent(LogScan.LogTypes.RX);
                    DoCommandReceived(lstMsgData, LogScan.LogTypes.RX);
                    EventStreamingPlayback();
                    return;
                }
                if (ScanToolSubCommand.MsgStream == cmd)
                {
                    // Parsed once; the same object updates the stream queue and is delivered,
                    // logged as MsgStream.
                    IScanToolCommand Cmd = lstToIScanToolCommand(lstMsgData);
                    MsgStreamHandler(Cmd as STCMsgStream);
                    DoCommandReceived(Cmd, LogScan.LogTypes.MsgStream);
                    return;
                }

                // While diverting is on, every other message is queued in ScanMsgQ for later
                // playback instead of reaching subscribers.
                if (m_ScanMsgQ.DivertingMsg)
                {
                    LogScan.Log(LogScan.LogTypes.Diverted, lstMsgData.BytesAsString());
                    m_ScanMsgQ.Add(new MsgListQ(cmd, lstMsgData));
                }
                else
                {
                    DoCommandReceived(lstMsgData, LogScan.LogTypes.RX);
                    // Units without SELLATIX support are told about delivery and sent an
                    // acknowledgement for each message passed on. Diverted messages get neither.
                    if (_omiscanPort.UnitTypeSet == UnitType.OmiNspectNoSELLATIX)
                    {
                        //Send Message Delivered
                        _omiscanPort.NoSELLATIXSupportSuccess(cmd);
                        //send ACk for all messages recieved
                        _omiscanPort.NoOTCACKMsg(cmd, lstMsgData);
                    }
                }
            }
        }

        /// <summary>
        /// Logs the command, then raises the event synchronously on the calling thread. This method
        /// does not check for subscribers, so callers must first make sure _scanToolCommandReceived
        /// has one.
        /// </summary>
        private void DoCommandReceived(IScanToolCommand scanToolCommand, LogScan.LogTypes LT)
        {
            LogScan.Log(LT, scanToolCommand);
            _scanToolCommandReceived(this, new STCReceivedEventArgs(scanToolCommand));
        }

        private void DoCommandReceived(List<byte> lstMsgData, LogScan.LogTypes LT)
        {
            IScanToolCommand scanToolCommand = lstToIScanToolCommand(lstMsgData);
            if (scanToolCommand != null)
            {
                DoCommandReceived(scanToolCommand, LT);
            }
        }

        /// <summary>
        /// CommandFactory picks the command type from the bytes. RawData gets its own copy, and the
        /// command is returned whether or not ParseMessage reports success.
        /// </summary>
        public static IScanToolCommand lstToIScanToolCommand(List<byte> lstMsgData)
        {
            IScanToolCommand scanToolCommand = CommandFactory.Build(lstMsgData);
            if (scanToolCommand != null)
            {
                scanToolCommand.RawData = new List<byte>(lstMsgData); //** Save raw data
                scanToolCommand.ParseMessage(lstMsgData);
            }
            return scanToolCommand;
        }

        /// <summary>
        /// When the port reports that SELLATIX detection has finished, a ScreenReady is simulated:
        /// the ready event fires and is logged as MsgFaked, though no message arrived.
        /// </summary>
        private void NoSELLATIXDetectFinished(object obj, EventArgs e)
        {
            ScanReadyEvent(LogScan.LogTypes.MsgFaked);
        }

        public void NoSELLATIXSupportMsg(List<byte> p_Data, List<ScanToolSubCommand> p_ExitSubCMDs, int p_Retries)
        {
            _omiscanPort.NoSELLATIXSupportMsg(p_Data, p_ExitSubCMDs, p_Retries);
        }

        #endregion

        #region ScanReadyEvent

        private void ScanReadyEvent(LogScan.LogTypes p_eLogType)
        {
            LogScan.Log(p_eLogType, "cmd", "ScreenReady");
            if (_scanReadyAfterReset != null)
            {
                _scanReadyAfterReset(this, null);
            }
        }

        #endregion

        #region Diverting, Streaming and PlayBack handling

        /// <summary>
        /// Handles three cases. NoStreams empties the queue and stops diverting. A first stream
        /// replaces the queue contents and starts diverting. A later stream is appended and ends
        /// diverting once StreamingComplete. For example, first stream A queues [A] and diverts,
        /// message X then gives [A, X], and a completing stream B gives [A, X, B], after which
        /// messages go straight to subscribers.
        /// </summary>
        private void MsgStreamHandler(STCMsgStream msgStream)
        {
            if (msgStream.NoStreams)
            {
                m_ScanMsgQ.Clear();
                m_ScanMsgQ.DivertingMsg = false;
            }
            else if (msgStream.IsFirstStream)
            {
                m_ScanMsgQ.Clear();
                m_ScanMsgQ.Add(new MsgListQ(ScanToolSubCommand.MsgStream, msgStream.RawData));
                m_ScanMsgQ.DivertingMsg = true;
            }
            else
            {
                m_ScanMsgQ.Add(new MsgListQ(ScanToolSubCommand.MsgStream, msgStream.RawData));
                if (msgStream.StreamingComplete)
                {
                    m_ScanMsgQ.DivertingMsg = false;
                }
            }
        }

        /// <summary>
        /// Replays one queued message, logged as PlayBackMsg, and then calls ResumePlayBack. When
        /// Next returns null, ResumePlayBack is not called. With no subscriber, delivery is skipped
        /// but the entry is still taken.
        /// </summary>
        private void ScanMsgQ_PlayBackNextQueued()
        {
            List<byte> RxData = m_ScanMsgQ.Next();
            if (RxData != null)
            {
                if (_scanToolCommandReceived != null)
                {
                    DoCommandReceived(RxData, LogScan.LogTypes.PlayBackMsg);
                }
                m_ScanMsgQ.ResumePlayBack();
            }
        }

        /// <summary>
        /// A stream that passes ValidateStream is played back and the new state is announced. Any
        /// other result stops playback, discards the queue and raises _LogUploadError.
        /// </summary>
        public void PlayBackStream()
        {
            ScanMsgQ.enuValidateState eValidateState = m_ScanMsgQ.ValidateStream();
            if (ScanMsgQ.enuValidateState.MsgsOK == eValidateState)
            {
                PlayBackEnable(true);
                EventStreamingPlayback();
            }
            else
            {
                PlayBackEnable(false);
                m_ScanMsgQ.Clear();
                if (_LogUploadError != null)
                {
                    _LogUploadError(this, null);
                }
            }
        }

        public void PlayBackEnable(bool bEnable)
        {
            LogScan.Log(LogScan.LogTypes.PlayBackState, bEnable.ToString());
            m_ScanMsgQ.PlayBackMsg = bEnable;
            if (bEnable)
            {
                m_ScanMsgQ.ResumePlayBack();
            }
            else
            {
                m_ScanMsgQ.StopPlayBack();
            }
        }

        #endregion

        #region Comms

        private void CommsLost(object obj, EventArgs e)
        {
            if (_scanToolCommsLost != null)
            {
                _scanToolCommsLost(this, new EventArgs());
            }
        }

        #endregion

        private void EventStreamingPlayback()
        {
            if (_streamingPlayback != null)
            {
                ScanMSGArg e = new ScanMSGArg();
                e.DivertingMsg = m_ScanMsgQ.DivertingMsg;
                e.PlayBackMsg = m_ScanMsgQ.PlayBackMsg;
                _streamingPlayback(this, e);
            }
        }

        private Result OpenOmiscanPort()
        {
            if (!string.IsNullOrEmpty(_passThruDescription))
            {
                return _omiscanPort.OpenPort(_passThruDescription);
            }
            else
            {
                if (_usbLocation != 0)
                {
                    return _omiscanPort.OpenPort(_usbLocation);
                }
                else
                {
                    return _omiscanPort.OpenPort();
                }
            }
        }

        /// <summary>
        /// Close runs before the location is stored because Close clears _usbLocation. The inner
        /// Open then finds the port closed and does not close it again.
        /// </summary>
        public bool Open(OpenH8DeviceDelegate h8StatusCallBack, uint usbLocation)
        {
            if (_isOpen)
            {
                Close();
            }
            _usbLocation = usbLocation;
            return Open(h8StatusCallBack);
        }

        public bool Open(OpenH8DeviceDelegate h8StatusCallBack, string passThruDescription)
        {
            if (_isOpen)
            {
                Close();
            }
            _passThruDescription = passThruDescription;
            return Open(h8StatusCallBack);
        }

        /// <summary>
        /// Starts the processing thread, creates a fresh OmiComm with the unit type, then connects
        /// and opens; OpenOmiscanPort runs only if ConnectPort succeeded. Port events are
        /// subscribed only on success. An exception is swallowed, the stored address is cleared and
        /// false is returned; a failure reported by result keeps the address.
        /// </summary>
        public bool Open(OpenH8DeviceDelegate h8StatusCallBack)
        {
            //** close comms if they are already open
            if (_isOpen)
            {
                Close();
            }

            try
            {
                CreateRxCmdProssesingThread();

                _omiscanPort = new OmiComm(_omiCommMode);
                _omiscanPort.UnitTypeSet = InterfaceUnitType;
                Result result = _omiscanPort.ConnectPort(CommsConnectionType, InterfaceUnitType);
                if (result == Result.NO_ERROR && OpenOmiscanPort() == Result.NO_ERROR)
                {
                    _isOpen = true;
                    _omiscanPort.SetOpenCommsCallBack(h8StatusCallBack);
                    _omiscanPort._communicationLost += CommsLost;
                    _omiscanPort._dataRecieved += ReceiveCommand;
                    _omiscanPort._NoSELLATIXDetectFinished += NoSELLATIXDetectFinished;
                }
                // Close turns logging off, so logging is turned back on here when the user wants
                // it.
                ScanLogRequired();
                LogScan.Log(LogScan.LogTypes.Action, LogScan.Items2XML("Open", _omiCommMode.ToString()));
            }
            catch
            {
                _isOpen = false;
                _usbLocation = 0;
                _passThruDescription = string.Empty;
            }

            return _isOpen;
        }

        /// <summary>
        /// Only Close takes _rxCmdProcessingLock, so concurrent Close calls run one after another.
        /// The processing thread stops first, so no message is dispatched while the port goes down.
        /// The result is false in every case.
        /// </summary>
        public bool Close()
        {
            lock (_rxCmdProcessingLock)
            {
                EndRxCmdProssesingThread();

                m_TXManager.Stop();
                EventStreamingPlayback();

                if (_isOpen && _omiscanPort != null)
                {
                    _omiscanPort.ClosePort();
                    _omiscanPort._dataRecieved -= ReceiveCommand;
                    _omiscanPort._communicationLost -= CommsLost;
                    _omiscanPort._NoSELLATIXDetectFinished -= NoSELLATIXDetectFinished;
                }
                _usbLocation = 0;
                _passThruDescription = string.Empty;
                _isOpen = false;
                LogScan.Enabled = false;
            }

            return _isOpen;
        }

        public bool SendCommand(IScanToolCommand cmd)
        {
            if (cmd.Command == ScanToolSubCommand.LookUpDtc)
            {//** Simulation comes back to us. ensure the message does not get diverted.
                if (m_ScanMsgQ.PlayBackMsg)
                {
                    m_ScanMsgQ.NextMsgWait4SubCMD(ScanToolSubCommand.LookUpDtc);
                }
            }
            // The writing is done in TXManager_MsgSendHandler, reached through TXManager's
            // Event_MsgSend, so the true returned here says nothing about delivery.
            m_TXManager.MsgTx(cmd);
            return true;
        }

        /// <summary>
        /// Builds the bytes through CreateMessage and writes them. After a failed write, ReOpen is
        /// tried, and only a COMMS_LOST result stops retries and raises comms-lost; other ReOpen
        /// results take no further action here.
        /// </summary>
        private void TXManager_MsgSendHandler(IScanToolCommand cmd)
        {
            OmiCommTxMessage TxMessage = new OmiCommTxMessage(cmd.CreateMessage());
            Result Res = _omiscanPort.WriteMessage(TxMessage);
            if (Res == Result.NO_ERROR)
            {
                LogScan.Log(LogScan.LogTypes.TX, cmd);
            }
            else
            {
                if (Result.COMMS_LOST == _omiscanPort.ReOpen())
                {
                    m_TXManager.RetriesStop();
                    CommsLost(this, null);
                }
            }
        }

        /// <summary>
        /// A successful resend pauses playback with true and is logged as MsgRetry; a failed one is
        /// only logged as an error.
        /// </summary>
        private void TXManager_MsgRetryHandler(IScanToolCommand cmd)
        {
            OmiCommTxMessage TxMessage = new OmiCommTxMessage(cmd.CreateMessage());
            Result Res = _omiscanPort.WriteMessage(TxMessage);
            if (Res == Result.NO_ERROR)
            {
                m_ScanMsgQ.PausePlayBack(true);
                LogScan.Log(LogScan.LogTypes.MsgRetry, cmd);
            }
            else
            {
                LogScan.Log(LogScan.LogTypes.Error, cmd);
            }
        }

        /// <summary>
        /// Ignored once the connection is closed. During playback a timeout pauses playback with
        /// false instead of reporting comms lost.
        /// </summary>
        private void TXManager_MsgTimedOutHandler(IScanToolCommand cmd)
        {
            if (_isOpen)
            {
                LogScan.Log(LogScan.LogTypes.Error, cmd);
                if (m_ScanMsgQ.PlayBackMsg)
                {
                    m_ScanMsgQ.PausePlayBack(false);
                }
                else
                {
                    CommsLost(this, null);
                }
            }
        }

        /// <summary>
        /// Closes the port and reopens it with the same address choice as Open. The open result is
        /// discarded, and _isOpen and the event subscriptions stay unchanged.
        /// </summary>
        public void CloseThenOpen()
        {
            _omiscanPort.ClosePort();
            OpenOmiscanPort();
        }

        /// <summary>
        /// TXManager is stopped before the port is reset. The result is true only when PerformReset
        /// returns NO_ERROR.
        /// </summary>
        public bool Reset(ResetMode mode)
        {
            LogScan.Log(LogScan.LogTypes.Action, LogScan.Items2XML("Reset", mode.ToString()));
            m_TXManager.Stop();
            return _omiscanPort.PerformReset(mode) == Result.NO_ERROR;
        }

        public void LogSave(string FilePath)
        {
            m_ScanMsgQ.Save(FilePath);
        }

        public void DivertingMsg(bool bDivert)
        {
            m_ScanMsgQ.DivertingMsg = bDivert;
        }

        public bool SetBaudRate(int baudRate)
        {
            return _omiscanPort.SetBaudRate(baudRate);
        }

        /// <summary>
        /// Only ever turns logging on; Close is where this class turns it off.
        /// </summary>
        private static void ScanLogRequired()
        {
            if (LogScan.UserHasEnabledLogging())
            {
                LogScan.Enabled = true;
            }
        }
    }
}
