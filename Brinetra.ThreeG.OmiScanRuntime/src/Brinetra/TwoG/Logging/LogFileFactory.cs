/*
 * Picks a file-name wildcard and a matching LogFile subtype for one list type; LogFiles then uses
 * both to scan a folder and build its list. ListType must run before logFile, because until then
 * the delegate is null and logFile returns null.
 */
using System.Collections.Generic;
using System.IO;
namespace Brinetra.TwoG.Logging
{
    public class LogFileFactory
    {
        private List<string> m_FileFilter=new List<string>();
        public List<string> FileFilter
        {
            get
            { return m_FileFilter;}
            set
            { m_FileFilter = value;}
        }

        private delegate LogFile LogFileDelgate(FileInfo file);
        private LogFileDelgate m_LogFileDelgate;

        public LogFile logFile(FileInfo file)
        {
            LogFile Logfile = null;
            if (m_LogFileDelgate != null)
            {
                Logfile = m_LogFileDelgate(file);
            }
            return Logfile;
        }

        public void ListType(LogManager.enuLogListTypes eLLT, string sDate)
        {
            m_LogFileDelgate = null;
            m_FileFilter.Clear();
            // An empty date gives the pattern "????-??-??-T??.??.??*.xml" for XML. A given date
            // such as "yyyy-MM-dd" limits the pattern to that day.
            if (sDate.Length == 0) // use any date
            { sDate = "????-??-??"; }
            sDate = sDate + "-T??.??.??";
            // eLLT_XSLT matches no case, which leaves the filter empty and the delegate null, so
            // no files are listed.
            switch (eLLT)
            {
                case LogManager.enuLogListTypes.eLLT_XML:
                    m_FileFilter.Add(sDate+"*.xml");
                    m_LogFileDelgate = new LogFileDelgate(CreateXML);
                    break;
                case LogManager.enuLogListTypes.eLLT_HTML:
                    FileFilter.Add(sDate + "*.html");
                    m_LogFileDelgate = new LogFileDelgate(CreateHTML);
                    break;
                case LogManager.enuLogListTypes.eLLT_PDF:
                    FileFilter.Add(sDate + "*.pdf");
                    m_LogFileDelgate = new LogFileDelgate(CreatePDF);
                    break;
            }
        }
        LogFile CreateXML(FileInfo file)
        {
            return new LogFileXML(file);
        }
        LogFile CreateHTML(FileInfo file)
        {
            return new LogFileHTML(file);
        }
        LogFile CreatePDF(FileInfo file)
        {
            return new LogFilePDF(file);
        }
    }

    public class LogFiles
    {
        private readonly string m_sPath;
        private List<LogFile> m_LogFiles = new List<LogFile>();
        private LogFileFactory m_LogFileFactory=new LogFileFactory();

        public LogFiles(string sPath, LogManager.enuLogListTypes eLLT, string sDate)
        {
            m_sPath = sPath;
            m_LogFileFactory.ListType(eLLT, sDate);
            AddFiles2List();
        }

        private void AddFiles2List()
        {
            // An empty path leaves the list empty. Each filter's matches are turned into LogFile
            // objects, whose constructor parses the file name.
            if (m_sPath.Length > 0)
            {
                DirectoryInfo dir = new DirectoryInfo(m_sPath);
                m_LogFiles.Clear();
                foreach (string sFilter in m_LogFileFactory.FileFilter)
                {
                    foreach (FileInfo file in dir.GetFiles(sFilter))
                    {
                        LogFile Logfile = m_LogFileFactory.logFile(file);
                        m_LogFiles.Add(Logfile);
                    }
                }
            }
        }

        public List<LogFile> LogFilesList()
        {
            // Returns the internal list itself rather than a copy, so changes made by the caller
            // show up here.
            return m_LogFiles;
        }
    }
}
