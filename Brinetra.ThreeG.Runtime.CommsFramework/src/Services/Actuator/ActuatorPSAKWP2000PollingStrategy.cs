/*
 * Steps a two-phase request sequence taken from Context.ActuatorGroupMessages. The first group
 * message is sent once; the second is then sent on every step until the last response's byte at
 * index 2 equals 0x02. On the next step the strategy completes and raises its completion event at
 * 100 percent. The State value doubles as the index of the message to send, so Start is -1 and
 * each increment selects the next one. With a single group message, the strategy completes in the
 * same step that sends it.
 */
using System;
using System.Threading;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Actuator
{
    public class ActuatorPSAKWP2000PollingStrategy : IActuatorStrategy
    {
        #region IActuatorStrategy Members

        public ActuatorMessage Context { get; set; }

        public bool ShouldSend
        {
            get;
            private set;
        }

        public Message CurrentMessage { get; private set; }

        public bool Complete
        {
            get
            {
                return _state == State.Complete;
            }
        }

        public event EventHandler<ActuatorStrategyEventArgs> ActuatorStrategyCompletedEvent;

        /// <summary>
        /// Items do not change this strategy; the whole sequence comes from Context.
        /// </summary>
        public void Add(ActuatorItem actuatorItem)
        {
        }

        public void Reset(bool sendNow)
        {
            // A false flag completes the strategy at once, so nothing is sent until the next reset
            // with true.
            _state = sendNow ? State.Start : State.Complete;
            ShouldSend = false;
            CurrentMessage = null;
        }

        public void Step()
        {
            if (_state == State.Complete)
            {
                ShouldSend = false;
                CurrentMessage = null;
                return;
            }

            if (_state == State.Polling)
            {
                if (PollingIsComplete)
                {
                    // Stays in Polling, re-sending the second message on each step, until the
                    // response check passes.
                    _state += 1;
                }
            }
            else
            {
                _state += 1;
            }

            // On entering FirstMessage, when the last transaction already carried this first
            // request, no message is selected and ShouldSend keeps the false set by Reset.
            if (_state != State.FirstMessage
                || Context.LastTransaction == null
                || Context.LastTransaction.RequestPayload != Context.ActuatorGroupMessages[(int)_state].Value.RequestMessage)
            {
                // With two messages, Complete (2) equals Count, so completing sends nothing.
                if (Context.ActuatorGroupMessages.Count == (int) _state || _state == State.Complete)
                {
                    ShouldSend = false;
                }
                else
                {
                    ActuatorGroupMessage msgGroup = Context.ActuatorGroupMessages[(int)_state].Value;
                    CurrentMessage = msgGroup.RequestMessage;
                    if (msgGroup.RequestDelay > 0)
                    {
                        // WaitOne on an event that nothing sets blocks the stepping thread for
                        // RequestDelay milliseconds before the request is sent.
                        AutoResetEvent e1 = new AutoResetEvent(false);
                        e1.WaitOne(msgGroup.RequestDelay, false);
                    }

                    ShouldSend = true;
                }
            }

            if(Context.ActuatorGroupMessages.Count == 1)
            {
                _state = State.Complete;
            }

            if (_state == State.Complete && ActuatorStrategyCompletedEvent != null)
            {
                ActuatorStrategyCompletedEvent(this, new ActuatorStrategyEventArgs { PercentCompleted = 100 });
            }
        }

        #endregion

        #region Private

        private bool PollingIsComplete
        {
            get
            {
                // A null response keeps polling.
                return Context.LastResponse != null && Context.LastResponse[2] == 0x02;
            }
        }

        private State _state = State.Start;
        
        /// <summary>
        /// Values are consecutive, so += 1 walks from Start to FirstMessage to Polling to Complete.
        /// </summary>
        private enum State
        {
            Start = -1,
            FirstMessage,
            Polling,
            Complete
        }

        #endregion
    }
}
