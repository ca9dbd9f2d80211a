/*
 * Shares one repeating command among all the clients that ask for the same command string. Each
 * subscriber is an ICommand in _clientList, but only the worker actually runs, and its responses
 * are written to every subscriber's client. When the worker is removed, the first remaining
 * subscriber is started as the new worker. Changes to the subscriber list happen under _padlock.
 */
using System;
using System.Collections.Generic;

using Elbenor.Dataservers.DataserverFramework.EventArguments;

namespace Elbenor.Dataservers.DataserverFramework
{
    internal class RepeatingCommandManager
    {
        private List<ICommand> _clientList;
        private ICommand _workerCommand;
        /// <summary>
        /// Set to 1 after a failure has been masked, and reset to 0 when the next failure is passed
        /// through.
        /// </summary>
        private int _errorCount;
        private string _commandString;
        private object _padlock = new object();

        public RepeatingCommandManager(string commandString)
        {
            _commandString = commandString;
            _clientList = new List<ICommand>();
        }

        private void _workerCommand_InternalRepeatCommandDone(object sender, CommandResponseEventArgs e)
        {
            string response;
            if (e.ClientResponse == "FAILED")
            {
                // Failures alternate: the first FAILED is sent as "<command>: DATA: 0000" and the
                // next one as "FAILED". So FAILED, FAILED, FAILED gives zero data, FAILED, zero
                // data, and successes in between leave the count as it is.
                if (_errorCount == 0)
                {
                    response = _commandString + ": DATA: 0000";
                    _errorCount++;
                }
                else
                {
                    response = e.ClientResponse;
                    _errorCount = 0;
                }

            }
            else
                response = e.ClientResponse;
            ICommand[] clients;
            lock (_padlock)
            {
                // Copied under the lock so that the writes, which may block, happen without
                // holding it.
                clients = _clientList.ToArray();
            }
            try
            {
                // A client that throws while writing is logged and skipped so the other
                // subscribers still receive the response. The copy taken under the lock lets
                // subscribes and removals run during delivery.
                foreach (ICommand c in clients)
                {
                    try
                    {
                        c.Client.WriteLine(response);
                    }
                    catch (Exception ex)
                    {
                        DataLogger.Instance.Log("Exception caught in _workerCommand_InternalRepeatCommandDone :", ex);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                string msg = ex.Message;
                DataLogger.Instance.Log("Exception caught in _workerCommand_InternalRepeatCommandDone :", ex);
            }
        }

        private void SetupWorkerCommand(ICommand command)
        {
            // A worker with a positive RepeatRate is kept, so later subscribers only listen;
            // otherwise the given command becomes the worker and is started.
            if (_workerCommand != null && _workerCommand.RepeatRate > 0)
                return;
            if (command == null)
                return;
            _workerCommand = command;
            _workerCommand.InternalRepeatCommandDone += _workerCommand_InternalRepeatCommandDone;
            _workerCommand.IsInternal = true;
            _workerCommand.ExecuteInternalRepeatingCommand();
        }

        public void AddCommand(ICommand cmd)
        {
            if (cmd == null)
                return;
            lock (_padlock)
            {
                _clientList.Add(cmd);
                // The first subscriber becomes the worker, while later ones start nothing as long
                // as the worker repeats.
                SetupWorkerCommand(cmd);
            }
        }

        public bool RemoveCommand(ICommand cmd)
        {
            lock (_padlock)
            {
                if (_clientList != null && _clientList.Contains(cmd))
                {
                    _clientList.Remove(cmd);
                    // Promoting the next subscriber keeps responses flowing to the clients that
                    // are still subscribed.
                    if (cmd == _workerCommand)
                    {
                        _workerCommand = null;
                        if (_clientList.Count > 0)
                        {
                            SetupWorkerCommand(_clientList[0]);
                        }
                    }
                    // The result is false when the command was never added or was already removed.
                    return true;
                }
                else
                    return false;
            }
        }

        public bool EndCommand(IDataserverClient commandClient, string commandString)
        {
            try
            {
                bool found = false;

                // Only the first subscriber that matches both the command string, ignoring case,
                // and the client is ended, and it stays in the list. Any exception during the
                // search or the write makes the method return false.
                foreach (ICommand command in _clientList)
                    if (command.CommandString.Equals(commandString, StringComparison.CurrentCultureIgnoreCase) &&
                        command.Client.Equals(commandClient))
                    {
                        found = true;
                        command.ForceCompletion();
                        // For a commandString of "SIGNALSTRENGTH" this writes "SIGNALSTRENGTH:
                        // END: OK".
                        command.Client.WriteLine(commandString + ": END: OK");
                        break;
                    }
                return found;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool CommandInProgress
        {
            // False when there is no worker, so a manager whose subscribers have all been removed
            // reports idle.
            get { return _workerCommand != null && _workerCommand.IsInProgress; }
        }

    }
}
