/*
 * Writes timestamped lines to one log file, shared by the process through the Instance singleton.
 * Setting LogFile derives the actual file name from LogDuration, closes any open stream and opens
 * the new file for appending, so LogDuration must be set first, as Dataserver does. Log takes the
 * static lock, so lines from different client threads do not interleave, and it flushes each line
 * at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Elbenor.Dataservers.DataserverFramework
{
    public class DataLogger
    {
        private string _logFile = "";
        /// <summary>
        /// The recognised values are "day" and "session"; with any other value, LogFile uses the
        /// configured name unchanged.
        /// </summary>
        private string logDuration = "day";
        private StreamWriter _outputStream;
        private string sessionLogfile = "";

        public static DataLogger Instance
        {
            get
            {
                // Checked both outside and inside the lock: once the instance exists no lock is
                // taken, and two racing first callers still get a single instance.
                if (_instance == null)
                {
                    lock (_padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new DataLogger();
                        }
                    }
                }
                return _instance;
            }
        }

        public string LogDuration
        {
            get
            {
                return logDuration;
            }
            set { logDuration = value; }
        }

        public string LogFile
        {
            get
            {
                return _logFile;
            }
            set
            {
                _logFile = value;
                if (_logFile.Length > 0 && LogDuration == "day")
                {
                    // For "logs\SrvData.log" the daily name is "logs\SrvData_yy-MM-dd.log" filled
                    // with the current date, so every run on one day shares a file. A session name
                    // also adds "_HH-mm-ss", so each start gets its own file.
                    sessionLogfile = CreateDailyLogName(_logFile);
                }
                else if (_logFile.Length > 0 && LogDuration == "session")
                {
                    sessionLogfile = CreateSessionLogName(_logFile);
                }
                else
                {
                    sessionLogfile = _logFile;
                }
                if (_outputStream != null)
                {
                    _outputStream.Close();
                    _outputStream = null;
                }
                // An empty name leaves the stream closed, which turns logging off. A relative name
                // resolves against the current directory at the moment of this call.
                if (_logFile.Length > 0)
                {
                    _outputStream = File.AppendText(sessionLogfile);
                }
            }
        }

        private string CreateSessionLogName(string logname)
        {
            string name = Path.GetFileNameWithoutExtension(logname) +
                          DateTime.Now.ToString("_yy-MM-dd_HH-mm-ss") + Path.GetExtension(logname);
            return Path.Combine(Path.GetDirectoryName(logname), name);
        }

        private string CreateDailyLogName(string logname)
        {
            string name = Path.GetFileNameWithoutExtension(logname) + DateTime.Now.ToString("_yy-MM-dd") +
                          Path.GetExtension(logname);
            return Path.Combine(Path.GetDirectoryName(logname), name);
        }

        /// <summary>
        /// Public, so separate loggers can be built beside Instance; they still share the static
        /// lock with it.
        /// </summary>
        public DataLogger()
        {
        }

        public void Log(string prefix, object str)
        {
            string timestamp = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.FFF ");
            string output = timestamp + prefix + str.ToString();
            lock (_padlock)
            {
                // With no open stream the line is dropped silently, so Log can be called freely
                // while logging is off.
                if (_outputStream != null)
                {
                    _outputStream.WriteLine(output);
                    _outputStream.Flush();
                }
            }
        }

        public void Log(string prefix, IEnumerable<byte> list)
        {
            StringBuilder str = new StringBuilder();
            foreach (byte b in list)
            {
                // Bytes 0x0A and 0xFF become "0A FF ", with a space after each pair.
                str.Append(b.ToString("X2"));
                str.Append(" ");
            }
            Log(prefix, str);
        }

        /// <summary>
        /// Creating the singleton and every write share _padlock, whichever instance does the
        /// writing.
        /// </summary>
        protected static DataLogger _instance = null;
        protected static object _padlock = new object();
    }
}
