/*
 * Base class for device commands. It parses "key=value&..." parameter strings into typed values,
 * sends itself through CommsGateway, reads the byte response and reports results as text lines to
 * the owning client. Execute dispatches the command and, for repeating commands, starts a timer
 * whose ticks call Execute again; ExecuteInternalRepeatingCommand follows the same path on a
 * separate timer. If a tick lands while a response is still pending, the resend waits until
 * OnResposeReceived. A response, timeout, lost connection, parameter problem or forced completion
 * ends in FireCompleteEvent, either directly or through KillCommand, which stop timers and raise
 * CommandComplete.
 */
using System.Collections.Generic;
using System.Text;
using System.Timers;
using Elbenor.Dataservers.DataserverFramework.EventArguments;

namespace Elbenor.Dataservers.DataserverFramework
{
    /// <summary>
    /// Subclasses supply the command name, device and command bytes, timeout and transmit buffer;
    /// the other members have working defaults.
    /// </summary>
    public abstract class Command : ICommand
    {
        protected IDataserverClient _dataserverClient;
        /// <summary>
        /// Milliseconds between repeats; zero means not repeating, and KillCommand resets it to
        /// zero.
        /// </summary>
        protected int _repeatRate;
        /// <summary>
        /// Drives Execute for client-facing repeats.
        /// </summary>
        protected Timer _repeatTimer;
        /// <summary>
        /// Separate timer for commands flagged IsInternal, which drives
        /// ExecuteInternalRepeatingCommand instead of Execute.
        /// </summary>
        protected Timer _internalRepeatCommandTimer;
        /// <summary>
        /// Set by FireCompleteEvent; while true, responses are ignored until the next Execute
        /// clears it.
        /// </summary>
        protected bool _complete;
        protected bool _inProgress;
        /// <summary>
        /// Records that a repeat tick arrived while a response was pending, so OnResposeReceived
        /// sends again at once instead of waiting a full interval.
        /// </summary>
        protected bool _immediateResend;

        private bool _missingParameters;
        private bool _parameterError;
        /// <summary>
        /// Parameter values keyed by upper-cased name, filled by AcceptParameters.
        /// </summary>
        protected Dictionary<string, string> _parameters;
        /// <summary>
        /// Last raw response frame, null until one arrives; the Response* properties measure it.
        /// </summary>
        private List<byte> _response;

        private static object _padlock = new object();
        public event System.EventHandler<System.EventArgs> CommandComplete;
        public event System.EventHandler<CommandResponseEventArgs> InternalRepeatCommandDone;

        public abstract string CommandString { get; }

        public virtual int LengthBytePosition => 0;

        /// <summary>
        /// Default frame offsets used by QueryMatch and ResponseData: device ID at 1, command byte
        /// at 2, data from 3 onward.
        /// </summary>
        public virtual int DeviceIDBytePosition => 1;

        public virtual int CommandBytePosition => 2;

        public virtual int DataBytePosition => 3;

        public virtual int TimeoutRetries => 3;

        public virtual IDataserverClient Client
        {
            get { return _dataserverClient; }
            // Moves the Disconnected subscription from the old client to the new one, so only the
            // current owner's disconnect kills the command; assigning null just detaches it.
            set
            {
                if (_dataserverClient != null)
                {
                    _dataserverClient.Disconnected -= Client_Disconnected;
                }
                _dataserverClient = value;
                if (_dataserverClient != null)
                {
                    _dataserverClient.Disconnected += Client_Disconnected;
                }
            }
        }

        public abstract byte CommandByte { get; }

        public abstract byte DeviceID { get; }

        public abstract double TimeoutPeriod { get; }

        public abstract List<byte> GetTransmitBuffer();

        public bool IsInternal { get; set; }

        public virtual bool CanRepeat => true;

        public virtual int RepeatRate
        {
            get { return _repeatRate; }
            set { _repeatRate = value; }
        }

        /// <summary>
        /// Interval used when AutoRepeat is on and RepeatRate is zero.
        /// </summary>
        public virtual int AutoRepeatRate => 0;

        public virtual bool AutoRepeat => false;

        /// <summary>
        /// When true, END only detaches the client and leaves the command running; see
        /// CommandScheduler.HandleEndCommands.
        /// </summary>
        public virtual bool BackgroundRepeat => false;

        /// <summary>
        /// Only an explicit RepeatRate counts here; AutoRepeat is tracked separately, and most
        /// checks test both.
        /// </summary>
        public virtual bool IsRepeating => RepeatRate > 0;

        public virtual bool IsComplete => _complete;

        public virtual bool IsInProgress => _inProgress;

        /// <summary>
        /// Streaming commands are not completed by a response; they run until killed or forced to
        /// complete.
        /// </summary>
        public virtual bool IsStreamingCommand => false;

        public virtual bool MissingParameters
        {
            get { return _missingParameters; }
            set { _missingParameters = value; }
        }

        public virtual bool ParameterError
        {
            get { return _parameterError; }
            set { _parameterError = value; }
        }

        /// <summary>
        /// Both timers auto-reset and stay stopped until a repeating dispatch starts one.
        /// </summary>
        public Command()
        {
            _dataserverClient = null;
            _repeatRate = 0;
            _repeatTimer = new Timer();
            _repeatTimer.AutoReset = true;
            _repeatTimer.Elapsed += _repeatTimer_Elapsed;
            _internalRepeatCommandTimer = new Timer();
            _internalRepeatCommandTimer.Elapsed += _internalRepeatCommandTimer_Elapsed;
            _internalRepeatCommandTimer.AutoReset = true;
            _complete = false;
            _inProgress = false;
            _missingParameters = false;
            _parameterError = false;
            _parameters = new Dictionary<string, string>();
            _response = null;
            _immediateResend = false;
            IsInternal = false;
        }

        /// <summary>
        /// Hook called by CommandFactory right after construction; the base does nothing.
        /// </summary>
        public virtual void SetCommandFactory(ICommandFactory factory)
        {
            //Empty
        }

        /// <summary>
        /// A response matches when its command byte is the bitwise complement of CommandByte and
        /// its device byte equals DeviceID. For CommandByte 0x12 the reply must carry 0xED at
        /// position 2. The message must be long enough to index both positions.
        /// </summary>
        public virtual bool QueryMatch(List<byte> message)
        {
            return (byte)~CommandByte == message[CommandBytePosition] &&
                DeviceID == message[DeviceIDBytePosition];
        }

        /// <summary>
        /// Parses "A=1&amp;b=x" into keys "A" and "B". Pairs without exactly one '=', such as
        /// "flag" or "a=1=2", are dropped, a repeated key keeps its last value, and an empty string
        /// yields no parameters. Earlier parameters are cleared first, then SetParameters runs so
        /// subclasses can read the fresh values.
        /// </summary>
        public virtual void AcceptParameters(string parameters)
        {
            _parameters.Clear();
            foreach (var pair in parameters.Split('&'))
            {
                var paramArray = pair.Split('=');
                if (paramArray.Length == 2)
                {
                    _parameters[paramArray[0].ToUpper()] = paramArray[1];
                }
            }
            SetParameters();
        }
        /// <summary>
        /// Subclass hook to pull typed values with GetParameter and set MissingParameters or
        /// ParameterError before Execute checks them.
        /// </summary>
        protected virtual void SetParameters()
        {
            //Empty
        }
        /// <summary>
        /// Returns the live dictionary itself, so changes made by the caller affect this command.
        /// </summary>
        public Dictionary<string, string> GetParameters()
        {
            return _parameters;
        }
        protected virtual bool ParameterExists(string name)
        {
            return _parameters.ContainsKey(name.ToUpper());
        }

        protected virtual bool GetParameter(string name, ref byte value)
        {
            return GetParameter(name, ref value, System.Globalization.NumberStyles.Integer);
        }

        /// <summary>
        /// An absent name returns false and leaves both value and flags untouched, so optional
        /// parameters keep their defaults. Unparsable or out-of-range text sets ParameterError; for
        /// example, "300" overflows a byte.
        /// </summary>
        protected virtual bool GetParameter(string name, ref byte value, System.Globalization.NumberStyles style)
        {
            try
            {
                var str = _parameters[name.ToUpper()];
                value = byte.Parse(str, style);
                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // Ignored
            }
            catch (System.FormatException)
            {
                ParameterError = true;
            }
            catch (System.OverflowException)
            {
                ParameterError = true;
            }
            return false;
        }

        protected virtual bool GetParameter(string name, ref ushort value)
        {
            return GetParameter(name, ref value, System.Globalization.NumberStyles.Integer);
        }

        /// <summary>
        /// Same contract as the byte version; "70000" overflows and is flagged as a parameter
        /// error.
        /// </summary>
        protected virtual bool GetParameter(string name, ref ushort value, System.Globalization.NumberStyles style)
        {
            try
            {
                var str = _parameters[name.ToUpper()];
                value = ushort.Parse(str, style);
                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // Ignored
            }
            catch (System.FormatException)
            {
                ParameterError = true;
            }
            catch (System.OverflowException)
            {
                ParameterError = true;
            }
            return false;
        }

        protected virtual bool GetParameter(string name, ref uint value)
        {
            return GetParameter(name, ref value, System.Globalization.NumberStyles.Integer);
        }

        /// <summary>
        /// With the default Integer style, "-1" throws OverflowException for uint and is flagged as
        /// a parameter error.
        /// </summary>
        protected virtual bool GetParameter(string name, ref uint value, System.Globalization.NumberStyles style)
        {
            try
            {
                var str = _parameters[name.ToUpper()];
                value = uint.Parse(str, style);
                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // Ignored
            }
            catch (System.FormatException)
            {
                ParameterError = true;
            }
            catch (System.OverflowException)
            {
                ParameterError = true;
            }
            return false;
        }

        protected virtual bool GetParameter(string name, ref int value)
        {
            return GetParameter(name, ref value, System.Globalization.NumberStyles.Integer);
        }

        protected virtual bool GetParameter(string name, ref int value, System.Globalization.NumberStyles style)
        {
            try
            {
                var str = _parameters[name.ToUpper()];
                value = int.Parse(str, style);
                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // Ignored
            }
            catch (System.FormatException)
            {
                ParameterError = true;
            }
            catch (System.OverflowException)
            {
                ParameterError = true;
            }
            return false;
        }

        /// <summary>
        /// String values need no parsing, so only absence is handled and ParameterError is never
        /// set here.
        /// </summary>
        protected virtual bool GetParameter(string name, ref string value)
        {
            try
            {
                var str = _parameters[name.ToUpper()];
                value = str;
                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // Ignored
            }
            return false;
        }

        /// <summary>
        /// Byte arrays default to hex digits, so "0A FF 10" fills three bytes with 10, 255 and 16.
        /// </summary>
        protected virtual bool GetParameter(string name, ref byte[] values)
        {
            return GetParameter(name, ref values, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Values are separated by single spaces, and their count must equal the length of the
        /// caller's preallocated array; a mismatch flags ParameterError. A parse failure partway
        /// through leaves the earlier elements already overwritten.
        /// </summary>
        protected virtual bool GetParameter(string name, ref byte[] values, System.Globalization.NumberStyles style)
        {
            try
            {
                var str = _parameters[name.ToUpper()];
                var strings = str.Split(' ');
                if (strings.Length != values.Length)
                {
                    ParameterError = true;
                }
                else
                {
                    for (var i = 0; i < strings.Length; i++)
                    {
                        values[i] = byte.Parse(strings[i], style);
                    }
                    return true;
                }
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // Ignored
            }
            catch (System.FormatException)
            {
                ParameterError = true;
            }
            catch (System.OverflowException)
            {
                ParameterError = true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the byte array version, this defaults to decimal digits.
        /// </summary>
        protected virtual bool GetParameter(string name, ref ushort[] values)
        {
            return GetParameter(name, ref values, System.Globalization.NumberStyles.Integer);
        }

        /// <summary>
        /// Same count and separator rules as the byte array version; an extra space adds an empty
        /// token, which changes the count or fails to parse.
        /// </summary>
        protected virtual bool GetParameter(string name, ref ushort[] values, System.Globalization.NumberStyles style)
        {
            try
            {
                var str = _parameters[name.ToUpper()];
                var strings = str.Split(' ');
                if (strings.Length != values.Length)
                {
                    ParameterError = true;
                }
                else
                {
                    for (var i = 0; i < strings.Length; i++)
                    {
                        values[i] = ushort.Parse(strings[i], style);
                    }
                    return true;
                }
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // Ignored
            }
            catch (System.FormatException)
            {
                ParameterError = true;
            }
            catch (System.OverflowException)
            {
                ParameterError = true;
            }
            return false;
        }

        protected virtual bool GetParameter(string name, ref int[] values)
        {
            return GetParameter(name, ref values, System.Globalization.NumberStyles.Integer);
        }

        protected virtual bool GetParameter(string name, ref int[] values, System.Globalization.NumberStyles style)
        {
            try
            {
                var str = _parameters[name.ToUpper()];
                var strings = str.Split(' ');
                if (strings.Length != values.Length)
                {
                    ParameterError = true;
                }
                else
                {
                    for (var i = 0; i < strings.Length; i++)
                    {
                        values[i] = int.Parse(strings[i], style);
                    }
                    return true;
                }
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // Ignored
            }
            catch (System.FormatException)
            {
                ParameterError = true;
            }
            catch (System.OverflowException)
            {
                ParameterError = true;
            }
            return false;
        }

        /// <summary>
        /// A lost connection is reported to the client exactly like a timeout.
        /// </summary>
        public virtual void OnConnectionLost()
        {
            ReportTimeout();
        }

        public virtual void OnCommandTimeout()
        {
            ReportTimeout();
        }

        /// <summary>
        /// Responses that arrive after completion are dropped. Otherwise the frame is stored and
        /// in-progress is cleared before the client reply, so ResponseData reads this frame.
        /// One-shot commands complete here. Repeating ones stay alive and resend at once only if a
        /// timer tick was deferred; otherwise the timer drives the next send. Streaming commands
        /// are not completed here.
        /// </summary>
        public virtual void OnResposeReceived(List<byte> response)
        {
            if (!_complete)
            {
                _response = response;
                _inProgress = false;
                RespondToClient(ResponseData);

                if (!IsStreamingCommand)
                {
                    if(!IsRepeating && !AutoRepeat)
                    {
                        FireCompleteEvent();
                    }
                    else if(_immediateResend)
                    {
                        Execute();
                    }
                }
            }
        }

        /// <summary>
        /// Only affects internal commands; the client-facing repeat timer is left running.
        /// </summary>
        public void InternalCommandStopRepeatTimer()
        {
            if (IsInternal == true)
            {
                if(_internalRepeatCommandTimer.Enabled == true)
                {
                    _internalRepeatCommandTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Mirrors Execute but arms the internal timer, so internal repeats tick independently of
        /// the client-facing repeat timer.
        /// </summary>
        public virtual void ExecuteInternalRepeatingCommand()
        {
            // A tick during an outstanding request is not sent now; it becomes an immediate resend
            // when the response arrives.
            if (IsInProgress)
            {
                _immediateResend = true;
                return;
            }
            _immediateResend = false;

            _complete = false;
            _inProgress = true;

            if (ParameterError)
            {
                ReportParameterError();
            }
            else if (MissingParameters)
            {
                ReportMissingParameters();
            }
            else
            {
                // Any result other than Dispatched is treated as a timeout, which reports TIMEOUT
                // and completes the command.
                var result = CommsGateway.Instance.DispatchCommand(this);

                if (result != CommsGateway.CommandDispatchResult.Dispatched)
                {
                    OnCommandTimeout();
                    return;
                }

                //Start the timer if this command is repeating.
                if (IsRepeating || AutoRepeat == true)
                {
                    StartInternalRepeatCommandTimer();
                }
            }
        }

        /// <summary>
        /// Called once by the scheduler to start the command, then by each repeat tick.
        /// </summary>
        public virtual void Execute()
        {
            // A tick while a request is outstanding only sets _immediateResend, so requests do not
            // stack.
            if (IsInProgress)
            {
                _immediateResend = true;
                return;
            }

            _immediateResend = false;

            // Clearing _complete lets OnResposeReceived accept a response for this send.
            _complete = false;
            _inProgress = true;

            // Parameter problems found by SetParameters are reported here, at run time rather than
            // at creation, and the report also completes the command.
            if (ParameterError)
            {
                ReportParameterError();
            }
            else if (MissingParameters)
            {
                ReportMissingParameters();
            }
            else
            {
                var result = CommsGateway.Instance.DispatchCommand(this);

                if (result != CommsGateway.CommandDispatchResult.Dispatched)
                {
                    OnCommandTimeout();
                    return;
                }

                //Start the timer if this command is repeating.
                if (IsRepeating || AutoRepeat == true)
                {
                    // The timer is armed only after a successful dispatch. StartRepeatTimer
                    // ignores calls while the timer is running, so later ticks do not restart it.
                    StartRepeatTimer();
                }
            }
        }

        /// <summary>
        /// Used by the scheduler to end streaming or repeating commands; it goes through
        /// KillCommand, so CommandComplete is raised.
        /// </summary>
        public virtual void ForceCompletion()
        {
            KillCommand();
        }

        /// <summary>
        /// Marks the command done, stops the public repeat timer and notifies listeners such as the
        /// scheduler, then drops the Disconnected subscription. Listeners run before the
        /// unsubscribe, and the event arguments are passed as null.
        /// </summary>
        protected virtual void FireCompleteEvent()
        {
            _complete = true;
            _inProgress = false;
            _repeatTimer.Stop();
            if (CommandComplete != null)
            {
                CommandComplete(this, null);
            }
            if (_dataserverClient != null)
            {
                _dataserverClient.Disconnected -= Client_Disconnected;
            }
        }

        /// <summary>
        /// Wraps the response text in CommandResponseEventArgs for InternalRepeatCommandDone
        /// subscribers.
        /// </summary>
        protected virtual void FireInternalRepeatingCommandTimerTickEvent(string responseArg)
        {
            if (InternalRepeatCommandDone != null)
            {
                InternalRepeatCommandDone(this, new CommandResponseEventArgs(responseArg));
            }
        }

        /// <summary>
        /// Writes "NAME: TIMEOUT" when a client is attached, then kills the command whether or not
        /// a client is attached.
        /// </summary>
        protected virtual void ReportTimeout()
        {
            _dataserverClient?.WriteLine(CommandString + ": TIMEOUT");
            KillCommand();
        }

        /// <summary>
        /// RepeatRate takes precedence over AutoRepeatRate: with RepeatRate 500 and AutoRepeatRate
        /// 2000, the timer ticks every 500 ms.
        /// </summary>
        protected virtual void StartRepeatTimer()
        {
            if (!_repeatTimer.Enabled)
            {
                if ((IsRepeating == true) || (AutoRepeat == true))
                {
                    _repeatTimer.Interval = (IsRepeating) ? RepeatRate : AutoRepeatRate;
                    _repeatTimer.Start();
                }
            }
        }

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread, not on the thread that first
        /// called Execute.
        /// </summary>
        protected virtual void _repeatTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Execute();
        }

        protected virtual void StartInternalRepeatCommandTimer()
        {
            if (!_internalRepeatCommandTimer.Enabled)
            {
                if ((IsRepeating == true) || (AutoRepeat == true))
                {
                    _internalRepeatCommandTimer.Interval = (IsRepeating) ? RepeatRate : AutoRepeatRate;
                    _internalRepeatCommandTimer.Start();
                }
            }
        }

        protected virtual void _internalRepeatCommandTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ExecuteInternalRepeatingCommand();
        }

        /// <summary>
        /// The base reply is just the "NAME: DATA:" header; the response bytes are passed in for
        /// overrides that append them.
        /// </summary>
        protected virtual void RespondToClient(List<byte> response)
        {
            StringBuilder str = new System.Text.StringBuilder();
            BeginDataResponse(ref str);
            _dataserverClient?.WriteLine(str.ToString());
        }

        /// <summary>
        /// Slices the data section out of the stored frame. A 7-byte response with DataBytePosition
        /// 3 yields bytes 3 to 6; a frame of 3 bytes or fewer, or no response at all, yields an
        /// empty list.
        /// </summary>
        protected virtual List<byte> ResponseData
        {
            get
            {
                if (ResponseDataLength > 0)
                {
                    return _response.GetRange(DataBytePosition, ResponseDataLength);
                }

                return new System.Collections.Generic.List<byte>();
            }
        }

        protected virtual int ResponseDataLength
        {
            get
            {
                if (ResponseLength > DataBytePosition)
                {
                    return ResponseLength - DataBytePosition;
                }

                return 0;
            }
        }

        /// <summary>
        /// Zero before any response arrives.
        /// </summary>
        protected virtual int ResponseLength
        {
            get
            {
                if (_response == null)
                    return 0;
                else
                    return _response.Count;
            }
        }

        /// <summary>
        /// Subscribed only while this command owns the client; a disconnect ends the command
        /// through the normal completion path.
        /// </summary>
        private void Client_Disconnected(object sender, System.EventArgs e)
        {
            KillCommand();
        }

        /// <summary>
        /// Zeroing the repeat rate makes IsRepeating false, so nothing reschedules the command.
        /// Only the timer matching IsInternal is stopped here, and FireCompleteEvent then stops the
        /// public timer as well.
        /// </summary>
        private void KillCommand()
        {
            _repeatRate = 0;
            if (IsInternal == true)
            {
                _internalRepeatCommandTimer.Stop();
            }
            else
            {
                _repeatTimer.Stop();
            }
            _inProgress = false;
            FireCompleteEvent();
        }
        /// <summary>
        /// Writes "NAME: PARAMERROR" to the client and ends the command, raising CommandComplete.
        /// </summary>
        protected void ReportParameterError()
        {
            _dataserverClient.WriteLine(CommandString + ": PARAMERROR");
            KillCommand();
        }
        /// <summary>
        /// Same as ReportParameterError, but with the MISSINGPARAMETERS status.
        /// </summary>
        protected void ReportMissingParameters()
        {
            _dataserverClient.WriteLine(CommandString + ": MISSINGPARAMETERS");
            KillCommand();
        }

        /// <summary>
        /// Overrides can extend the header; the base produces, for example, "SPEED: DATA:".
        /// </summary>
        protected virtual void BeginDataResponse(ref StringBuilder str)
        {
            str.Append(CommandString);
            str.Append(": DATA:");
        }
    }
}
