/*
 * Queues Commands and sends them one at a time over a CommsInterface, with a two-byte checksum
 * added to each transmit buffer. Received bytes collect in a buffer. Leading bytes are dropped
 * until a known device ID lines up. Frames are then cut by their length byte, checksum-checked,
 * and handed to the first pending, or else streaming, command whose QueryMatch accepts them. A
 * single-shot CommandTimer drives resends and timeouts. A command's CommandComplete event, or its
 * final timeout, removes it and sends the next one. A lost connection cancels everything queued.
 * Initialise must succeed and a connection must be reported before commands are sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;

using Elbenor.Dataservers.DataserverFramework.EventArguments;

namespace Elbenor.Dataservers.DataserverFramework
{
    public class CommsGateway : ICommsGateway
    {
        #region Private Members

        private CommsInterface _commsInterface;
        private IChecksumGenerator _checksumGenerator;
        /// <summary>
        /// Pending commands in send order. Element 0 is the one transmitted or awaiting a reply.
        /// </summary>
        private List<Command> _commands;
        /// <summary>
        /// Commands that stay registered after leaving _commands so they can keep receiving frames.
        /// RemoveCommand moves them here.
        /// </summary>
        private List<Command> _streamingCommands;
        /// <summary>
        /// Set by SendCommand and cleared only by HandleNextCommand or ResetCommands. While it is
        /// set, DispatchCommand only queues.
        /// </summary>
        private Boolean _messageInProgress;

        protected bool _connected;
        protected bool _initialised;
        /// <summary>
        /// Holds bytes across DataReceived calls until a whole frame, as given by its length byte,
        /// has arrived.
        /// </summary>
        private List<byte> _receiveBuffer;
        private CommandTimer _commandTimer;
        /// <summary>
        /// Counts transmissions of the current command, including the first. It is reset when the
        /// queue advances or is reset.
        /// </summary>
        private Int32 _sendAttempts;
        private eGENERICPORT_ERROR _lastError;

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the gateway on first access, checking again under _padlock. Subclasses can
        /// assign the protected _instance themselves.
        /// </summary>
        public static CommsGateway Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new CommsGateway();
                        }
                    }
                }

                return _instance;
            }
        }

        public static void SetInstance(ICommsGateway instance)
        {
            _instance = Instance;
        }

        #endregion

        #region Internal Constructors

        /// <summary>
        /// Calls virtual factories, so an override of GetChecksumGenerator or GetCommsInterface
        /// runs before the derived constructor's body.
        /// </summary>
        protected CommsGateway()
        {
            _commands = new List<Command>();
            _streamingCommands = new List<Command>();
            _messageInProgress = false;
            _connected = false;
            _initialised = false;
            _receiveBuffer = new List<byte>();

            _commandTimer = new CommandTimer();
            // With AutoReset off, each Start arms exactly one Elapsed, so every send gets its own
            // single timeout.
            _commandTimer.Enabled = false;
            _commandTimer.AutoReset = false;
            _commandTimer.Elapsed += (_commandTimer_Elapsed);
            _sendAttempts = 0;

            _lastError = eGENERICPORT_ERROR.DEVICE_OK;

            _checksumGenerator = GetChecksumGenerator();
            _commsInterface = GetCommsInterface();

            // Only wires up events when the factory returned an interface.
            if (_commsInterface != null)
            {
                _commsInterface.Error += new EventHandler<CommsInterface.ErrorEventArgs>(_commsInterface_Error);
                _commsInterface.ConnectionStateChanged += new EventHandler<CommsInterface.ConnectionStateEventArgs>(_commsInterface_ConnectionStateChanged);
                _commsInterface.DataReceived += new EventHandler<CommsInterface.ReceiveEventArgs>(_commsInterface_DataReceived);
            }
        }

        protected virtual CommsInterface GetCommsInterface()
        {
            return new CommsInterface();
        }

        protected virtual IChecksumGenerator GetChecksumGenerator()
        {
            return new CRC16ElbenorChecksum();
        }

        #endregion

        #region Public Methods

        public String LastError
        {
            get { return _lastError.ToString(); }
        }

        public virtual CommsInterface CommsInterface
        {
            get { return _commsInterface; }
        }

        public virtual Boolean Initialise()
        {
            // Because of the short-circuit, Open is not called when the library fails to
            // initialise.
            _initialised = _commsInterface.Initialise() && _commsInterface.Open();
            return _initialised;
        }

        /// <summary>
        /// DispatchCommand in this class only returns UnInitialised, NotConnected or Dispatched.
        /// </summary>
        public enum CommandDispatchResult
        {
            UnInitialised,
            NotConnected,
            Dispatched,
            Accepted,
            CommandDeferred
        }

        /// <summary>
        /// Dispatched means the command was queued. It goes out at once only when nothing else is
        /// in progress; otherwise it waits for the commands ahead of it to complete or time out.
        /// </summary>
        public virtual CommandDispatchResult DispatchCommand(Command command)
        {
            CommandDispatchResult result;

            if (!_initialised)
            {
                result = CommandDispatchResult.UnInitialised;
            }
            else if (!_connected)
            {
                result = CommandDispatchResult.NotConnected;
            }
            else
            {
                lock (_commands)
                {
                    _commands.Add(command);
                    // Each dispatch adds another CommandComplete subscription for this command.
                    command.CommandComplete += new EventHandler<EventArgs>(command_CommandComplete);

                    // SendCommand runs while the _commands lock is still held.
                    if (!_messageInProgress)
                    {
                        DataLogger.Instance.Log("INF:", "DispatchCommand - sending immmediately");
                        SendCommand(command);
                    }
                }

                result = CommandDispatchResult.Dispatched;
            }

            return result;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Fired by the command itself when it finishes, which is what advances the queue.
        /// </summary>
        private void command_CommandComplete(Object sender, EventArgs e)
        {
            Command command = sender as Command;
            HandleNextCommand(command);
        }

        private void _commsInterface_DataReceived(Object sender, CommsInterface.ReceiveEventArgs e)
        {
            DataLogger.Instance.Log("RX:", e.data);
            HandleDataReceived(e.data);
        }

        private void _commsInterface_ConnectionStateChanged(Object sender, CommsInterface.ConnectionStateEventArgs e)
        {
            HandleConnectionStateChanged(e.connectionState);
        }

        private void _commsInterface_Error(Object sender, CommsInterface.ErrorEventArgs e)
        {
            HandleInterfaceError(e.Error);
        }

        private void _commandTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            HandleCommandTimerElapsed(e.SignalTime);
        }

        #endregion

        #region Event Handler Implementations

        /// <summary>
        /// With a null command this skips removal and advances the queue. A non-null command is
        /// removed, or moved to the streaming list, before the pending check acts.
        /// </summary>
        protected virtual void HandleNextCommand(Command command)
        {
            if (command != null)
            {
                bool wasPending;
                lock (_commands)
                {
                    wasPending = _commands.Contains(command);
                }

                RemoveCommand(command);

                // A command that was not pending is not the one in flight, so the queue is left as is.
                if (!wasPending)
                {
                    return;
                }
            }

            // Stops the timeout, clears the in-flight flag and attempt count, and then sends the
            // new head of the queue, if any.
            _commandTimer.Stop();
            _messageInProgress = false;
            _sendAttempts = 0;
            DispatchNextCommand();
        }

        /// <summary>
        /// Framing positions come from the head pending command, or from the head streaming command
        /// when nothing is pending. Data that arrives when both lists are empty is not buffered.
        /// </summary>
        protected virtual void HandleDataReceived(byte[] data)
        {
            if ((_commands.Count > 0) || (_streamingCommands.Count > 0))
            {
                int lengthBytePos;
                int deviceIDBytePos;
                int commandBytePos;

                if (_commands.Count > 0)
                {
                    lengthBytePos = _commands[0].LengthBytePosition;
                    deviceIDBytePos = _commands[0].DeviceIDBytePosition;
                    commandBytePos = _commands[0].CommandBytePosition;
                }
                else
                {
                    lengthBytePos = _streamingCommands[0].LengthBytePosition;
                    deviceIDBytePos = _streamingCommands[0].DeviceIDBytePosition;
                    commandBytePos = _streamingCommands[0].CommandBytePosition;
                }

                _receiveBuffer.AddRange(data);

                // A leading byte is kept only when it is nonzero, below 240, and the byte at the
                // device-ID position belongs to a queued or streaming command. Anything else is
                // dropped one byte at a time.
                while (_receiveBuffer.Count > 0)
                {
                    if (_receiveBuffer[0] > 255 || _receiveBuffer[0] < 240 && _receiveBuffer[0] != 0)
                    {
                        // Too few bytes to see the device ID yet, so wait for more data rather
                        // than drop the byte.
                        if (_receiveBuffer.Count <= deviceIDBytePos)
                            break;

                        if (IsValidDeviceId(_receiveBuffer[deviceIDBytePos]))
                            break;
                    }

                    _receiveBuffer.RemoveAt(0);
                }

                // The length byte counts the whole frame, checksum included. A value of 8 with 10
                // bytes buffered cuts one 8-byte frame and leaves 2 bytes.
                while ((_receiveBuffer.Count > lengthBytePos) && (_receiveBuffer.Count >= _receiveBuffer[lengthBytePos]))
                {
                    List<Byte> msg = _receiveBuffer.GetRange(0, _receiveBuffer[lengthBytePos]);

                    StringBuilder sb = new StringBuilder();
                    foreach (Byte byteValue in msg)
                        sb.Append(byteValue.ToString("X2") + " ");

                    // A length byte of 0 yields an empty frame, which fails the check.
                    if (_checksumGenerator.Check(msg))
                    {
                        bool commandMatched = false;

                        Command[] pendingCommands;
                        lock (_commands)
                        {
                            pendingCommands = _commands.ToArray();
                        }

                        // Pending commands are tried before streaming ones, and only the first
                        // match gets the frame. Snapshots let handlers change the lists during
                        // delivery.
                        foreach (Command command in pendingCommands)
                        {
                            if (command.QueryMatch(msg))
                            {
                                // Only a reply to a pending command stops the timeout; a streaming
                                // match leaves it running.
                                _commandTimer.Stop();
                                _checksumGenerator.RemoveChecksum(ref msg);                     // remove the checksum bytes
                                msg[lengthBytePos] -= (byte)_checksumGenerator.Length;          // adjust the length byte to account for the removed checksum
                                command.OnResposeReceived(msg);
                                commandMatched = true;
                                break;
                            }
                        }

                        if (!commandMatched)
                        {
                            Command[] streamingCommands;
                            lock (_streamingCommands)
                            {
                                streamingCommands = _streamingCommands.ToArray();
                            }

                            foreach (Command command in streamingCommands)
                            {
                                if (command.QueryMatch(msg))
                                {
                                    _checksumGenerator.RemoveChecksum(ref msg);                     // remove the checksum bytes
                                    msg[lengthBytePos] -= (byte)_checksumGenerator.Length;          // adjust the length byte to account for the removed checksum
                                    command.OnResposeReceived(msg);
                                    commandMatched = true;
                                    break;
                                }
                            }
                        }

                        // A valid frame is consumed even when no command matched it.
                        _receiveBuffer.RemoveRange(0, _receiveBuffer[lengthBytePos]);
                    }
                    else
                    {
                        // A checksum failure discards the whole buffer, including any later frames
                        // already received.
                        _receiveBuffer.Clear();
                    }
                }
            }
        }



        /// <summary>
        /// Sends the head of _commands, the command left at the front after the previous one was
        /// removed.
        /// </summary>
        protected virtual void DispatchNextCommand()
        {
            if (_commands.Count > 0)
            {
                DataLogger.Instance.Log("INF:", "DispatchNextCommand - " + _commands[0].CommandString);
                SendCommand(_commands[0]);
            }
        }

        /// <summary>
        /// On disconnect every command is cancelled. CommsInterface resets its library in its own
        /// handler, which was subscribed before this gateway's.
        /// </summary>
        protected virtual void HandleConnectionStateChanged(Boolean state)
        {
            _connected = state;
            if (!_connected)
            {
                ResetCommands();
            }
        }

        /// <summary>
        /// Empty in this class, so interface errors have no effect unless a subclass overrides
        /// this.
        /// </summary>
        protected virtual void HandleInterfaceError(eGENERICPORT_ERROR error)
        {

        }

        /// <summary>
        /// Acts on the command stored in the timer rather than the queue head.
        /// </summary>
        protected virtual void HandleCommandTimerElapsed(DateTime signalTime)
        {
            DataLogger.Instance.Log("INF:", "Command Timer Elapsed");

            if (_commandTimer.Command.IsComplete)           // command was already completed so no further action
            {             
                HandleNextCommand(_commandTimer.Command);
            }
            else if (_sendAttempts >= _commandTimer.Command.TimeoutRetries)
            {
                // For example, with TimeoutRetries 2, the first send makes the count 1 and the
                // first timeout resends, making it 2. The second timeout reaches 2 >= 2 and gives
                // up, so there are two transmissions in all. A value of 0 or 1 allows one.
                _commandTimer.Command.OnCommandTimeout();
                HandleNextCommand(_commandTimer.Command);
            }
            else
            {
                DataLogger.Instance.Log("INF:", "Resending command");
                SendCommand(_commandTimer.Command);
            }
        }
        #endregion

        #region Command Methods

        /// <summary>
        /// Empties both lists under their locks and then calls OnConnectionLost on each command
        /// after both locks are released. It also drops partial input and stops the timeout.
        /// </summary>
        protected virtual void ResetCommands()
        {
            List<Command> toBeCanceled = null;

            lock (_commands)
            {
                toBeCanceled = new List<Command>(_commands.ToArray());
                _commands.Clear();
            }

            lock (_streamingCommands)
            {
                toBeCanceled.AddRange(_streamingCommands);
                _streamingCommands.Clear();
            }

            foreach (Command command in toBeCanceled)
            {
                command.OnConnectionLost();
            }

            _messageInProgress = false;
            _receiveBuffer.Clear();
            _sendAttempts = 0;
            _commandTimer.Stop();
        }

        /// <summary>
        /// Sends only while initialised and connected; otherwise the command is timed out at once
        /// and the queue advances.
        /// </summary>
        protected virtual void SendCommand(Command command)
        {
            if (_initialised && _connected)
            {
                _messageInProgress = true;

                // With no positive TimeoutPeriod the interval is left as it was and the timer is
                // never started, so the command waits until it completes itself.
                if (command.TimeoutPeriod > 0)
                {
                    _commandTimer.Interval = command.TimeoutPeriod;
                }

                _commandTimer.Command = command;                                    // the timer is associated with the command directly as thread context switching means its possible the timer will fire before the request thread has had a chance to update it.

                List<Byte> commandBuffer = command.GetTransmitBuffer();
                // The length byte is raised by the checksum's 2 before the CRC is computed, so the
                // checksum covers the adjusted value. A byte of 6 goes out as 8, followed by two
                // CRC bytes.
                commandBuffer[command.LengthBytePosition] += _checksumGenerator.Length;
                _checksumGenerator.AppendChecksum(ref commandBuffer);

                if (_sendAttempts > 0)
                {
                    DataLogger.Instance.Log("INF:", "Retrying command " + command.CommandString);
                }

                DataLogger.Instance.Log("TX:", commandBuffer);
                _commsInterface.Send(commandBuffer.ToArray(), commandBuffer.Count);

                if (command.TimeoutPeriod > 0)
                {
                    _commandTimer.Start();
                }

                // Counted after the send, so the retry test in HandleCommandTimerElapsed sees 1
                // after the first transmission.
                _sendAttempts++;
            }
            else
            {
                command.OnCommandTimeout();
                // HandleNextCommand then tries the next queued command, which fails the same way,
                // so a disconnected gateway times out the whole queue in turn.
                HandleNextCommand(command);
            }
        }

        /// <summary>
        /// Moves an incomplete streaming command from _commands to _streamingCommands, and drops a
        /// completed streaming command from _streamingCommands.
        /// </summary>
        protected virtual void RemoveCommand(Command command)
        {
            // remove the command if it is in the list
            lock (_commands)
            {
                if (_commands.Contains(command))
                {
                    _commands.Remove(command);

                    // if anyone has added the IsStreaming tag to the command objext, this code 
                    // will automatically move it to the streaming commands list
                    if ((command.IsStreamingCommand) && (!command.IsComplete))
                    {
                        if (!_streamingCommands.Contains(command))
                            _streamingCommands.Add(command);                                    // add the command to the streaming commands list until it is completed
                    }
                }
            }

            // if command is a stream command and is complete, remove it
            if ((command.IsStreamingCommand) && (command.IsComplete))
            {
                lock (_streamingCommands)
                {
                    if (_streamingCommands.Contains(command))
                    {
                        _streamingCommands.Remove(command);
                    }
                }
            }

        }

        #endregion

        #region Private Methods

        private bool IsValidDeviceId(byte id)
        {
            // Both locks are taken here, _commands first. Any other code that holds both at once
            // needs the same order.
            lock (_commands)
            lock (_streamingCommands)
            {
                foreach (Command cmd in _commands)
                {
                    if (id == cmd.DeviceID)
                        return true;
                }

                foreach (Command cmd in _streamingCommands)
                {
                    if (id == cmd.DeviceID)
                        return true;
                }
            }

            return false;
        }

        #endregion

        #region Static Members 
        /// <summary>
        /// Set by Instance, or directly by a subclass, before first use.
        /// </summary>
        protected static CommsGateway _instance = null;
        protected static Object _padlock = new Object();
        #endregion
    }
}
