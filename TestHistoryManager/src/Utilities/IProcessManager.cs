/*
 * Reports whether emissions applications are running, polls them, and signals completion through
 * an event.
 */
using System;

namespace TestHistoryManager.Utilities
{
    public interface IProcessManager
    {
        bool EmissionsApplicationsRunning { get; }

        void PollEmissionAppRunningState();

        void UserExitRequested();

        event EventHandler ProcessCompleted;
    }
}
