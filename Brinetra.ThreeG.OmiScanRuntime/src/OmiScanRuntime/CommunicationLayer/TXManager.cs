/*
 * Sends scan-tool commands. For a command that expects a reply, it also runs a one-shot timer:
 * each expiry raises a retry with the next queued timeout, and once the queue is empty it raises a
 * timeout instead. MsgTx raises Event_MsgSend and starts the first wait. MsgRx ends the wait on
 * any received sub-command that is not in the command's ignore list. Only one command is tracked
 * at a time, so a new MsgTx replaces the one before it.
 */
using System.Collections.Generic;
using System.Timers;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    internal class TXManager
    {
        private Timer m_Timer;
        private IScanToolCommand m_Msg2Tx;
        /// <summary>
        /// Non-null only while a reply is awaited. Both MsgRx and Timer_Event check it before
        /// acting.
        /// </summary>
        private ITxResponceMSG m_MsgAsResponce;

        private static readonly object m_lockObjTx = new object();
        private static readonly object m_lockObjQ = new object();

        public event MsgSendHandler Event_MsgSend;
        public event MsgRetryHandler Event_MsgRetry;
        public event MsgTimedOutHandler Event_MsgTimedOut;

        public delegate void MsgSendHandler(IScanToolCommand Msg);
        public delegate void MsgRetryHandler(IScanToolCommand Msg);
        public delegate void MsgTimedOutHandler(IScanToolCommand Msg);

        public void MsgTx(IScanToolCommand Msg2Tx)
        {
            // Cancels any pending wait so that the previous command's timer cannot fire after the
            // new send.
            TimerStop();

            lock (m_lockObjTx)
            {
                m_Msg2Tx = Msg2Tx;

                m_MsgAsResponce = Msg2Tx as ITxResponceMSG;
                if (m_MsgAsResponce != null)
                {
                    // The defaults are stored on the command object itself, so this send and its
                    // retries use up that command's queue.
                    if (m_MsgAsResponce.TimeOuts == null)
                        m_MsgAsResponce.TimeOuts = TimeOutDefaults();

                    int iMS = 0;

                    // With the defaults, the first 1000 ms is taken here and two remain. The
                    // sequence is one send, then two retries, then a timeout event about 3 s after
                    // the send.
                    if (m_MsgAsResponce.TimeOuts.Count > 0)
                        iMS = m_MsgAsResponce.TimeOuts.Dequeue();

                    if (m_MsgAsResponce.Msgs2Ignore == null)
                        m_MsgAsResponce.Msgs2Ignore = Msg2IgnoreDefaults();

                    EventMsgSend();
                    // If the queue is empty or the first timeout is zero, the command is sent with
                    // no wait.
                    if (iMS > 0)
                        TimerStart(iMS);
                }
                else
                {
                    EventMsgSend();
                }
            }
        }

        public void Stop()
        {
            TimerStop();
        }

        private void EventMsgSend()
        {
            if (Event_MsgSend != null)
                Event_MsgSend.Invoke(m_Msg2Tx);
        }

        public void MsgRx(ScanToolSubCommand cmd)
        {
            // A received sub-command on the ignore list, CommandProcessingMessage by default,
            // leaves the timer running.
            if (m_MsgAsResponce != null &&
                !m_MsgAsResponce.Msgs2Ignore.Exists(delegate(ScanToolSubCommand SubCMD) { return SubCMD == cmd; }))
            {
                TimerStop();

                m_MsgAsResponce = null;
                m_Msg2Tx = null;
            }
            // else ignore this message.
        }

        private void TimerStart(int mS)
        {

            TimerStop();
            m_Timer = new Timer(mS);
            m_Timer.AutoReset = false;
            m_Timer.Elapsed += new ElapsedEventHandler(Timer_Event);
            m_Timer.Start();
        }

        private void TimerStop()
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
                m_Timer.Elapsed -= Timer_Event;
                m_Timer = null;
            }
        }

        public void RetriesStop()
        {
            TimerStop();
        }

        private void Timer_Event(object sender, ElapsedEventArgs e)
        {
            if (m_MsgAsResponce != null)
            {
                // A retry happens only if a handler is attached. Without one, the timer is not
                // restarted and no timeout event follows.
                if (m_MsgAsResponce.TimeOuts.Count > 0)
                {
                    if (Event_MsgRetry != null)
                    {
                        Event_MsgRetry(m_Msg2Tx);
                        TimerStart(m_MsgAsResponce.TimeOuts.Dequeue());
                    }
                }
                else
                {
                    if (Event_MsgTimedOut != null)
                        Event_MsgTimedOut(m_Msg2Tx);
                }
            }
        }

        public static Queue<int> TimeOutDefaults()
        {
            lock (m_lockObjQ)
            {
                var Q = new Queue<int>();
                Q.Enqueue(1000);
                Q.Enqueue(1000);
                Q.Enqueue(1000);
                return Q;
            }
        }

        public static List<ScanToolSubCommand> Msg2IgnoreDefaults()
        {
            var L = new List<ScanToolSubCommand>();
            L.Add(ScanToolSubCommand.CommandProcessingMessage);
            return L;
        }

    }
}
