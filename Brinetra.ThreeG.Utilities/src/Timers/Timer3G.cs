/*
 * Provides an interval timer with Enabled, Start, Stop, AutoReset and an Elapsed event, built on
 * System.Threading.Timer. The underlying timer is created when the timer is first enabled and
 * disposed when it is disabled; changing Interval or AutoReset while it exists reprograms it
 * through UpdateTimer. Each new underlying timer gets a fresh cookie object as its state, and
 * TimerCallback ignores calls whose state is not the current cookie, so ticks still queued from a
 * disposed timer are dropped. Elapsed runs on a thread-pool thread and carries a timestamp read
 * from the native system time.
 */
using System;
using System.Threading;

namespace Brinetra.ThreeG.Utilities.Timers
{
    public class Timer3G
    {
        private bool _autoReset;
        private TimerCallback _callback;
        /// <summary>
        /// Identity token passed as the timer state; it is null while the timer is stopped.
        /// </summary>
        private object _cookie;
        private bool _enabled;
        private double _interval;
        private System.Threading.Timer _timer;

        public event ElapsedEventHandler3G Elapsed;

        public bool AutoReset
        {
            get
            {
                return _autoReset;
            }

            set
            {
                if(_autoReset != value)
                {
                    _autoReset = value;
                    if(_timer != null)
                    {
                        UpdateTimer();
                    }
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                if(_enabled != value)
                {
                    if(value)
                    {
                        _enabled = value;
                        if(_timer == null)
                        {
                            // Interval is in milliseconds and is rounded up, so 2.3 gives a 3 ms
                            // due time. With AutoReset off, the period is Timeout.Infinite and the
                            // timer fires once.
                            var dueTime = (int)Math.Ceiling(_interval);
                            _cookie = new object();
                            _timer = new System.Threading.Timer(_callback, _cookie, dueTime, _autoReset ? dueTime : Timeout.Infinite);
                        }
                        else
                        {
                            UpdateTimer();
                        }
                    }
                    else
                    {
                        if(_timer != null)
                        {
                            // Clearing the cookie first makes any callback already in flight fail
                            // the state check in TimerCallback.
                            _cookie = null;
                            _timer.Dispose();
                            _timer = null;
                        }
                        _enabled = value;
                    }
                }
            }
        }

        public double Interval
        {
            get
            {
                return _interval;
            }

            set
            {
                if(value <= 0.0)
                {
                    throw new ArgumentException("TimerInvalidInterval");
                }
                _interval = value;
                if(_timer != null)
                {
                    UpdateTimer();
                }
            }
        }

        public Timer3G()
        {
            _interval = 100.0;
            _enabled = false;
            _autoReset = true;
            _callback = TimerCallback;
        }

        public Timer3G(double interval)
            : this()
        {
            if(interval <= 0.0)
            {
                throw new ArgumentException("InvalidParameter", "interval");
            }
            if((int)Math.Ceiling(interval) < 0)
            {
                throw new ArgumentException("InvalidParameter", "interval");
            }
            _interval = interval;
        }

        public void Close()
        {
            _enabled = false;
            if(_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        public void Start()
        {
            Enabled = true;
        }

        public void Stop()
        {
            Enabled = false;
        }

        private void TimerCallback(object state)
        {
            if(state == _cookie)
            {
                // A one-shot tick marks the timer disabled but keeps the underlying timer, so a
                // later Start goes through UpdateTimer and rearms it.
                if(!_autoReset)
                {
                    _enabled = false;
                }
                NativeWrapper.FILE_TIME lpSystemTimeAsFileTime = new NativeWrapper.FILE_TIME();
                NativeWrapper.GetSystemTimeAsFileTime(ref lpSystemTimeAsFileTime);
                ElapsedEventArgs3G args = new ElapsedEventArgs3G(lpSystemTimeAsFileTime.ftTimeLow, lpSystemTimeAsFileTime.ftTimeHigh);
                // Exceptions thrown by handlers are swallowed so that they do not leave the timer
                // callback.
                try
                {
                    if(Elapsed != null)
                    {
                        Elapsed.Invoke(this, args);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Requires _timer to be non-null; every caller checks this first.
        /// </summary>
        private void UpdateTimer()
        {
            var dueTime = (int)Math.Ceiling(_interval);
            _timer.Change(dueTime, _autoReset ? dueTime : System.Threading.Timeout.Infinite);
        }
    }

    public class ElapsedEventArgs3G : EventArgs
    {
        private System.DateTime _signalTime;

        internal ElapsedEventArgs3G(uint low, uint high)
        {
            // The low half is zero-extended before the OR; for example, high 1 and low 5 give
            // 4294967301. DateTime.FromFileTime converts the result to local time.
            var timeStamp = ((long)high << 32) | low;
            _signalTime = DateTime.FromFileTime(timeStamp);
        }

        public System.DateTime SignalTime
        {
            get
            {
                return _signalTime;
            }
        }
    }
}
