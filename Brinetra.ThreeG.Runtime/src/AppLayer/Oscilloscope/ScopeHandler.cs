/*
 * Drives a PS4000 scope reader on a background worker and relays its readings and errors to
 * subscribers. Initialise opens the scope, and StartScope launches a worker that configures it for
 * resistance or voltage and polls every 200 ms. Each reading raised on the static
 * PS4000PicoScope.ReadingUpdated event is forwarded through NewReading. Failures are classified by
 * CheckErrorCode, which reopens the scope for lost-device codes, while ScopeError handlers decide
 * through ScopeRetry whether retrying continues. NotExit is the shared flag that keeps polling
 * alive; Dispose clears it, detaches the static handler and closes the scope.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using Brinetra.ThreeG.DataTypes.DisplayValue;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.Oscilloscope;

namespace Brinetra.ThreeG.Runtime.AppLayer.Oscilloscope
{
    public class ScopeHandler :IDisposable
    {
        public void Dispose()
        {
            // Clearing NotExit ends the worker loop after its current pass, since the loop
            // condition checks it.
            this.NotExit = false;
            // The event is static, so a handler left attached would keep this instance reachable
            // and keep forwarding readings.
            PS4000PicoScope.ReadingUpdated -= this.PS4000PicoScope_ReadingUpdated;
            if (_scope != null)
            {
                _scope.CloseScope();
            }
        }

        public event PS4000PicoScope.ReadingUpdatedEventHandler NewReading;
        public event EventHandler<ScopeErrorEventArgs> ScopeError;
        private static ScopeHandler _instance = null;
        BackgroundWorker _scopeWorker;
        private PS4000PicoScope _scope = null;

        #region Constructuion
        static ScopeHandler() { }
        /// <summary>
        /// The singleton path creates and prepares the scope immediately; the public constructor
        /// does not, leaving Initialise to create it.
        /// </summary>
        private ScopeHandler() {
            this._scope = new PS4000PicoScope();
            this._scope.ApplyFix();
        }
        #endregion
        #region Properties
        public static ScopeHandler Instance
        {
            [DebuggerStepThrough]
            get
            {
                if (_instance == null)
                {
                    _instance = new ScopeHandler();
                }
                return _instance;
            }
        }

        public int NewReadingEventCount
        {
            get 
            {
                // Counts attached handlers through the delegate's invocation list; zero when none
                // are attached.
                if (NewReading != null)
                   return NewReading.GetInvocationList().Length;

                return 0;
            }

        }

        public int ScopeErrorEventCount
        {
            get
            {
                if ( ScopeError != null)
                    return ScopeError.GetInvocationList().Length;

                return 0;
            }
        }

        public Boolean NotExit { get; set; }

        public PS4000Driver.ErrorCode ScopeErrorCode
        {
            get
            {
                // Reports Ok when no scope object exists yet.
                if (_scope != null)
                    return _scope.ScopeErrorCode;
                return PS4000Driver.ErrorCode.Ok;
            }
        }

        public PS4000PicoScope.ReadingType TypeOfReading { get; set; }
        /// <summary>
        /// Upper value passed to the scope setup for the chosen reading type, and used again when
        /// ReOpenScope sets the scope up.
        /// </summary>
        public double MaxVlaue { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Stores reading settings only; _scope stays null here, so Initialise must run before
        /// StartScope or the worker's setup call has no scope to use.
        /// </summary>
        public ScopeHandler(PS4000PicoScope.ReadingType type, double maxValue)
        {
            this.MaxVlaue = maxValue;
            this.TypeOfReading = type;
        }
        #endregion
        #region Initialisation
        public bool Initialise()
        {
            bool retValue;
            // retry starts true so the first failure is always offered to ScopeError handlers.
            bool retry = true;

            if (this._scope == null)
            {
                this._scope = new PS4000PicoScope();
                this._scope.ApplyFix();
            }

            retValue = this._scope.OpenScope();
            // Example: OpenScope fails with DeviceNotFound and a handler leaves ScopeRetry true;
            // CheckErrorCode then makes up to three close, open and setup attempts, and if one
            // succeeds the loop ends returning true, otherwise OpenScope is tried again and the
            // handler is asked once more.
            while (retry && !retValue)
            {
                if (this.ScopeError != null)
                {
                    ScopeErrorEventArgs e = new ScopeErrorEventArgs(this._scope.ScopeErrorCode, retry);
                    this.ScopeError(this,e);
                    retry = e.ScopeRetry;
                    // An error code not listed in CheckErrorCode makes it return true, which ends
                    // this loop with a true result.
                    retValue = this.CheckErrorCode();
                }
                else
                {
                    // Without a ScopeError subscriber there is exactly one open attempt.
                    retry = false;
                }
                if (retry && !retValue)
                    retValue = this._scope.OpenScope();
            }
            return retValue;
        }
        #endregion
        #region DeInitialisation
        public void DeInitialise()
        {
            if (_scope != null)
            {
                _scope.CloseScope();
            }
        }
        #endregion
        #region StartScope
        /// <summary>
        /// Each call creates a fresh worker. The catch covers only this setup, because exceptions
        /// inside DoWork reach RunWorkerCompleted through its Error property.
        /// </summary>
        public bool StartScope()
        {
            bool retValue = true;
            try
            {
                // Set before the worker starts, because DoWork's loop condition reads it and
                // Dispose clears it to stop the loop.
                this.NotExit = true;

                // setup background worker for software-poll events
                this._scopeWorker = new BackgroundWorker();
                this._scopeWorker.DoWork += this._scopeWorker_DoWork;
                this._scopeWorker.RunWorkerCompleted += this._scopeWorker_RunWorkerCompleted;
                this._scopeWorker.WorkerSupportsCancellation = true;
                this._scopeWorker.WorkerReportsProgress = true;
                this._scopeWorker.RunWorkerAsync();
            }
            catch
            {
                retValue = false;
            }
            return retValue;
        }
        private void _scopeWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            try
            { 
                // Subscribing on the worker and detaching in RunWorkerCompleted ties the
                // forwarding of readings to the lifetime of this worker run.
                PS4000PicoScope.ReadingUpdated += PS4000PicoScope_ReadingUpdated;
                // A setup failure skips the loop entirely and ends the worker straight away.
                bool retValue = this.SetupScope();
                bool retry = true;
                // Each pass reads once and then sleeps 200 ms; the loop stops when a read cannot
                // be recovered or NotExit is cleared.
                while (retValue & this.NotExit)
                {
                    if (this.TypeOfReading == PS4000PicoScope.ReadingType.Resistance)
                    {
                        retValue = this._scope.ReadCurrentResistanceFromScope();
                        if (!retValue)
                        {
                            // Lost-device codes get a reopen and a fresh setup; every other code
                            // except VoltageRangeInvalid counts as recovered, and polling carries
                            // on.
                            retValue = this.CheckErrorCode();
                            if (!retValue && ScopeError != null)
                            {
                                retry = true;
                                // Handlers are asked repeatedly until one clears ScopeRetry or
                                // CheckErrorCode succeeds; if retry is cleared while retValue is
                                // still false, the outer loop ends too.
                                while (retry && !retValue)
                                {
                                    if (this.ScopeError != null)
                                    {
                                        ScopeErrorEventArgs ex = new ScopeErrorEventArgs(this._scope.ScopeErrorCode, retry);
                                        this.ScopeError(this, ex);
                                        retry = ex.ScopeRetry;
                                        retValue = this.CheckErrorCode();
                                    }
                                    else
                                    {
                                        retry = false;
                                    }
                                }

                            }


                        }
                        else
                        {
                            Console.WriteLine("ReadCurrentResistanceFromScope = true");
                        }
                    }
                    else
                    {
                        // The voltage path mirrors the resistance path, using
                        // ReadCurrentVoltageFromScope for each poll.
                        retValue = this._scope.ReadCurrentVoltageFromScope();
                        if (!retValue)
                        {
                            retValue = this.CheckErrorCode();
                            if (!retValue && ScopeError != null)
                            {
                                retry = true;
                                while (retry && !retValue)
                                {
                                    if (this.ScopeError != null)
                                    {
                                        ScopeErrorEventArgs ex = new ScopeErrorEventArgs(this._scope.ScopeErrorCode, retry);
                                        this.ScopeError(this, ex);
                                        retry = ex.ScopeRetry;
                                        retValue = this.CheckErrorCode();
                                    }
                                    else
                                    {
                                        retry = false;
                                    }
                                }

                            }

                        }
                        else
                        {
                            Console.WriteLine("ReadCurrentResistanceFromScope = true");
                        }
                    }
                    Thread.Sleep(200);
                }
            }
            catch 
            {
                throw;
            }
        }

        private bool SetupScope()
        {
            bool retValue;
            // Resistance has its own setup call; every other reading type uses the voltage setup.
            if (this.TypeOfReading == PS4000PicoScope.ReadingType.Resistance)
            {
                retValue = this._scope.SetupReadResistanceFromScope(this.MaxVlaue);
            }
            else
            {
                retValue = this._scope.SetupReadCurrentVoltageFromScope(this.MaxVlaue);
            }
            return retValue;
        }

        /// <summary>
        /// Event handler for when the scope Reading is updated.
        /// </summary>
        /// <param name="e">The <see cref="ReadingUpdatedEventArgs"/> instance containing the event data.</param>
        private void PS4000PicoScope_ReadingUpdated(ReadingUpdatedEventArgs e)
        {
            // Readings are dropped when no NewReading handler is attached.
            if (this.NewReading != null)
            {
                this.NewReading(e);
            }
        }

        public void StopScope()
        {
        }
        /// <summary>
        /// Runs after DoWork ends for any reason, including an exception, so the static
        /// event handler is always detached.
        /// </summary>
        private void _scopeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Any exception from detaching or disposing is swallowed, so completion handling
                // does not throw.
                PS4000PicoScope.ReadingUpdated -= this.PS4000PicoScope_ReadingUpdated;
                _scopeWorker.Dispose();
            }
            catch (Exception )
            {
            }
        }
        #endregion
        #region Error handlers

        /// <summary>
        /// Maps the last scope error to recoverable or not: DeviceNotResponding and DeviceNotFound
        /// return the outcome of ReOpenScope, VoltageRangeInvalid returns false, and every other
        /// code, Ok included, returns true.
        /// </summary>
        private bool CheckErrorCode()
        {
            bool ret = false;

            switch (_scope.ScopeErrorCode)
            {
                case PS4000Driver.ErrorCode.DeviceNotResponding:
                    ret = ReOpenScope();
                    break;
                case PS4000Driver.ErrorCode.DeviceNotFound:
                    ret = ReOpenScope();
                    break;
                case PS4000Driver.ErrorCode.VoltageRangeInvalid:
                    ret = false;
                    break;

                default:
                    ret = true;
                    break;
            }

            return ret;
        }

        private bool ReOpenScope()
        {
            bool ret = false;
            // Each attempt closes the scope first, then needs both OpenScope and SetupScope to
            // succeed; the first success stops the loop, and three failed attempts return false.
            for (int i = 0; i <3 ; i++)  // try 3 times
            {
                _scope.CloseScope();
                if (_scope.OpenScope())
                {
                    if (this.SetupScope())
                    {

                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }
        #endregion
    }
}
