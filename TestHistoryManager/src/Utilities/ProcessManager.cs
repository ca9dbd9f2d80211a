/*
 * Tracks whether the webapp80 and wwwser80 processes are running and reports when both have
 * exited. PollEmissionAppRunningState raises ProcessCompleted at once if neither runs; otherwise
 * it starts a BackgroundWorker whose loop waits for wwwser80, then webapp80, to go away. The
 * worker's completion handler raises ProcessCompleted only when _appsClosed has been set, and
 * UserExitRequested asks the current worker to stop early.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace TestHistoryManager.Utilities
{
    public class ProcessManager : IProcessManager
    {
        /// <summary>
        /// Written on the worker thread when the wait ends normally; read in the completion handler
        /// to decide whether to raise ProcessCompleted.
        /// </summary>
        private bool _appsClosed;
        private BackgroundWorker _worker;

        public event EventHandler ProcessCompleted;

        public bool EmissionsApplicationsRunning => (WebAppRunning() || WebServerRunning());

        public void PollEmissionAppRunningState()
        {
            if (WebAppRunning() || WebServerRunning())
            {
                _worker = new BackgroundWorker();
                _worker.DoWork += Worker_DoWork;
                _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
                // Needed for CancelAsync, which otherwise throws InvalidOperationException.
                _worker.WorkerSupportsCancellation = true;
                _worker.RunWorkerAsync();
            }
            else
            {
                // Raised synchronously on the caller's thread, before this method returns.
                OnProcessCompleted(EventArgs.Empty);
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A run cancelled through CancellationPending returns before it can assign
            // _appsClosed.
            if (_appsClosed)
            {
                OnProcessCompleted(EventArgs.Empty);
            }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Both flags start true, so each loop makes at least one check.
            var isServerRunning = true;
            var serverRunning = true;

            while (isServerRunning)
            {
                if (_worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Once the server process is first seen gone, this inner loop never runs again on
                // later outer passes, even if the server restarts. Cancellation is checked on
                // each pass while it waits.
                while (serverRunning)
                {
                    if (_worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (WebServerRunning())
                        Thread.Sleep(200);
                    else
                    {
                        serverRunning = false;
                    }
                }

                // Reached after wwwser80 is gone; each further pass only checks webapp80, every
                // 200 ms.
                if (WebAppRunning())
                    Thread.Sleep(200);
                else
                {
                    isServerRunning = false;
                    _appsClosed = true;
                }
            }
        }

        private static bool WebServerRunning()
        {
            // GetProcessesByName takes the name without the .exe extension; any match counts as
            // running.
            return Process.GetProcessesByName("wwwser80").Length != 0;
        }

        private static bool WebAppRunning()
        {
            return Process.GetProcessesByName("webapp80").Length != 0;
        }

        protected virtual void OnProcessCompleted(EventArgs e)
        {
            ProcessCompleted?.Invoke(this, e);
        }

        public void UserExitRequested()
        {
            try
            {
                // The catch covers CancelAsync throwing InvalidOperationException. Cancellation is
                // only a request, and the loop sees it on its next pass.
                if (_worker != null && _worker.IsBusy) _worker.CancelAsync();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
