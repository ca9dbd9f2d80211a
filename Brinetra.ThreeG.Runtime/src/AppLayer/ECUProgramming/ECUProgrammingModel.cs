/*
 * Drives ECU programming for the selected ECU: it enables or disables the attached form tab
 * depending on whether the ECU has a download service, reads the VIN, and runs the pre-download,
 * download and post-download stages on a background thread. InitialiseECUProgramming must run
 * first, since it obtains the ECU system, stores the tune files and hooks the downloader stages'
 * status events. ProgramECU then opens comms and runs each stage present, in order, stopping at
 * the first error. The stages' events are forwarded to this model's own events. Failures go
 * through Cleanup, which closes comms, asks the error handling model whether to retry, and
 * re-initialises so the calling loop can run again.
 */
using System;
using Brinetra.ThreeG.DataTypes;
using System.Collections.Generic;


using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader;

namespace Brinetra.ThreeG.Runtime.AppLayer.ECUProgramming
{
    /// <summary>
    /// Relies on the base class for _ecuSystem, _ecuId, _sessionMgr, ECUID, ObtainECUSystem and the
    /// tab and feedback helpers.
    /// </summary>
    public class ECUProgrammingModel : AppLayerModelBase
    {

        #region Delegates and Events

        /// <summary>
        /// Matches ProgramECUAsync so it can be started through BeginInvoke.
        /// </summary>
        public delegate Error DownloadTuneDelegate();
        /// <summary>
        /// Carries both the stages' forwarded status updates and the final Completed or Failed
        /// status raised at the end of ProgramECUAsync.
        /// </summary>
        public event EventHandler<ProgrammingStatusEventArgs> ProgrammingStatusUpdateEvent;
        public event EventHandler<ProgrammingStatusEventArgs> ProgrammingTaskStateUpdateEvent;
        /// <summary>
        /// Raised from Cleanup on every handled failure, whether or not a retry follows.
        /// </summary>
        public event EventHandler<EventArgs> CommsFailRetryEvent;

        #endregion Delegates and Events

        #region Properties

        /// <summary>
        /// Set by InitialiseECUProgramming and read again by ReInitiliaseECUProgramming and by the
        /// download stage, so a retry reuses the same file list.
        /// </summary>
        public string[] TuneFiles
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructors

        public ECUProgrammingModel()
        {
            
        }

        #endregion Constructors

        #region Overridable Methods

        /// <summary>
        /// A new manufacturer or ECU id can change which ECUs and services apply, so the tab state
        /// is checked again.
        /// </summary>
        protected override Error ManufacturerIdUpdated()
        {
            return tabEnableTest();
        }

        protected override Error ECUIdUpdated()
        {
            return tabEnableTest();
        }

        /// <summary>
        /// Searches every ECU returned for _ecuId for a service whose namespace contains
        /// ".Download". The break leaves only the inner loop, but once the flag is true it stays
        /// true. If no ECUs or services come back, the tab is disabled. If an exception is thrown,
        /// the tab is left as it was and an Error is returned.
        /// </summary>
        protected Error tabEnableTest()
        {
            Error error = null;
            string strTest = ".Download";
            bool bEcuHasDownloadService = false;

            try
            {
                Dictionary<string, Guid> ecuList = DBData.Instance.GetEcus(_ecuId);
                foreach (KeyValuePair<string, Guid> pair in ecuList)
                {
                    List<AssemblyClassData> serviceList = DBData.Instance.GetECUServices(pair.Value);

                    foreach (AssemblyClassData service in serviceList)
                    {
                        if (service.NameSpace.Contains(strTest))
                        {
                            bEcuHasDownloadService = true;
                            break;
                        }
                    }
                }

                if (bEcuHasDownloadService == true)
                {
                    EnableAttachedFormTab(this);
                }
                else
                {
                    DisableAttachedFormTab(this);
                }
            }
            catch (Exception exception)
            {
                error = new Error(exception,
                                  ErrorLevel.Error,
                                  ErrorNumberType.Number1073938433,
                                  "Exception in tabEnableTest().",
                                  "");
            }

            return error;
        }

        /// <summary>
        /// Defaults to the combined pre-download and download task list.
        /// </summary>
        public virtual Dictionary<ProgrammingTasks, ProgrammingTaskStateType> GetDownloadTaskStates()
        {
            return GetDownloadTaskStates(DownloaderTaskStates.PreAndDownload);
        }
        /// <summary>
        /// Returns null, not an empty dictionary, when there is no ECU system or downloader yet, so
        /// callers must check for null.
        /// </summary>
        public virtual Dictionary<ProgrammingTasks, ProgrammingTaskStateType> GetDownloadTaskStates(DownloaderTaskStates taskListType)
        {
            Dictionary<ProgrammingTasks, ProgrammingTaskStateType> taskStates = null;

            if((null != _ecuSystem)
            && (null != _ecuSystem.Downloader))
            {
                taskStates = _ecuSystem.Downloader.GetDownloadTaskStates(taskListType);
            }

            return taskStates;
        }

        /// <summary>
        /// When _ecuSystem is null nothing is opened and null is returned. On success the shared
        /// comms status is set to Running and the status display is refreshed.
        /// </summary>
        protected Error StartupComms()
        {
            Error error = null;

            if (_ecuSystem != null)
            {
                error = _ecuSystem.Open(true);
                if (error != null)
                {
                    // If opening fails, all comms are closed and the open error is kept, so
                    // callers do not go on with comms not running.
                    _sessionMgr.CloseAllComms();
                }
                else
                {
                    ErrorHandlingModel.Instance.CommsStatus = CommsStatus.Running;
                    ErrorHandlingModel.Instance.UpdateStatus();
                }
            }

            return error;
        }
        #endregion Methods

        /// <summary>
        /// vin is set to an empty string first, so it holds a value even when the read fails. The
        /// loop repeats only while Cleanup reports a successful retry set-up; otherwise the last
        /// error is returned.
        /// </summary>
        public virtual Error ReadVin(out string vin)
        {
            Error error = null;
            vin = "";

            bool exceptionCleanup;
            do
            {
                try
                {
                    exceptionCleanup = false;

                    error = base.ObtainECUSystem();

                    if (error == null)
                    {
                        error = _ecuSystem.Services.ReadVIN(out vin);

                        if (error != null)
                        {
                            exceptionCleanup = Cleanup(error, "ReadVin", ECUID);
                        }
                    }
                    else
                    {
                        exceptionCleanup = Cleanup(error, "ObtainECUSystem", ECUID);
                    }
                }
                catch (Exception exception)
                {
                    error = new Error(exception,
                                              ErrorLevel.Error,
                                              ErrorNumberType.Number1048580,
                                              "Unknown Exception : ECU Programming Read VIN", string.Empty);

                    exceptionCleanup = Cleanup(error, "ReadVIN", ECUID);
                }
            } while (exceptionCleanup == true);

            return error;
        }

        /// <summary>
        /// Re-runs initialisation with the stored TuneFiles, so InitialiseECUProgramming must have
        /// been called at least once before.
        /// </summary>
        public Error ReInitiliaseECUProgramming()
        {
            return InitialiseECUProgramming(TuneFiles);
        }

        /// <summary>
        /// Stores the files before any attempt so that retries made through Cleanup see them. The
        /// Error from RegisterProgrammingStatusUpdates is not checked here. A successful pass
        /// leaves the downloader stages wired to this model's events.
        /// </summary>
        public virtual Error InitialiseECUProgramming(string[] downloadFiles)
        {
            Error error = null;

            bool exceptionCleanup;
            TuneFiles = downloadFiles;

            do
            {
                try
                {
                    exceptionCleanup = false;

                    error = ObtainECUSystem();

                    if (error == null)
                    {
                        RegisterProgrammingStatusUpdates();
                    }
                    else
                    {
                        exceptionCleanup = Cleanup(error, "InitiliaseECUProgramming", ECUID);
                    }
                }
                catch (Exception exception)
                {
                    error = new Error(exception,
                                              ErrorLevel.Error,
                                              ErrorNumberType.Number537853953,
                                              "Exception in InitialiseECUProgramming().",
                                              "");

                    exceptionCleanup = Cleanup(error, "Exception", ECUID);
                }
            } while (exceptionCleanup == true);

            return error;
        }

        /// <summary>
        /// Starts ProgramECUAsync on a thread-pool thread and returns null at once. The Error it
        /// produces is not collected here; callers learn the outcome through
        /// ProgrammingStatusUpdateEvent as Completed or Failed.
        /// </summary>
        public virtual Error ProgramECU()
        {
            DownloadTuneDelegate downloadTuneDelegate = new DownloadTuneDelegate(ProgramECUAsync);
            downloadTuneDelegate.BeginInvoke(null, null);

            return null;
        }

        /// <summary>
        /// Can run while ProgramECUAsync is still working. It sets the cancel flag on each stage
        /// present, unhooks status events so no further updates reach the UI, closes all comms and
        /// refreshes the status strip. Only the close result is returned.
        /// </summary>
        public Error StopDownloadProcess()
        {
            if ((null != _ecuSystem)
            && (null != _ecuSystem.Downloader))
            {
                // Each stage is optional, so only stages that exist are flagged as cancelled.
                if (null != _ecuSystem.Downloader.PreDownload)
                {
                    _ecuSystem.Downloader.PreDownload.UserCancelledDownload = true;
                }
                if (null != _ecuSystem.Downloader.Download)
                {
                    _ecuSystem.Downloader.Download.UserCancelledDownload = true;
                }
                if (null != _ecuSystem.Downloader.PostDownload)
                {
                    _ecuSystem.Downloader.PostDownload.UserCancelledDownload = true;
                }
            }

            UnRegisterProgrammingStatusUpdates();
            Error error = _sessionMgr.CloseAllComms();

            AppLayerFeedback(new FeedbackEventArgs(new FeedbackEventDataMsg(FeedbackEventDataMsgType.UpdateStatusStrip, 1000)));

            return error;
        }
        /// <summary>
        /// Each pass opens comms and then runs the pre-download, download and post-download stages
        /// in that order. A missing stage is skipped, and any error stops the later stages. For
        /// example, if PreDownload returns an error, DownloadTune is not called and Cleanup decides
        /// whether the whole sequence starts again.
        /// </summary>
        protected virtual Error ProgramECUAsync()
        {
            Error error = null;

            bool exceptionCleanup;
            do
            {
                try
                {
                    exceptionCleanup = false;
                    // Clears the error left by an earlier pass so that a successful retry can
                    // finish as Completed.
                    error = null;

                    error = StartupComms();

                    if (error != null)
                    {
                        exceptionCleanup = Cleanup(error, "StartComms", this.ECUID);
                        // In a do-while loop, continue jumps to the loop condition, so the stages
                        // are retried only if Cleanup returned true.
                        continue;
                    }

                    if (_ecuSystem != null)
                    {
                        // _ecuSystem.Downloader is used without a null check, so it must have been
                        // set by ObtainECUSystem during initialisation.
                        if (_ecuSystem.Downloader.PreDownload != null)
                        {
                            error = _ecuSystem.Downloader.PreDownload.PreDownload();
                        }
                        if (error == null)
                        {
                            if (_ecuSystem.Downloader.Download != null)
                            {
                                // Files must be set before DownloadTune runs.
                                _ecuSystem.Downloader.Download.Files = TuneFiles;
                                error = _ecuSystem.Downloader.Download.DownloadTune();
                            }

                            if (error == null)
                            {
                                if (_ecuSystem.Downloader.PostDownload != null)
                                {
                                    error = _ecuSystem.Downloader.PostDownload.PostDownload();

                                    if (error != null)
                                    {
                                        exceptionCleanup = Cleanup(error, "PostDownload", this.ECUID);
                                    }
                                }
                            }
                            else
                            {
                                exceptionCleanup = Cleanup(error, "DownloadTune", this.ECUID);
                            }
                        }
                        else
                        {
                            exceptionCleanup = Cleanup(error, "PreDownload", this.ECUID);
                        }
                    }
                    else
                    {
                        exceptionCleanup = Cleanup(error, "ObtainECUSystem", this.ECUID);
                    }
                }
                catch (Exception exception)
                {
                    error = new Error(exception,
                                              ErrorLevel.Error,
                                              ErrorNumberType.Number537853954,
                                              "Exception in ProgramECUAsync().",
                                              "");

                    exceptionCleanup = Cleanup(error, "Exception", this.ECUID);
                }
            } while (exceptionCleanup == true);

            // The final status is raised while handlers are still hooked, before unregistering
            // below.
            if (error == null)
            {
                HandleProgrammingStatusUpdate(this, new ProgrammingStatusEventArgs(ProgrammingStatus.Completed));
            }
            else
            {
                HandleProgrammingStatusUpdate(this, new ProgrammingStatusEventArgs(ProgrammingStatus.Failed));
            }

            UnRegisterProgrammingStatusUpdates();

            // On success the close result becomes the return value; on failure the stage error is
            // kept and the close result is dropped.
            if (error == null)
            {
                error = _sessionMgr.CloseAllComms();
            }
            else
            {
                _sessionMgr.CloseAllComms();
            }

            return error;
        }

        /// <summary>
        /// Always unhooks events and closes comms first, so the failed attempt leaves nothing open.
        /// HandleError decides what happens next: any answer other than No re-initialises, and the
        /// method returns true only if that succeeds, which makes the caller's loop run again. A No
        /// answer, or a failed re-initialisation, returns false and the caller keeps its error.
        /// InitialiseECUProgramming runs its own Cleanup loop, so a failure while re-initialising
        /// can ask about a retry again before this call returns.
        /// </summary>
        protected bool Cleanup(Error error, string function, Guid ECUID)
        {
            // Events are removed before the re-initialisation re-adds them, which keeps each
            // handler subscribed only once per stage.
            UnRegisterProgrammingStatusUpdates();
            _sessionMgr.CloseAllComms();

            if (error.ErrorDescription == null)
            {
                string strTmp = error.Exception.Message;
            }

            ErrorHandlingReturnStatus retVal;
            retVal = ErrorHandlingModel.Instance.HandleError(error);
            if (retVal != ErrorHandlingReturnStatus.No)
            {
                NotifyUIOfCommsFailRetry();
                AppLayerFeedback(new FeedbackEventArgs(new FeedbackEventDataMsg(FeedbackEventDataMsgType.UpdateStatusStrip, 1000)));
                // The error from re-initialisation replaces the original error only inside this
                // method; the caller still holds the original.
                error = ReInitiliaseECUProgramming();

                if (error == null)
                {
                    return true;
                }
            }
            else
            {
                NotifyUIOfCommsFailRetry();
                AppLayerFeedback(new FeedbackEventArgs(new FeedbackEventDataMsg(FeedbackEventDataMsgType.UpdateStatusStrip, 1000)));
                return false;
            }

            return false;
        }

        #region Events

        /// <summary>
        /// The null check avoids invoking an event that has no subscribers.
        /// </summary>
        protected void NotifyUIOfCommsFailRetry()
        {
            if (null != CommsFailRetryEvent)
            {
                CommsFailRetryEvent(this, new EventArgs());
            }
        }
        protected void HandleProgrammingStatusUpdate(object sender, ProgrammingStatusEventArgs eventArgs)
        {
            if (null != ProgrammingStatusUpdateEvent)
            {
                ProgrammingStatusUpdateEvent(sender, eventArgs);
            }
        }

        protected void HandleProgrammingTaskStateUpdate(object sender, ProgrammingStatusEventArgs eventArgs)
        {
            if (null != ProgrammingTaskStateUpdateEvent)
            {
                ProgrammingTaskStateUpdateEvent(sender, eventArgs);
            }
        }
        /// <summary>
        /// Handlers for the stage events are passed through unchanged, with the stage as the
        /// sender.
        /// </summary>
        protected void Downloader_ProgramStatusUpdate(object sender, ProgrammingStatusEventArgs e)
        {
            HandleProgrammingStatusUpdate(sender, e);
        }

        protected void Downloader_ProgramTaskStatusUpdate(object sender, ProgrammingStatusEventArgs e)
        {
            HandleProgrammingTaskStateUpdate(sender, e);
        }

        /// <summary>
        /// Adds both handlers to each stage that exists. Calling this twice without
        /// UnRegisterProgrammingStatusUpdates in between would subscribe the handlers twice and
        /// duplicate every update. A missing ECU system or downloader is reported as an Error
        /// instead of being thrown.
        /// </summary>
        protected Error RegisterProgrammingStatusUpdates()
        {
            Error error = null;

            try
            {
                if (null != _ecuSystem)
                {
                    if (null != _ecuSystem.Downloader)
                    {
                        if (null != _ecuSystem.Downloader.PreDownload)
                        {
                            _ecuSystem.Downloader.PreDownload.ProgramStatusUpdate += new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramStatusUpdate);
                            _ecuSystem.Downloader.PreDownload.ProgramTaskStatusUpdate += new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramTaskStatusUpdate);
                        }

                        if (null != _ecuSystem.Downloader.Download)
                        {
                            _ecuSystem.Downloader.Download.ProgramStatusUpdate += new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramStatusUpdate);
                            _ecuSystem.Downloader.Download.ProgramTaskStatusUpdate += new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramTaskStatusUpdate);
                        }

                        if (null != _ecuSystem.Downloader.PostDownload)
                        {
                            _ecuSystem.Downloader.PostDownload.ProgramStatusUpdate += new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramStatusUpdate);
                            _ecuSystem.Downloader.PostDownload.ProgramTaskStatusUpdate += new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramTaskStatusUpdate);
                        }
                    }
                    else
                    {
                        error = new Error(null,
                                              ErrorLevel.Error,
                                              ErrorNumberType.Number268959755,
                                              "Download Classess null.",
                                              "");
                    }
                }
                else
                {
                    error = new Error(null,
                                              ErrorLevel.Error,
                                              ErrorNumberType.Number268959754,
                                              "ECUSystem is null.",
                                              "");
                }
            }
            catch (Exception exception)
            {
                error = new Error(exception,
                                          ErrorLevel.Error,
                                          ErrorNumberType.Number537853955,
                                          "Esception in RegisterProgrammingStatusUpdates()",
                                          "");
            }

            return error;
        }
        /// <summary>
        /// Removal works with newly created delegates because C# delegates are equal when they have
        /// the same target and method. Removing a handler that was never added does nothing, so
        /// this is harmless when called several times, as Cleanup and ProgramECUAsync both do.
        /// </summary>
        protected Error UnRegisterProgrammingStatusUpdates()
        {
            Error error = null;

            try
            {
                if (null != _ecuSystem)
                {
                    if (null != _ecuSystem.Downloader)
                    {
                        if (null != _ecuSystem.Downloader.PreDownload)
                        {
                            _ecuSystem.Downloader.PreDownload.ProgramStatusUpdate -= new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramStatusUpdate);
                            _ecuSystem.Downloader.PreDownload.ProgramTaskStatusUpdate -= new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramTaskStatusUpdate);
                        }

                        if (null != _ecuSystem.Downloader.Download)
                        {
                            _ecuSystem.Downloader.Download.ProgramStatusUpdate -= new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramStatusUpdate);
                            _ecuSystem.Downloader.Download.ProgramTaskStatusUpdate -= new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramTaskStatusUpdate);
                        }

                        if (null != _ecuSystem.Downloader.PostDownload)
                        {
                            _ecuSystem.Downloader.PostDownload.ProgramStatusUpdate -= new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramStatusUpdate);
                            _ecuSystem.Downloader.PostDownload.ProgramTaskStatusUpdate -= new EventHandler<ProgrammingStatusEventArgs>(Downloader_ProgramTaskStatusUpdate);
                        }
                    }
                    else
                    {
                        error = new Error(null,
                                              ErrorLevel.Error,
                                              ErrorNumberType.Number268959755,
                                              "Download Classess null.",
                                              "");
                    }
                }
                else
                {
                    error = new Error(null,
                                              ErrorLevel.Error,
                                              ErrorNumberType.Number268959754,
                                              "ECUSystem is null.",
                                              "");
                }
            }
            catch (Exception exception)
            {
                error = new Error(exception,
                                          ErrorLevel.Error,
                                          ErrorNumberType.Number537853955,
                                          "Exception in RegisterProgrammingStatusUpdates()",
                                          "");
            }

            return error;
        }
        #endregion Events

    }
}
