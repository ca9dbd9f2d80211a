/*
 * Singleton that turns client text lines into commands and decides when they run. ScheduleCommand
 * handles END and REP/REPEAT prefixes, refuses a streaming command while another client's
 * streaming command or any repeating command exists, and queues accepted commands.
 * ScheduleNextQueuedCommand then runs one-shot commands one at a time and starts repeating ones at
 * once; names containing RPM or TEMP go to their own RepeatingCommandManager.
 * Command_CommandComplete removes each finished command from its list and, for one-shot commands,
 * starts the next queued one. Replies are text lines such as "NAME: OK", "FAILED", "UNKNOWN" or
 * the END variants.
 */
using System.Collections.Generic;

namespace Elbenor.Dataservers.DataserverFramework
{
    public class CommandScheduler : ICommandScheduler
    {
        /// <summary>
        /// Non-repeating commands that have been started and not yet completed.
        /// </summary>
        private readonly List<ICommand> _activeCommands;
        /// <summary>
        /// Repeating commands not routed to the RPM or TEMP managers.
        /// </summary>
        private readonly List<ICommand> _repeatingCommands;
        /// <summary>
        /// Accepted commands waiting to start, in arrival order.
        /// </summary>
        private readonly List<ICommand> _queuedCommands;
        private ICommandFactory _commandFactory;
        private static readonly object _padlock = new object();
        /// <summary>
        /// Repeating commands whose CommandString contains "RPM", or "TEMP" for the next field, are
        /// tracked by these managers instead of _repeatingCommands.
        /// </summary>
        private readonly RepeatingCommandManager _rpmCommandManager;
        private readonly RepeatingCommandManager _tempCommandManager;

        /// <summary>
        /// Queued commands are not counted, only ones already started.
        /// </summary>
        public bool CommandIsInProgress
        {
            get
            {
                foreach (var command in _repeatingCommands)
                {
                    if (command.IsInProgress)
                    {
                        return true;
                    }
                }

                foreach (var command in _activeCommands)
                {
                    if (command.IsInProgress)
                    {
                        return true;
                    }
                }

                if (_rpmCommandManager.CommandInProgress)
                {
                    return true;
                }

                if (_tempCommandManager.CommandInProgress)
                {
                    return true;
                }

                return false;
            }
        }

        private static CommandScheduler _instance;
        public static CommandScheduler Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_padlock)
                    {
                        _instance = _instance ?? new CommandScheduler();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// The next Instance call builds a new scheduler with empty lists.
        /// </summary>
        public static void DestroyInstance()
        {
            lock (_padlock)
            {
                _instance = null;
            }
        }

        private CommandScheduler()
        {
            _activeCommands = new List<ICommand>();
            _repeatingCommands = new List<ICommand>();
            _queuedCommands = new List<ICommand>();
            _rpmCommandManager = new RepeatingCommandManager("RPM");
            _tempCommandManager = new RepeatingCommandManager("TEMP");
        }

        /// <summary>
        /// Mirrors the gateway's last error; the scheduler keeps none of its own.
        /// </summary>
        public string LastError => CommsGateway.Instance.LastError;

        public virtual ICommand ScheduleCommand(IDataserverClient commandClient, string commandString)
        {
            // Any line starting with "END " is consumed here and yields null.
            if (HandleEndCommands(commandClient, commandString))
                return null;

            int repeatRate = 0;
            // "REP 500 SPEED?X=1" leaves commandString as "SPEED?X=1" and repeatRate as 500.
            HandleRepeatingCommand(ref commandString, ref repeatRate);
            ICommand command = CmdFactory.CreateCommand(commandString);

            if (command != null)
            {
                // Trims to the bare name for status replies; for example, "SPEED?X=1" becomes
                // "SPEED".
                int index = commandString.IndexOf("?", System.StringComparison.Ordinal);
                if (index < 0)
                {
                    index = commandString.IndexOf(" ", System.StringComparison.Ordinal);
                }
                if (index >= 0)
                {
                    commandString = commandString.Substring(0, index);
                }

                // On refusal the caller still gets the created command back, but it is never
                // queued.
                if (command.IsStreamingCommand)
                {
                    foreach (var ad in _activeCommands)
                    {
                        if (ad.IsStreamingCommand && !ad.Client.Equals(commandClient))
                        {
                            commandClient.WriteLine(commandString + ": FAILED");
                            return command;
                        }
                    }

                    foreach (var ad in _queuedCommands)
                    {
                        if (ad.IsStreamingCommand && !ad.Client.Equals(commandClient))
                        {
                            commandClient.WriteLine(commandString + ": FAILED");
                            return command;
                        }
                    }

                    if (_repeatingCommands.Count > 0)
                    {
                        commandClient.WriteLine(commandString + ": FAILED");
                        return command;
                    }
                }

                // The repeat is requested either by the REP prefix or by the command itself.
                if ((repeatRate != 0) || (command.AutoRepeat == true))
                {
                    if (command.CanRepeat)
                    {
                        // Repeats are likewise refused while another client streams.
                        foreach (var acom in _activeCommands)
                        {
                            if (acom.IsStreamingCommand && !acom.Client.Equals(commandClient))
                            {
                                commandClient.WriteLine(commandString + ": FAILED");
                                return command;
                            }
                        }

                        foreach (ICommand qcom in _queuedCommands)
                        {
                            if (qcom.IsStreamingCommand && !qcom.Client.Equals(commandClient))
                            {
                                commandClient.WriteLine(commandString + ": FAILED");
                                return command;
                            }
                        }

                        // Check for duplicate repeating commands (including repeating commands that have not yet been put into effect).
                        foreach (var rcom in _repeatingCommands)
                        {
                            // A repeat already running under the same name is reused rather than
                            // started twice. If another client owns it, the caller gets FAILED; if
                            // the caller owns it or it has no owner, it is reattached to the
                            // caller and the existing command is returned.
                            if (rcom.CommandString.Equals(command.CommandString, System.StringComparison.CurrentCultureIgnoreCase) == true)
                            {
                                if ((rcom.Client != null) && !rcom.Client.Equals(commandClient))
                                {
                                    commandClient.WriteLine(commandString + ": FAILED");
                                    return command;
                                }
                                else
                                {
                                    rcom.Client = commandClient;
                                    commandClient.WriteLine(commandString + ": OK");
                                    return rcom;
                                }
                            }
                        }
                        // With only AutoRepeat, RepeatRate stays zero and the timer uses
                        // AutoRepeatRate.
                        if (repeatRate != 0)
                        {
                            command.RepeatRate = repeatRate;
                        }
                    }
                    else
                    {
                        commandClient.WriteLine(commandString + ": REPEAT: FAILED");
                        return command;
                    }
                }

                // OK is written before the command is queued or run, so any data lines follow it.
                commandClient.WriteLine(commandString + ": OK");

                // Setting Client subscribes the command to that client's Disconnected event.
                command.Client = commandClient;
                command.CommandComplete += Command_CommandComplete;
                _queuedCommands.Add(command);
                ScheduleNextQueuedCommand();
            }
            else
            {
                int index = commandString.IndexOf("?", System.StringComparison.Ordinal);
                if (index < 0)
                {
                    index = commandString.IndexOf(" ", System.StringComparison.Ordinal);
                }
                if (index >= 0)
                {
                    commandString = commandString.Substring(0, index);
                }
                // A name with no registered command gets UNKNOWN.
                commandClient.WriteLine(commandString + ": UNKNOWN");
            }
            return command;
        }

        private void Command_CommandComplete(object sender, System.EventArgs e)
        {
            var command = sender as ICommand;
            if (command == null)
                return;

            // Each command is detached from this handler on its first completion.
            command.CommandComplete -= Command_CommandComplete;

            // RPM and TEMP commands are removed from their manager and do not advance the queue.
            if ((command.CommandString.Contains("RPM")) && (_rpmCommandManager.RemoveCommand(command) == true))
            {
                return;
            }

            if ((command.CommandString.Contains("TEMP")) && (_tempCommandManager.RemoveCommand(command) == true))
            {
                return;
            }

            // Only a finished one-shot or streaming command frees the device, so only that path
            // starts the next queued command.
            if (_repeatingCommands.Contains(command) == false)
            {
                _activeCommands.Remove(command);
                ScheduleNextQueuedCommand();
            }
            else
            {
                _repeatingCommands.Remove(command);
            }
        }

        /// <summary>
        /// Drains the queue from the head. A one-shot head waits while a non-streaming command is
        /// active; an active streaming command is forced to complete instead, and its completion
        /// calls back here to continue. Repeating heads never wait for one-shot work. Example: with
        /// A active and the queue holding B, B waits; when A completes, Command_CommandComplete
        /// removes A and B runs.
        /// </summary>
        private void ScheduleNextQueuedCommand()
        {
            while (_queuedCommands.Count > 0)
            {
                var command = _queuedCommands[0];
                if (!command.IsRepeating && !command.AutoRepeat && _activeCommands.Count != 0 && !_activeCommands[0].IsStreamingCommand)
                {
                    break;
                }
                if ((_activeCommands.Count > 0) && (_activeCommands[0].IsStreamingCommand))
                {
                    _activeCommands[0].ForceCompletion();
                    return;
                }
                _queuedCommands.RemoveAt(0);
                if (command.IsRepeating || command.AutoRepeat)
                {
                    // Handing a repeat to a manager ends this pass; the remaining queued commands
                    // wait for the next call.
                    if (command.CommandString.Contains("RPM"))
                    {
                        _rpmCommandManager.AddCommand(command);
                        return;
                    }
                    if (command.CommandString.Contains("TEMP"))
                    {
                        _tempCommandManager.AddCommand(command);
                        return;
                    }
                    lock (_repeatingCommands) _repeatingCommands.Add(command);
                }
                else
                {
                    lock (_activeCommands) _activeCommands.Add(command);
                }
                // Execute runs synchronously here, so a one-shot command that fails to dispatch
                // completes and re-enters this method through Command_CommandComplete before the
                // loop continues.
                command.Execute();
            }
        }

        /// <summary>
        /// Returns true for every "END " line, so the caller stops there. The name after END must
        /// be a registered command. The RPM and TEMP managers are asked first, then this client's
        /// own repeats in _repeatingCommands. A normal repeat is forced to complete, while a
        /// BackgroundRepeat one keeps running with no client until a later repeat request
        /// reattaches it.
        /// </summary>
        private bool HandleEndCommands(IDataserverClient commandClient, string commandString)
        {
            bool commandEnd = false;
            if (commandString.StartsWith("END ", System.StringComparison.CurrentCultureIgnoreCase) == true)
            {
                commandString = commandString.Remove(0, 4);

                if (CmdFactory.CommandAvailable(commandString) == true)
                {
                    bool endSomething = false;
                    if (commandString.ToUpper().Contains("RPM") == true)
                    {
                        endSomething = _rpmCommandManager.EndCommand(commandClient, commandString);
                    }
                    if (commandString.ToUpper().Contains("TEMP") == true)
                    {
                        endSomething = _tempCommandManager.EndCommand(commandClient, commandString);
                    }

                    if (endSomething == false)
                    {
                        foreach (ICommand com in _repeatingCommands)
                        {
                            if ((com.CommandString.Equals(commandString, System.StringComparison.CurrentCultureIgnoreCase) == true) && (com.Client != null) && (com.Client.Equals(commandClient) == true))
                            {
                                endSomething = true;
                                if (com.BackgroundRepeat == false)
                                {
                                    com.ForceCompletion();
                                }
                                else
                                {
                                    com.Client = null;
                                }
                                commandClient.WriteLine(commandString + ": END: OK");
                                break;
                            }
                        }
                    }

                    if (endSomething == false)
                    {
                        commandClient.WriteLine(commandString + ": END: FAILED");
                    }
                }
                else
                {
                    commandClient.WriteLine(commandString + ": END: UNKNOWN");
                }
                commandEnd = true;
            }

            return commandEnd;
        }

        /// <summary>
        /// Tokens are split on spaces, so only the third token becomes the command: "REP 500 SPEED
        /// X=1" keeps just "SPEED", while the '?' form keeps its parameters. A bad rate becomes 0,
        /// and a missing command becomes an empty string.
        /// </summary>
        private void HandleRepeatingCommand(ref string commandString, ref int repeatRate)
        {
            if ((commandString.StartsWith("REP ", System.StringComparison.CurrentCultureIgnoreCase) == true) || (commandString.StartsWith("REPEAT ", System.StringComparison.CurrentCultureIgnoreCase) == true))
            {
                var repeatArray = commandString.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    repeatRate = int.Parse(repeatArray[1]);
                }
                catch { repeatRate = 0; }
                try
                {
                    commandString = repeatArray[2];
                }
                catch { commandString = string.Empty; }
            }
        }

        /// <summary>
        /// Falls back to the shared CommandFactory until one is injected; passing null to
        /// SetCommandFactory restores that fallback.
        /// </summary>
        public ICommandFactory CmdFactory
        {
            get
            {
                if (_commandFactory == null)
                {
                    return CommandFactory.Instance;
                }
                return _commandFactory;
            }
        }

        public virtual void SetCommandFactory(ICommandFactory cmdfactory)
        {
            _commandFactory = cmdfactory;
        }
    }
}
