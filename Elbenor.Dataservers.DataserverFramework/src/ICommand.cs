/*
 * The contract for a command that the scheduler runs for a client. RepeatingCommandManager runs
 * one subscriber as its worker through ExecuteInternalRepeatingCommand. It relays that worker's
 * InternalRepeatCommandDone responses to each subscriber's Client.
 */
using System;
using Elbenor.Dataservers.DataserverFramework.EventArguments;

namespace Elbenor.Dataservers.DataserverFramework
{
    public interface ICommand
    {
        event EventHandler<EventArgs> CommandComplete;
        event EventHandler<CommandResponseEventArgs> InternalRepeatCommandDone;

        string CommandString { get; }

        bool IsInternal { get; set; }
        bool CanRepeat { get; }
        int RepeatRate { get; set; }

        int AutoRepeatRate { get; }
        bool AutoRepeat { get; }
        bool BackgroundRepeat { get; }

        bool IsRepeating { get; }
        bool IsComplete { get; }
        bool IsInProgress { get; }
        bool IsStreamingCommand { get; }

        bool MissingParameters { get; }
        bool ParameterError { get; }

        IDataserverClient Client { get; set; }

        void Execute();

        void ExecuteInternalRepeatingCommand();

        /// <summary>
        /// RepeatingCommandManager.EndCommand calls this to stop a single subscriber.
        /// </summary>
        void ForceCompletion();

        void InternalCommandStopRepeatTimer();
    };
}
