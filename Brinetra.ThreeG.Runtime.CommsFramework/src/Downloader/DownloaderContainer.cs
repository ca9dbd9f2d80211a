using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Downloader
{
    /// <summary>
    /// How a programming run ended.
    /// </summary>
    public enum ProgrammingStatus
    {
        Completed,
        Failed
    }

    /// <summary>
    /// The state of a programming task, raised while an ECU is programmed.
    /// </summary>
    public class ProgrammingStatusEventArgs : EventArgs
    {
        public ProgrammingStatusEventArgs(ProgrammingTasks task, ProgrammingTaskStateType state, string status)
        {
            Task = task;
            State = state;
            Status = status;
        }

        /// <summary>
        /// The end of the whole programming run.
        /// </summary>
        public ProgrammingStatusEventArgs(ProgrammingStatus status)
        {
            ProgrammingStatus = status;
        }

        public ProgrammingStatus ProgrammingStatus { get; private set; }

        public ProgrammingTasks Task { get; private set; }

        public ProgrammingTaskStateType State { get; private set; }

        public string Status { get; private set; }
    }

    /// <summary>
    /// One stage of programming an ECU (before, during or after the download): its tasks and
    /// their states. An ECU's downloader derives from it and runs the stage's step.
    /// </summary>
    public abstract class DownloadStage
    {
        private readonly Dictionary<ProgrammingTasks, ProgrammingTaskStateType> _tasks = new Dictionary<ProgrammingTasks, ProgrammingTaskStateType>();

        public event EventHandler<ProgrammingStatusEventArgs> ProgramStatusUpdate;

        public event EventHandler<ProgrammingStatusEventArgs> ProgramTaskStatusUpdate;

        public bool UserCancelledDownload { get; set; }

        /// <summary>
        /// The services of the ECU system the stage programs (set when the system is built).
        /// </summary>
        public Service Services { get; set; }

        /// <summary>
        /// The files to download (tunes, calibrations).
        /// </summary>
        public string[] Files { get; set; }

        public Dictionary<ProgrammingTasks, ProgrammingTaskStateType> Tasks
        {
            get { return _tasks; }
        }

        public virtual Error PreDownload()
        {
            return null;
        }

        public virtual Error DownloadTune()
        {
            return null;
        }

        public virtual Error PostDownload()
        {
            return null;
        }

        /// <summary>
        /// Records a task's new state and tells the listeners.
        /// </summary>
        protected void SetTaskState(ProgrammingTasks task, ProgrammingTaskStateType state, string status)
        {
            _tasks[task] = state;
            EventHandler<ProgrammingStatusEventArgs> handler = ProgramTaskStatusUpdate;
            if (handler != null)
            {
                handler(this, new ProgrammingStatusEventArgs(task, state, status));
            }
        }

        protected void ReportStatus(ProgrammingTasks task, string status)
        {
            EventHandler<ProgrammingStatusEventArgs> handler = ProgramStatusUpdate;
            if (handler != null)
            {
                handler(this, new ProgrammingStatusEventArgs(task, _tasks.ContainsKey(task) ? _tasks[task] : ProgrammingTaskStateType.Current, status));
            }
        }
    }

    /// <summary>
    /// The downloader of an ECU system: its pre-download, download and post-download stages.
    /// </summary>
    public class DownloaderContainer
    {
        public DownloadStage PreDownload { get; set; }

        public DownloadStage Download { get; set; }

        public DownloadStage PostDownload { get; set; }

        /// <summary>
        /// The states of the tasks of the stages the list type names, in stage order.
        /// </summary>
        public Dictionary<ProgrammingTasks, ProgrammingTaskStateType> GetDownloadTaskStates(DownloaderTaskStates taskListType)
        {
            List<DownloadStage> stages = new List<DownloadStage>();
            if (taskListType == DownloaderTaskStates.AllTasks || taskListType == DownloaderTaskStates.PreDownloadTasks || taskListType == DownloaderTaskStates.PreAndDownload)
            {
                stages.Add(PreDownload);
            }

            if (taskListType == DownloaderTaskStates.AllTasks || taskListType == DownloaderTaskStates.DownloadTasks || taskListType == DownloaderTaskStates.PreAndDownload)
            {
                stages.Add(Download);
            }

            if (taskListType == DownloaderTaskStates.AllTasks || taskListType == DownloaderTaskStates.PostDownloadTasks)
            {
                stages.Add(PostDownload);
            }

            Dictionary<ProgrammingTasks, ProgrammingTaskStateType> states = new Dictionary<ProgrammingTasks, ProgrammingTaskStateType>();
            foreach (KeyValuePair<ProgrammingTasks, ProgrammingTaskStateType> task in stages.Where(s => s != null).SelectMany(s => s.Tasks))
            {
                states[task.Key] = task.Value;
            }

            return states;
        }
    }
}
