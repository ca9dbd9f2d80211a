/*
 * Moves framed messages between the session and one connection. A caller must call ConnectPort
 * before any other method, because each of them uses the connection it creates. A successful
 * OpenPort starts a reader thread, and ClosePort stops it. The reader thread raises _dataRecieved
 * and _communicationLost. The no-SELLATIX retry state is shared by the calling thread, the retry
 * timer's thread and the receive path, so all of it is kept under one lock.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using Brinetra.ThreeG.BravitecScanRuntime.BravitecCommDotNet;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet
{
    /// <summary>
    /// The port to the tool, between ScanToolComms and an IConnection. Outgoing messages are
    /// framed and written to the connection; a reader thread polls the connection, rebuilds the
    /// frames and raises each message with _dataRecieved. Units without SELLATIX support get the
    /// acknowledgements and the faked ready signal they need.
    /// </summary>
    public class OmiComm
    {
        /// <summary>
        /// Milliseconds the reader sleeps after a read that returned no bytes.
        /// </summary>
        private const int _readPollTime = 10;
        /// <summary>
        /// Milliseconds before the first retry and between later retries.
        /// </summary>
        private const int _noSELLATIXRetryTime = 1000;

        private readonly OmiCommMode _mode;
        private IConnection _connection;
        private readonly SerialMessageBulder _messageBuilder = new SerialMessageBulder();
        private Thread _readThread;
        /// <summary>
        /// Written by ClosePort and by the reader thread, and read by ReadLoop on its own thread.
        /// </summary>
        private volatile bool _reading;
        private OpenH8DeviceDelegate _openCommsCallBack;

        /// <summary>
        /// Guards the four fields below it.
        /// </summary>
        private readonly object _noSELLATIXLock = new object();
        private List<ScanToolSubCommand> _noSELLATIXExits;
        private OmiCommTxMessage _noSELLATIXMsg;
        private int _noSELLATIXRetries;
        private Timer _noSELLATIXTimer;

        public event EventHandler _communicationLost;
        public event EventHandler<DataRecievedEventArgs> _dataRecieved;
        public event EventHandler _NoSELLATIXDetectFinished;

        public OmiComm(OmiCommMode mode)
        {
            _mode = mode;
        }

        public UnitType UnitTypeSet { get; set; }

        public bool IsOpen
        {
            get { return _connection != null && _connection.IsOpen; }
        }

        /// <summary>
        /// Creates the connection for the connection type. The port itself is opened by OpenPort.
        /// </summary>
        public Result ConnectPort(ConnectionType connectionType, UnitType unitType)
        {
            // An unknown type returns ERROR and leaves any earlier connection in place.
            switch (connectionType)
            {
                case ConnectionType.RS232:
                    _connection = new RS232Connection(unitType);
                    return Result.NO_ERROR;
                case ConnectionType.FtdiDirectDriveConnection:
                    _connection = new FtdiDirectDriveConnection(unitType);
                    return Result.NO_ERROR;
                case ConnectionType.PassThruConnection:
                    _connection = new PassThruConnection();
                    return Result.NO_ERROR;
                default:
                    return Result.ERROR;
            }
        }

        /// <summary>
        /// Opens the port named by the ScanToolPort setting, or the connection's own default.
        /// </summary>
        public Result OpenPort()
        {
            string port = ConfigurationManager.AppSettings["ScanToolPort"];
            return Opened(string.IsNullOrEmpty(port) ? _connection.Open() : _connection.Open(port));
        }

        public Result OpenPort(uint location)
        {
            return Opened(_connection.Open(location));
        }

        public Result OpenPort(string description)
        {
            return Opened(_connection.Open(description));
        }

        public Result ReOpen()
        {
            // This does not pass through Opened, so no reader thread is started.
            return _connection.ReOpen();
        }

        public void ClosePort()
        {
            // Clearing the flag lets ReadLoop end after its current read or sleep. Join is skipped
            // on the reader thread itself, for example in a _dataRecieved handler, because a
            // thread that joins itself never returns.
            _reading = false;
            if (_readThread != null && Thread.CurrentThread != _readThread)
            {
                _readThread.Join();
            }
            StopNoSELLATIXRetries();
            _connection.Close();
        }

        /// <summary>
        /// The caller is told at once whether the port is open.
        /// </summary>
        public void SetOpenCommsCallBack(OpenH8DeviceDelegate callBack)
        {
            _openCommsCallBack = callBack;
            if (_openCommsCallBack != null)
            {
                // Runs synchronously, on the caller's thread.
                _openCommsCallBack(IsOpen);
            }
        }

        public Result WriteMessage(OmiCommTxMessage message)
        {
            return _connection.WriteData(message.Frame);
        }

        public Result PerformReset(ResetMode mode)
        {
            Result result = _connection.BeginReset();
            if (result == Result.NO_ERROR)
            {
                // CompleteReset runs only after BeginReset succeeded; the first error is returned.
                result = _connection.CompleteReset(mode);
            }
            return result;
        }

        public bool SetBaudRate(int baudRate)
        {
            return _connection.SetBaudRate(baudRate);
        }

        /// <summary>
        /// Sends a message to a unit without SELLATIX support, again every second until one of the
        /// exit sub-commands comes back or the retries run out.
        /// </summary>
        public void NoSELLATIXSupportMsg(List<byte> data, List<ScanToolSubCommand> exitSubCommands, int retries)
        {
            lock (_noSELLATIXLock)
            {
                // A new request replaces a pending one, so the old timer can no longer resend the
                // old message.
                StopNoSELLATIXRetries();
                _noSELLATIXExits = exitSubCommands;
                _noSELLATIXMsg = new OmiCommTxMessage(data);
                _noSELLATIXRetries = retries;
                WriteMessage(_noSELLATIXMsg);
                // Retries are counted down on the timer's thread. With retries = 3, the message
                // goes out at 0, 1, 2 and 3 s, and at 4 s the count is 0, so the retries stop and
                // the finished event is raised.
                _noSELLATIXTimer = new Timer(NoSELLATIXRetry, null, _noSELLATIXRetryTime, _noSELLATIXRetryTime);
            }
        }

        /// <summary>
        /// Called for each message passed on from a unit without SELLATIX support: an awaited
        /// reply ends the retries and signals that the unit is ready.
        /// </summary>
        public void NoSELLATIXSupportSuccess(ScanToolSubCommand cmd)
        {
            bool finished = false;
            lock (_noSELLATIXLock)
            {
                // The exits list is null once the retries stop, so a reply arriving after
                // completion or timeout raises nothing.
                if (_noSELLATIXExits != null && _noSELLATIXExits.Contains(cmd))
                {
                    StopNoSELLATIXRetries();
                    finished = true;
                }
            }
            // Raised only after the lock is released, so handlers never run while it is held.
            if (finished)
            {
                RaiseNoSELLATIXDetectFinished();
            }
        }

        /// <summary>
        /// A unit without SELLATIX support waits for an acknowledgement of every message.
        /// </summary>
        public void NoOTCACKMsg(ScanToolSubCommand cmd, List<byte> data)
        {
            _connection.Ack();
        }

        private Result Opened(Result result)
        {
            if (result == Result.NO_ERROR && _connection.IsOpen)
            {
                _reading = true;
                // Each successful open starts a new reader thread.
                _readThread = new Thread(ReadLoop);
                _readThread.Name = "OmiComm read";
                // A background thread does not keep the process alive.
                _readThread.IsBackground = true;
                _readThread.Start();
            }
            return result;
        }

        private void ReadLoop()
        {
            byte[] data = new byte[0];
            uint numBytes;
            while (_reading)
            {
                // A read error ends reading for good and raises _communicationLost once; reading
                // starts again only after another successful OpenPort.
                if (_connection.ReadData(ref data, out numBytes) != Result.NO_ERROR)
                {
                    _reading = false;
                    if (_communicationLost != null)
                    {
                        _communicationLost(this, EventArgs.Empty);
                    }
                    break;
                }
                if (numBytes > 0)
                {
                    // The builder keeps partial frames between reads. The inner loop drains every
                    // complete frame, so two frames in one read give two _dataRecieved calls, in
                    // order.
                    _messageBuilder.AddDataBytes(data);
                    while (_messageBuilder.MessageAvalible)
                    {
                        OmiCommRxMessage message = _messageBuilder.GetMessage();
                        if (_dataRecieved != null)
                        {
                            _dataRecieved(this, new DataRecievedEventArgs(message));
                        }
                    }
                }
                else
                {
                    // The reader sleeps only when nothing arrived, so a burst of data is read back
                    // to back.
                    Thread.Sleep(_readPollTime);
                }
            }
        }

        private void NoSELLATIXRetry(object state)
        {
            bool finished = false;
            lock (_noSELLATIXLock)
            {
                // A null timer means the retries have stopped; a callback already queued when the
                // timer was disposed returns here without sending.
                if (_noSELLATIXTimer == null)
                {
                    return;
                }
                if (_noSELLATIXRetries > 0)
                {
                    _noSELLATIXRetries--;
                    WriteMessage(_noSELLATIXMsg);
                }
                else
                {
                    StopNoSELLATIXRetries();
                    finished = true;
                }
            }
            if (finished)
            {
                RaiseNoSELLATIXDetectFinished();
            }
        }

        private void StopNoSELLATIXRetries()
        {
            if (_noSELLATIXTimer != null)
            {
                _noSELLATIXTimer.Dispose();
                _noSELLATIXTimer = null;
            }
            // A null list turns later NoSELLATIXSupportSuccess calls into no-ops.
            _noSELLATIXExits = null;
        }

        private void RaiseNoSELLATIXDetectFinished()
        {
            if (_NoSELLATIXDetectFinished != null)
            {
                _NoSELLATIXDetectFinished(this, EventArgs.Empty);
            }
        }
    }
}
