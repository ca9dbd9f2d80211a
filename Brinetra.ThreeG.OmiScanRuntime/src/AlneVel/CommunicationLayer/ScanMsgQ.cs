/*
 * Holds a queue of recorded scan tool messages, each tagged with its subcommand, and replays them
 * one at a time on a single-shot timer. ResumePlayBack and NextMsgWait4SubCMD arm the timer. When
 * it fires while PlayBackMsg is set, PlayBackNextQueued is raised, and the subscriber calls Next
 * for the following message; Next records the wait that follows that message's subcommand. An
 * empty queue or a missing subscriber ends playback through StopPlayBack. The queue can also be
 * appended to a text file and checked for well-formed message streams.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using System.IO;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;


namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    internal class ScanMsgQ
    {
        private Queue<MsgListQ> m_MsgList = new Queue<MsgListQ>();
        /// <summary>
        /// Starts as an unstarted timer, so Stop and Enabled can be used before the first
        /// TimerStart.
        /// </summary>
        private Timer m_Timer = new Timer();  // this must not be null
        /// <summary>
        /// Delay in milliseconds used by ResumePlayBack; Next replaces it with the value for the
        /// message it has just taken.
        /// </summary>
        private int m_iTime2Wait = 500;
        public ScanMsgQ()
        {
            PlayBackMsg = false;
            PauseReallyPaused = false;
        }
        public void Clear() { m_MsgList.Clear(); }

        private bool m_bDivertingMsg;
        /// <summary>
        /// Every change is written to the log as a DivertingMsg entry.
        /// </summary>
        public bool DivertingMsg 
        {
            get { return m_bDivertingMsg; }
            set 
            { 
                m_bDivertingMsg = value;
                LogScan.Log(LogScan.LogTypes.DivertingMsg, value.ToString());
            }
        }
        public bool PlayBackMsg { get; set; }
        /// <summary>
        /// Set only when PausePlayBack actually stopped a running timer, so un-pausing restarts the
        /// timer only in that case, and a pause while idle does not start playback.
        /// </summary>
        private bool PauseReallyPaused { get; set; }

        public void PausePlayBack(bool bPause)
        {
            if (bPause)
            {
                if (m_Timer != null && m_Timer.Enabled == true)
                {
                    m_Timer.Enabled = false;
                    PauseReallyPaused = true;
                }
            }
            else
            {
                if (PauseReallyPaused)
                {
                    if (m_Timer != null)
                    {
                        // Re-enabling starts the full interval again instead of continuing the
                        // time that remained.
                        m_Timer.Enabled = true;
                    }
                    PauseReallyPaused = false;
                }
            }
        }
        public void Add(MsgListQ p_Msg) { m_MsgList.Enqueue(p_Msg); }
        public void Add(ScanToolSubCommand p_SubCMd, List<byte> p_Msg) { Add(new MsgListQ(p_SubCMd, p_Msg)); }
        /// <summary>
        /// Returns null and stops playback when the queue is empty; a null entry or null bytes also
        /// give null, but the wait time stays unchanged and playback keeps running.
        /// </summary>
        public List<byte> Next()
        {
            List<byte> ret = null;
            if (m_MsgList.Count > 0)
            {
                MsgListQ oMsg = m_MsgList.Dequeue();
                if (oMsg != null)
                {
                    ret = oMsg.MsgBytes;
                    if (ret != null)
                    {
                        /// In Q msgs is where we might have to wait on FaultDataBlock items
                        m_iTime2Wait = TimePerMsg(oMsg.SubCmd);
                    }
                }
            }
            else
            {
                StopPlayBack();
            }
            return ret;
        }
        /// <summary>
        /// Serves both the wait after a replayed message and NextMsgWait4SubCMD, so changing a
        /// value affects both; subcommands not listed wait 2000 ms.
        /// </summary>
        private static int TimePerMsg(ScanToolSubCommand subCMD)
        {
            int iRet = 2000;
            switch (subCMD)
            {
                case ScanToolSubCommand.MsgStream:
                    iRet = 100; break;
                case ScanToolSubCommand.VehicleIdMessage:
                    iRet = 1000; break;
                case ScanToolSubCommand.DTCInfo:
                    iRet = 50; break;
                case ScanToolSubCommand.FaultDataBlock:  // increased this to 200 to allow for all 15x DTC parts to actually come in
                    iRet = 200; break;
                case ScanToolSubCommand.WholeMenu:
                    iRet = 2500; break;  // Try to wait for multi's before next STCwholeMenu
                case ScanToolSubCommand.LookUpDtc:
                    iRet = 3500; break;
            }
            return iRet;
        }

        public void NextMsgWait4SubCMD(ScanToolSubCommand subCMD)
        {
            TimerStart(TimePerMsg(subCMD));
        }

        /// <summary>
        /// Also logs the new state and clears DivertingMsg, which writes its own log entry.
        /// </summary>
        public void StopPlayBack()
        {
            m_Timer.Stop();
            LogScan.Log(LogScan.LogTypes.PlayBackState, false.ToString());
            PlayBackMsg = false;
            DivertingMsg = false;
        }

        public void ResumePlayBack()
        {
            TimerStart(m_iTime2Wait);
        }

        /// <summary>
        /// Each start replaces the timer with a new one-shot timer (AutoReset false), so it fires
        /// once and stays stopped until the next TimerStart. Elapsed is raised on a thread pool
        /// thread, so PlayBack and its subscriber run off the caller's thread.
        /// </summary>
        private void TimerStart(int mS)
        {
            m_Timer.Stop();
            m_Timer = new Timer(mS) { AutoReset = false };
            m_Timer.Elapsed += new ElapsedEventHandler(PlayBack);
            m_Timer.Start();
        }

        private void PlayBack(object sender, ElapsedEventArgs e)
        {
            // A timer that fires after PlayBackMsg has been cleared does nothing.
            if (PlayBackMsg)
            {
                if (PlayBackNextQueued != null)
                {
                    PlayBackNextQueued();
                }
                else
                {
                    StopPlayBack();
                }
            }
        }

        public event PlayBackNextQueuedHandler PlayBackNextQueued;

        /// <summary>
        /// Appends one line of bytes per queued message without removing any of them; an empty path
        /// writes nothing, and a null path throws at the Length check.
        /// </summary>
        public void Save(string FilePath)
        {
            if (FilePath.Length > 0)
            {
                StringBuilder oStringBuilder = new StringBuilder();
                foreach (MsgListQ oMsgListQ in m_MsgList)
                {
                    oStringBuilder.AppendLine(oMsgListQ.MsgBytes.BytesAsString());
                }
                // FileMode.Append creates the file if it is missing and writes at its end.
                FileStream oFileStream = new FileStream(FilePath, FileMode.Append);
                try
                {
                    StreamWriter oStreamWriter = new StreamWriter(oFileStream);
                    oStreamWriter.Write(oStringBuilder.ToString());
                    oStreamWriter.Close();
                }
                finally
                {
                    oFileStream.Close();
                }
            }
        }

        /// <summary>
        /// Values above ErrorStates are failures and end ValidateStream's loop; MsgsOK sits between
        /// the search states and the errors.
        /// </summary>
        internal enum enuValidateState
        {
            None = 0,
            StartFind,
            EndFind,
            MsgsOK = 50,
            ErrorStates = 100,
            ErrTwoStarts,
            ErrNoOfMsgs,
            ErrNoOfLogs
        }
        /// <summary>
        /// Walks the queue without removing anything. iMsgNo counts every message, not only
        /// MsgStream ones, and is reset to 1 at a start marker. A stop's NoOfMsgs must therefore
        /// count the start, the stop and everything between: start, A, B, stop with NoOfMsgs 4
        /// matches. A completing stop also needs LogsMax equal to the number of starts seen. A stop
        /// that is not complete returns to StartFind for the next log. After MsgsOK, later messages
        /// are ignored; a queue with no start returns StartFind.
        /// </summary>
        public enuValidateState ValidateStream()
        {
            int iExpectedLogNo = 0;
            int iMsgNo = 0;
            enuValidateState eval = enuValidateState.StartFind;
            foreach (MsgListQ oMsgListQ in m_MsgList)
            {
                iMsgNo++;
                // An error is set on the message that caused it, and the loop leaves at the next
                // message, before examining it.
                if (eval > enuValidateState.ErrorStates) break;
                if (oMsgListQ.SubCmd == ScanToolSubCommand.MsgStream)  // we have a message stream on our hands
                {
                    STCMsgStream MsgStream = List2MsgStream(oMsgListQ.MsgBytes);
                    switch (eval)
                    {
                        case enuValidateState.StartFind:
                            if (MsgStream.Start)
                            {
                                iExpectedLogNo++;
                                iMsgNo = 1; // we have one MSG already
                                eval = enuValidateState.EndFind;
                            }
                            break;
                        case enuValidateState.EndFind:
                            if (MsgStream.Start)
                            {
                                eval = enuValidateState.ErrTwoStarts;
                            }
                            else
                            {
                                if (MsgStream.NoOfMsgs == iMsgNo)
                                {
                                    if (MsgStream.StreamingComplete)
                                    {
                                        if (MsgStream.LogsMax == iExpectedLogNo)
                                        {
                                            eval = enuValidateState.MsgsOK;
                                        }
                                        else
                                        {
                                            eval = enuValidateState.ErrNoOfLogs;
                                            Log(iMsgNo, iExpectedLogNo, MsgStream);
                                        }
                                    }
                                    else
                                    {
                                        eval = enuValidateState.StartFind;
                                    }
                                }
                                else
                                {
                                    eval = enuValidateState.ErrNoOfMsgs;
                                    Log(iMsgNo, iExpectedLogNo, MsgStream);
                                }
                            }
                            break;
                    }
                }
            }
            return eval;
        }
        /// <summary>
        /// Logs the counted and declared numbers of messages and logs when validation fails.
        /// </summary>
        private void Log(int iNoOfMsgs, int iNoOfLogs, STCMsgStream MsgStream)
        {
            var ret = new StringBuilder();
            ret.AppendXML("NoOfMsgsFound", iNoOfMsgs);
            ret.AppendXML("NoOfMsgs", MsgStream.NoOfMsgs);
            ret.AppendXML("NoOfLogsFound", iNoOfLogs);
            ret.AppendXML("NoOfLogs", MsgStream.LogsMax);

            LogScan.Log(LogScan.LogTypes.Error, ret.ToString());
        }
        private STCMsgStream List2MsgStream(List<byte> p_Lst)
        {
            // RawData gets its own copy of the queued bytes.
            var scanCmd = new STCMsgStream() as IScanToolCommand;
            scanCmd.RawData = new List<byte>(p_Lst);
            scanCmd.ParseMessage(p_Lst);
            return scanCmd as STCMsgStream;
        }
    } // class ScanMsgQue

    /// <summary>
    /// Event data carrying the diverting and playback flags.
    /// </summary>
    public class ScanMSGArg : EventArgs
    {
        public bool DivertingMsg { get; set;  }
        public bool PlayBackMsg { get; set;  }
    }
    /// <summary>
    /// Pairs a message's bytes with its subcommand, so replay timing and stream validation can use
    /// it without parsing the bytes first; the list passed in is stored itself, not copied.
    /// </summary>
    public class MsgListQ
    {
        public ScanToolSubCommand SubCmd { get; private set; }
        public List<byte> MsgBytes { get; private set; }
        public MsgListQ(ScanToolSubCommand p_SubCMD, List<byte> p_Msg) 
        {
            SubCmd = p_SubCMD;
            MsgBytes = p_Msg;
        }
    }
}
