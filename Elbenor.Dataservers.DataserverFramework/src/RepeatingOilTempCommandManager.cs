/*
 * Sends the result of one repeating oil temperature poll to the client of every subscribed
 * command. AddOilTempCommand adds each command to a shared list, and when no live worker exists
 * that command becomes the worker whose repeat timer raises InternalRepeatCommandDone. The handler
 * turns each result into a line and writes it to every listed client. One static lock guards both
 * singleton creation and the list.
 */
using Elbenor.Dataservers.DataserverFramework.EventArguments;
using System;
using System.Collections.Generic;

namespace Elbenor.Dataservers.DataserverFramework
{
    class RepeatingOilTempCommandManager
    {
        /// <summary>
        /// Subscribed commands in add order, guarded by _padlock; entry 0 takes over when the
        /// worker is torn down.
        /// </summary>
        private List<Command> _clientList;
        /// <summary>
        /// The single command whose repeat timer drives the poll, or null when none runs.
        /// </summary>
        private Command _workerCommand;
        private int _errorCount;

        private static RepeatingOilTempCommandManager _instance = null;
        private static object _padlock = new object();
        public static RepeatingOilTempCommandManager Instance
        {
            get
            {
                // The unlocked check skips the lock once the instance exists; the inner check
                // keeps two racing callers from each creating one.
                if (_instance == null)
                {
                    lock (_padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new RepeatingOilTempCommandManager();
                        }
                    }
                }
                return _instance;
            }
        }
        public RepeatingOilTempCommandManager()
        {
            _clientList = new List<Command>();
        }
        void _workerCommand_InternalRepeatCommandDone(object sender, CommandResponseEventArgs e)
        {
            String clientResponse;

            // Failures alternate between a substitute line and the raw text, because successes
            // never reset _errorCount: the first failure sends "TEMP: DATA: 0" and sets the count
            // to 1, and the next failure, even after successes in between, sends "FAILED" and sets
            // it back to 0.
            if (e.ClientResponse == "FAILED")
            {
                if (_errorCount > 0)
                {
                        clientResponse = e.ClientResponse;
                    _errorCount = 0;
                }
                else
                {
                    clientResponse = "TEMP: DATA: 0";
                    _errorCount++;
                }
            }
            else
                clientResponse = e.ClientResponse;

            try
            {
                // The list is shared with add and remove calls, so delivery runs over a copy taken
                // under the lock.
                List<Command> clients;
                lock (_padlock)
                {
                    clients = new List<Command>(_clientList);
                }
                foreach (var command in clients)
                {

                    try
                    {
                        // A write that throws is logged and skipped, so the remaining clients
                        // still get this result.
                        command.Client.WriteLine(clientResponse);
                    }
                    catch (Exception ex)
                    {
                        DataLogger.Instance.Log("Exception caught in _workerCommand_InternalRepeatCommandDone :", ex);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                DataLogger.Instance.Log("Exception caught in _workerCommand_InternalRepeatCommandDone :", ex);
            }
        }

        private void SetupWorkerCommand(Command command)
        {
            // A new worker is set up only when none exists or its RepeatRate is not positive;
            // otherwise the added command just receives the current worker's results.
            if (_workerCommand == null || _workerCommand.RepeatRate <= 0)
            {
                if (command != null)
                {
                    _workerCommand = command;
                    _workerCommand.InternalRepeatCommandDone += new EventHandler<CommandResponseEventArgs>(_workerCommand_InternalRepeatCommandDone);
                    _workerCommand.RepeatRate = command.RepeatRate;
                    _workerCommand.IsInternal = true;
                    _workerCommand.ExecuteInternalRepeatingCommand();
                }
            }
        }
        /// <summary>
        /// Null is ignored; the add and any worker start both run under the lock. Adding the same
        /// command twice gives it two entries and two writes per result.
        /// </summary>
        public void AddOilTempCommand(Command cmd)
        {
            if (cmd != null)
            {
                lock (_padlock)
                {
                    _clientList.Add(cmd);
                    SetupWorkerCommand(cmd);
                }
            }
        }

        public bool RemoveOilTempCommand(Command cmd)
        {
            lock (_padlock)
            {
                if (_clientList != null)
                {
                    // A command not in the list, including one already removed, returns false and
                    // no timer is touched.
                    if (_clientList.Contains(cmd))
                    {
                        _clientList.Remove(cmd);
                        cmd.InternalCommandStopRepeatTimer();

                        // Removing the last client or the worker stops and clears the worker; a
                        // remaining client then takes over, otherwise the next add starts a fresh poll.
                        if (_workerCommand != null && (_clientList.Count == 0 || _workerCommand == cmd))
                        {
                            _workerCommand.InternalCommandStopRepeatTimer();
                            _workerCommand.InternalRepeatCommandDone -= _workerCommand_InternalRepeatCommandDone;
                            _workerCommand = null;
                            if (_clientList.Count > 0)
                                SetupWorkerCommand(_clientList[0]);
                        }

                        return true;
                    }
                }
                return false;
            }
        }

        public bool EndOilTempCommand(IDataserverClient commandClient, string commandString)
        {
            try
            {
                bool result = false;

                // Picks the first command whose string matches, ignoring case under the current
                // culture, and whose client is equal; it is forced to complete and told it ended,
                // but this method leaves it in the list.
                foreach (var command in _clientList)
                {
                    if (command.CommandString.Equals(commandString, StringComparison.CurrentCultureIgnoreCase) && command.Client.Equals(commandClient))
                    {
                        result = true;   
                        command.ForceCompletion();
                        command.Client.WriteLine(commandString + ": END: OK");
                        break;
                    }
                }
                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CommandInProgress
        {
            get
            {
                // False whenever no worker is set.
                return _workerCommand != null ? _workerCommand.IsInProgress : false;
            }
        }
    }
}
