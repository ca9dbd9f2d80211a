/*
 * Sends the result of one repeating RPM poll to the client of every subscribed command.
 * AddRPMCommand adds each command to a shared list and, when no live worker exists, makes it the
 * worker whose repeat timer raises InternalRepeatCommandDone; the handler writes the resulting
 * line to a snapshot of the list. RemoveRPMCommand stops the timers of commands other than the
 * worker and tears the worker down only when the list empties. One static lock guards singleton
 * creation and the list.
 */
using Elbenor.Dataservers.DataserverFramework.EventArguments;
using System;
using System.Collections.Generic;

namespace Elbenor.Dataservers.DataserverFramework
{
    class RepeatingRPMCommandManager
    {
        /// <summary>
        /// Subscribed commands in add order, guarded by _padlock.
        /// </summary>
        private List<Command> _clientList;
        /// <summary>
        /// The command whose repeat timer drives the poll; it stays set after its own removal while
        /// other entries remain, and is null once the list has emptied.
        /// </summary>
        private Command _workerCommand;
        private int _errorCount;

        private static RepeatingRPMCommandManager _instance = null;
        private static object _padlock = new object();
        public static RepeatingRPMCommandManager Instance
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
                            _instance = new RepeatingRPMCommandManager();
                        }
                    }
                }
                return _instance;
            }
        }
        public RepeatingRPMCommandManager()
        {
            _clientList = new List<Command>();
        }
        void _workerCommand_InternalRepeatCommandDone(object sender, CommandResponseEventArgs e)
        {
            String clientResponse;
            // The first failure sends "RPM: DATA: 0000" and sets _errorCount to 1; the next
            // failure, even after successes in between, sends "FAILED" and sets it back to 0,
            // because successes leave the count unchanged.
            if (e.ClientResponse == "FAILED")
            {
                if (_errorCount > 0)
                {
                    clientResponse = e.ClientResponse;
                    _errorCount = 0;
                }
                else
                {
                    clientResponse = "RPM: DATA: 0000";
                    _errorCount++;
                }
            }
            else
                clientResponse = e.ClientResponse;

            Command[] clients;
            lock (_padlock)
            {
                clients = _clientList.ToArray();
            }

            try
            {
                // Delivery walks a copy of the list taken under the lock, so subscribes and
                // removals during this loop do not end delivery for this result.
                foreach (var command in clients)
                {

                    try
                    {
                        // A write that throws is logged and skipped, so the other clients still
                        // get this result.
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
            // otherwise the added command only receives results.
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
        /// Null is ignored; the add and any worker start run under the lock, so they cannot
        /// interleave with a removal.
        /// </summary>
        public void AddRPMCommand(Command cmd)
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

        public bool RemoveRPMCommand(Command cmd)
        {
            lock (_padlock)
            {
                if (_clientList != null)
                {
                    if (_clientList.Contains(cmd))
                    {
                        _clientList.Remove(cmd);
                        // While other commands are listed, the worker's timer keeps running and
                        // its results still reach them, because the handler stays subscribed to
                        // it.
                        if (cmd != _workerCommand)
                            cmd.InternalCommandStopRepeatTimer();
                        // The last removal stops the worker's timer and drops the reference, so a
                        // later add starts a new worker.
                        if (_clientList.Count == 0 && _workerCommand != null)
                        {
                            _workerCommand.InternalCommandStopRepeatTimer();
                            _workerCommand.InternalRepeatCommandDone -= _workerCommand_InternalRepeatCommandDone;
                            _workerCommand = null;
                        }
                        return true;
                    }
                }
                // A command not in the list, including one already removed, returns false.
                return false;
            }
        }

        public bool EndRPMCommand(IDataserverClient commandClient, string commandString)
        {
            try
            {
                bool result = false;

                // Picks the first command whose string matches, ignoring case under the current
                // culture, and whose client is equal; it is forced to complete and told it ended,
                // but it stays in the list.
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
