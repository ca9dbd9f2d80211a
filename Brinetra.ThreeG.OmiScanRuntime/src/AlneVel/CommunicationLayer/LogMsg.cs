/*
 * Collects log entries from any thread into one shared queue and writes them to a single
 * append-only file from one background thread. Callers build small XML fragments with Items2XML.
 * Log wraps each entry in an l element tagged with the log type and tick count, and queues it only
 * while Enabled is true. The writer thread polls every second, opens the file, drains the queue
 * and closes the file again. Dispose clears the static flags, so the thread exits on its next
 * check, and a later Enabled = true starts a new one.
 */
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class LogScan : IDisposable
    {
        const string _sLogPath = @"c:\BrinetraLogs\";
        const string _sLogFile = _sLogPath + "FenbeRex2.omi";
        /// <summary>
        /// Only the presence of these marker files is tested, by UserHasEnabledLogging and
        /// UserHasEnabledTXing; their content is never read.
        /// </summary>
        const string _sLogActivateFile = _sLogPath + "LogScan.txt";
        const string _sTXActivateFile = _sLogPath + "TX.txt";

        /// <summary>
        /// Filled by any caller of Log and drained by the writer thread; every Enqueue and Dequeue
        /// holds logLock, which the Enabled setter and KeepRunning also hold while changing the
        /// thread flags.
        /// </summary>
        static Queue<string> logQueue = new Queue<string>();
        static public string logLock = "";
        static StreamWriter sw;

        /// <summary>
        /// m_bThreadCreated prevents a second writer thread; m_bThreadKeepGoing is the outer-loop
        /// exit flag; m_bEnabled gates both queuing and writing.
        /// </summary>
        static bool m_bThreadCreated = false;
        static bool m_bThreadKeepGoing = true;
        static bool m_bEnabled = false;
        /// <summary>
        /// The first true starts the writer thread, and again after a Dispose has stopped it. Setting
        /// false pauses writing but does not stop the thread.
        /// </summary>
        static public bool Enabled
        {
            get
            {
                return m_bEnabled;
            }
            set
            {
                lock (logLock)
                {
                    if (value)
                    {
                        // Re-enabling cancels a pending stop, so a thread that has not yet reached
                        // KeepRunning carries on and no second thread is started.
                        m_bThreadKeepGoing = true;
                    }
                    if (value && !m_bThreadCreated)
                    {
                        Thread logThread = new Thread(LogLoop);
                        // A background thread does not keep the process alive at exit.
                        logThread.IsBackground = true;
                        logThread.Name = "Scan Log Thread";
                        logThread.Start();
                        m_bThreadCreated = true;
                    }
                    m_bEnabled = value;
                }
            }
        }


        static public bool UserHasEnabledLogging()
        {
            return File.Exists(_sLogActivateFile);
        }

        static public bool UserHasEnabledTXing()
        {
            return File.Exists(_sTXActivateFile);
        }

        static public void LogLoop()
        {
            while (KeepRunning())
            {
                while (Enabled)
                {
                    if (logQueue.Count > 0)
                    {
                        // An IOException abandons only the current pass: entries still queued are
                        // written on the next pass, but the entry whose WriteLine failed has
                        // already been dequeued and is lost.
                        try
                        {
                        sw = new StreamWriter(_sLogFile, true);
                        // Each line is flushed as it is written, so lines before a mid-batch
                        // failure are already in the file.
                        sw.AutoFlush = true;
                        do
                        {
                            string logMsg;
                            lock (logLock)
                            {
                                logMsg = logQueue.Dequeue();
                            }
                            sw.WriteLine(logMsg);
                        } while (logQueue.Count > 0);
                        }
                        catch (IOException)
                        {
                        }
                        finally
                        {
                            if (sw != null)
                            {
                                sw.Close();
                                sw = null;
                            }
                        }
                    }
                    // One-second poll while enabled; once disabled, the inner loop ends and
                    // anything still queued waits until logging is enabled again.
                    Thread.Sleep(1000);
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// The stop decision and clearing m_bThreadCreated happen under the same lock as the
        /// Enabled setter, so once this returns false the thread is finishing and the next Enabled
        /// = true starts a fresh one.
        /// </summary>
        private static bool KeepRunning()
        {
            lock (logLock)
            {
                if (!m_bThreadKeepGoing)
                {
                    m_bThreadCreated = false;
                }
                return m_bThreadKeepGoing;
            }
        }

        static public void Log(LogTypes LT, List<byte> p_Lst)
        {
            // Byte 1 is taken as the subcommand; GetName gives null for a value not in
            // ScanToolSubCommand, so short lists and unknown subcommands are logged as raw bytes,
            // and known ones as a cmd element with the name followed by a pay element with the
            // bytes.
            string subCMD = p_Lst.Count > 1 ? Enum.GetName(typeof(ScanToolSubCommand), (ScanToolSubCommand)p_Lst[1]) : string.Empty;
            if (string.IsNullOrEmpty(subCMD))
            {
                Log(LT, p_Lst.BytesAsString());
            }
            else
            {
                Log(LT, Items2XML("cmd", subCMD) +
                        Items2XML("pay", p_Lst.BytesAsString())
                    );
            }
        }


        static public void Log(LogTypes LT, string contents)
        {
            // Nothing is queued while disabled, so entries logged before the first Enabled = true
            // are dropped.
            if (Enabled)
            {
                // For LogTypes.TX at tick 123456 this gives <l M='TX'
                // T='123456'><Data>contents</Data></l>; M is the enum name (or its number if
                // undefined) and T comes from Environment.TickCount, which wraps around.
                string item = "<l M='" + LT + "' T='" + System.Environment.TickCount + "'>" +
                              Items2XML("Data", contents) +
                              "</l>";
                lock (logLock)
                {
                    logQueue.Enqueue(item);
                }
            }
        }

        static public void Log(LogTypes LT, string sItem, string sValue)
        {
            if (Enabled)
            {
                Log(LT, Items2XML(sItem, sValue));
            }
        }
        /// <summary>
        /// A little helper just to take care of generically logging the raw bytes, the Interface info and the 
        /// payload. In this way we log as much debug info in ALL possible scenarios
        /// </summary>
        static public void Log(LogTypes LT, IScanToolCommand cmd)
        {
            if (Enabled && cmd != null)
            {
                var sb = new StringBuilder(Items2XML("cmd", cmd.Command.ToString()));
                // A command with its own Info logs that in place of its payload; other commands
                // log the payload only when transmitted, and the raw bytes are always added.
                if ((cmd as ILogScan) != null)
                {
                    sb.Append(((ILogScan)cmd).Info);
                }
                else if(LT == LogTypes.TX && cmd.Payload != null)
                {
                    sb.AppendXML("pay", cmd.Payload.ToString());
                }

                sb.AppendXML("raw", cmd.RawData.BytesAsString());

                Log(LT, sb.ToString());
            }
        }

        /// <summary>
        /// The value is placed between the tags as given: Items2XML("cmd", "LiveData") returns
        /// &lt;cmd&gt;LiveData&lt;/cmd&gt;.
        /// </summary>
        static public string Items2XML(string sItem, string sValue)
        {
            return "<" + sItem + ">" + sValue + "</" + sItem + ">";
        }

        static public string Items2XML(string sItem, int iValue)
        {
            return Items2XML(sItem, iValue.ToString());
        }

        static public string Items2XML(string sItem, bool bValue)
        {
            return Items2XML(sItem, bValue.ToString());
        }
        public enum LogTypes
        {
            None = 0,
            RX = 1,
            TX,
            Action,
            PlayBackMsg,
            PlayBackState,
            DivertingMsg,
            Diverted,
            MsgStream,
            MsgRetry = 20,
            MsgFaked = 21,
            Error = 100,
            TXTest = 200
        }

        #region IDisposable Members

        /// <summary>
        /// An instance call that clears static flags, so disposing any LogScan stops logging
        /// process-wide once the writer's loops next check them.
        /// </summary>
        public void Dispose()
        {
            m_bEnabled = false;
            m_bThreadKeepGoing = false;
        }

        #endregion
    }
    /// <summary>
    /// Just a bunch of little extensions for the stringbuilder to help with XML'ING
    /// </summary>
    static class LogHelper
    {
        /// <summary>
        /// Each element is followed by a line break, which puts the fields of a multi-field Info
        /// string on separate lines.
        /// </summary>
        public static void AppendXML(this StringBuilder sb, string p_sItem, string p_sValue)
        {
            sb.AppendLine(LogScan.Items2XML(p_sItem, p_sValue));
        }

        public static void AppendXML(this StringBuilder sb, string p_sItem, int p_iValue)
        {
            sb.AppendLine(LogScan.Items2XML(p_sItem, p_iValue));
        }

        public static void AppendXML(this StringBuilder sb, string p_sItem, bool p_bValue)
        {
            sb.AppendLine(LogScan.Items2XML(p_sItem, p_bValue));
        }
    }
} //End Brinetra.ThreeG.AlneVel.CommunicationLayer
