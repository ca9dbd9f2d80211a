using Brinetra.ThreeG.DataTypes.Actuators;
using System;
using System.Diagnostics;
using System.Threading;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Actuator
{
    /// <summary>
    /// Repeats the group messages in rotation, either a fixed number of full passes (ForceCount) or
    /// until a timeout in milliseconds elapses.
    /// </summary>
    public class ActuatorDefaultStrategy : IActuatorStrategy
    {
        #region IActuatorStrategy Members

        public ActuatorMessage Context { get; set; }

        public bool ShouldSend
        {
            get;
            private set;
        }

        public DataTypes.Message CurrentMessage { get; private set; }

        public event EventHandler<ActuatorStrategyEventArgs> ActuatorStrategyCompletedEvent
        {
            add { }
            remove { }
        }

        public bool Complete
        {
            get
            {
                // Count mode applies only when no timeout is set. Otherwise the timeout governs.
                if (_forceCount > 0 && _timeout <= 0)
                {
                    // Only Forcecount is set. If ForceCount == 0 then return true.
                    return (_forceCounter == 0);
                }
                if (_timer == null)
                {
                    // since ForceCount is not set, timer must be set. But the timer is not
                    // initialised until the first Step occurs.
                    return false;
                }
                // Timer is set, so wait till it reaches timeout.
                return _timer.ElapsedMilliseconds > _timeout;
            }
        }

        /// <summary>
        /// Merged items share the smallest non-zero force count, or else the smallest timeout. With
        /// neither set, one pass is forced.
        /// </summary>
        public void Add(ActuatorItem actuatorItem)
        {
            if ((_forceCount == 0 && actuatorItem.ForceCount > 0) ||
                (actuatorItem.ForceCount > 0 && _forceCount > actuatorItem.ForceCount))
            {
                _forceCount = actuatorItem.ForceCount;
                _forceCounter = actuatorItem.ForceCount;
            }
            else if ((_timeout == 0 && actuatorItem.Timeout > 0) ||
                     (actuatorItem.Timeout > 0 && _timeout > actuatorItem.Timeout))
            {
                _timeout = actuatorItem.Timeout;
            }

            if (_forceCount == 0 && _timeout == 0)
            {
                _forceCount = 1;
            }
        }

        public void Reset(bool sendNow)
        {
            _pendingValue = sendNow;
            _mapIndex = 0;
            if (_forceCount > 0)
            {
                _forceCounter = _forceCount;
            }
            if (_timeout > 0)
            {
                _timer = null;
            }
        }

        /// <summary>
        /// Each call picks one group message and may sleep for its RequestDelay before returning.
        /// </summary>
        public void Step()
        {
            // Get message from current position, from the key with the smallest range.
            // Find out if a valid message. If yes, send it and step to the next key.
            // If invalid request, step to the next key.

            CurrentMessage = null;
            
            if (Complete)
            {
                // Nothing to do, since already completed.
                ShouldSend = false;
                return;
            }
            
            // Figure out which group message to send
            if (Context.ActuatorGroupMessages.Count > 0)
            {
                ActuatorGroupMessage msgGroup = Context.ActuatorGroupMessages[_mapIndex].Value;
                CurrentMessage = msgGroup.RequestMessage;
                if (msgGroup.RequestDelay > 0)
                {
                    AutoResetEvent e1 = new AutoResetEvent(false);
                    e1.WaitOne(msgGroup.RequestDelay, false);
                }
            }

            // If condition satisfied, send the message
            if (_forceCounter > 0 || _forceCount <= 0)
            {
                // Nothing is sent unless Reset was called with sendNow true; the rotation still
                // advances.
                ShouldSend = _pendingValue;
            }
            else
            {
                ShouldSend = false;
            }

            Decrement();
        }

        #endregion

        #region Private

        private Stopwatch _timer;
        private int _timeout;
        private int _forceCounter;
        private int _forceCount;
        private int _mapIndex;
        private bool _pendingValue;

        /// <summary>
        /// The timer starts on the first step, so the timeout counts from the first send, not from
        /// Reset.
        /// </summary>
        private void Decrement()
        {
            if (_timer == null && _timeout > 0)
            {
                _timer = new Stopwatch();
                _timer.Start();
            }

            _mapIndex++;
            if (_mapIndex >= Context.ActuatorGroupMessages.Count)
            {
                _mapIndex = 0;
                // The counter drops once per complete pass; e.g. ForceCount 2 with 3 group
                // messages gives 6 steps.
                if (_forceCounter > 0)
                {
                    _forceCounter--;
                }
            }
        }

        #endregion
    }
}
