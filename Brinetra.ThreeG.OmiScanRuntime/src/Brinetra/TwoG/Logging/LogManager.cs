/*
 * Central logging entry point. Instance creates one LogManager on first use, creating the
 * shared-data folder "Brinetra\LogFiles" if needed. Type must be set first, since it creates the
 * file logger that the path and event members rely on. Events and data are written only while
 * Enabled; the first write with no open file starts a new timestamped log holding an empty
 * Event_Log root. Each event is then appended inside that root by reloading and saving the file,
 * and CloseLog adds a closing tag if the file does not end with one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Reflection;
using System.Xml;

namespace Brinetra.TwoG.Logging
{
    public class LogManager
    {
        #region Constructors
        // This class is a singleton
        public LogManager()
        {
        }

        public static LogManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LogManager();
                    string sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Brinetra\LogFiles";
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                    _instance.LogsPath = sPath;
                }
                return _instance;
            }
        }

        public enum enuLogListTypes
        {
            eLLT_XML=0,
            eLLT_HTML=1,
            eLLT_PDF=2,
            eLLT_XSLT=3
        }

        public enum enuLogOutputType
        {
            eLOT_File = 0
        }
        #endregion Constructors
        #region Constants

        /// <summary>
        /// Only the footer is used in the shown code; FilePathAuto writes its own header string,
        /// which already contains a closed root.
        /// </summary>
        private const string m_sXMLHeader = @"<?xml version=""1.0"" encoding=""utf-8""?><Event_Log>";
        private const string m_sXMLFooter = "</Event_Log>";

        #endregion Constants
        #region Class Variables

        private ILogOutput m_Logger;

        #endregion Class Variables
        #region Public Variables

        public bool Enabled { set; get; }
        public bool TimeStamp { set; get; }
        public string LogsPath { set; get; }
        public enuLogListTypes LogListType {  set; get; }

        public LogConv Convert = new LogConv();

        public string FilePath
        {
            get { return m_Logger.FilePath; }
            set { m_Logger.FilePath = value; }
        }

        public string VersionPDF()
        {
            string sPDF = string.Empty;
            // Reads the version from the file's metadata without loading the assembly. The file
            // name is resolved against the current directory.
            AssemblyName iTextSharp = AssemblyName.GetAssemblyName("itextsharp.dll");

            if (iTextSharp != null)
            {
                sPDF = iTextSharp.Version.ToString();
            }
            return sPDF;
        }

        public string VersionXSLT(string sXSLTFile)
        {
            string sXSLT = string.Empty;
            string sXSLTAll = FileContents(sXSLTFile);
            if (!string.IsNullOrEmpty(sXSLTAll))
            {
                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(@sXSLTAll));
                ms.Flush();
                ms.Position = 0;
                
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(ms);
                // Only a comment whose text begins exactly with "version" (in any case) and holds
                // exactly one "=" counts. For example, "<!--Version=abc-->" gives "abc", but "<!--
                // version=abc -->" starts with a space and does not match.
                foreach(XmlComment xmlCmt in xmlDocument.SelectNodes("//comment()"))
                {
                    string sComment=xmlCmt.InnerText;
                    if (!string.IsNullOrEmpty(sComment) && sComment.Length >= "version".Length)
                    {
                        if ("version".Equals(sComment.Substring(0, "version".Length), StringComparison.OrdinalIgnoreCase))
                        {
                            string[] sVersion = sComment.Split('=');
                            if (2 == sVersion.Length)
                            {
                                sXSLT = sVersion[1];
                                break;
                            }
                        }
                    }
                }
                    
            }
            return sXSLT;
        }

        private string FileContents(string sFile)
        {
           StreamReader scrStream = new StreamReader(sFile);
            string sAll=scrStream.ReadToEnd();
            scrStream.Close();
            return sAll;
        }


        public string FilePathAuto
        {
            get
            {
                return m_Logger.FilePath;
            }
            set
            {
                string sFile;
                int iPrimeLoop=0;

                // iPrimeLoop starts at 1, so the first name tried is one second ahead of now, and
                // each retry moves one second further on until no such file exists. The sortable
                // pattern "yyyy-MM-ddTHH:mm:ss" becomes "yyyy-MM-dd-THH.mm.ss" followed by value
                // and ".xml", which is the layout LogFile parses.
                do
                {
                    iPrimeLoop++;
                    DateTime dt=DateTime.Now.AddSeconds(iPrimeLoop);
                    string sDateTime = string.Format("{0:s}", dt);
                    sDateTime = sDateTime.Replace("T", "-T");
                    sDateTime = sDateTime.Replace(":", ".");
                    sDateTime = sDateTime + value;
                    sDateTime = sDateTime + ".xml";
                    sFile = Path.Combine(LogsPath, sDateTime);
                } while (File.Exists(sFile));

                m_Logger.FilePath = sFile;
                // Writes a complete empty root, so that XMLData can append events inside it; it is
                // written only while Enabled.
                XMLHeader = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Event_Log></Event_Log>";
            }
        }

        public void AddVinToLog(string vin)
        {
            // The file is renamed by inserting "-VIN" and the VIN before ".xml", as LogFile
            // expects; nothing happens if the file does not exist yet.
            m_Logger.AppendToFileName("-VIN" + vin);
        }
        public LogFile CurrentLog() // used when uploading after finishing
        {
            // The current path must follow the timestamped naming, because LogFileXML parses it.
            return new LogFileXML(new FileInfo(this.FilePath));
        }
        public void CloseCurrentLog()
        {
            CloseLog(m_Logger.FilePath);
            // Clearing the path makes the next event or data write start a new file through
            // FilePathAuto.
            m_Logger.FilePath = null;
        }

        public void CloseLog(string sFile) // used when uploading after finishing
        {
            if (sFile != null)
            {
                if (File.Exists(sFile))
                {
                    List<string> sAll = LinesFromFile(sFile);
                    bool bAddFooter = false;
                    // Walks back from the last line, stopping before the first line, and looks at
                    // the first line longer than two characters. If that line, trimmed, is not
                    // "</Event_Log>", the footer is appended.
                    for (int i = sAll.Count - 1; i > 0; i--)
                    {
                        
                            if (sAll[i].Length > 2)
                                {
                                     bAddFooter = sAll[i].Trim() != m_sXMLFooter;
                                     break;   
                                }
                    }

                    if (bAddFooter)
                    {
                        // The logger is left pointing at this file, and the footer is written only
                        // while Enabled.
                        m_Logger.FilePath = sFile;
                        XMLHeader = m_sXMLFooter;
                    }
                }
            }
        }

        public void LogFilesTidyPreUpload(enuLogListTypes p_eLLT )
        {
            // Every listed log of the given type is renamed to .err; File.Move throws if that .err
            // file already exists.
            foreach (LogFile log in LogFileList(p_eLLT))
            {
                string sFilePathError = Path.ChangeExtension(log.FullName, ".err");
                File.Move(log.FullName, sFilePathError);
            }
        }

        private List<string> LinesFromFile(string sFile)
        {
            List<string> sAll = new List<string>();
            StreamReader scrStream = new StreamReader(sFile);
            string line;
            while ((line = scrStream.ReadLine()) != null)
            {
                sAll.Add(line);
            }
            scrStream.Close();
            return sAll;
        }


        private static LogManager _instance;

        public enuLogOutputType Type
        {
            set
            {
                switch (value)
                {
                    case enuLogOutputType.eLOT_File:
                        // Each set replaces the logger, and the previous logger's FilePath is lost
                        // with it.
                        m_Logger = new LogOutputFile();
                        break;
                }

            }
        }

        public string XMLHeader
        {
            set
            {
                if (Enabled)
                {
                    m_Logger.XMLHeader = value;
                }
            }
        }

        public string XMLData
        {
            set
            {
                if (Enabled)
                {
                    if (string.IsNullOrEmpty(m_Logger.FilePath))
                    {
                        // When no file is open, a new timestamped file is started before the data
                        // is appended.
                        FilePathAuto = "";//new system starts new log
                    }
                    m_Logger.XMLData = value;
                }
            }
        }

        public void EventXML(string sEvent, string sXML2Add)
        {
            Event2Log(false, sEvent, sXML2Add);
        }
        
        public void EventText(string sEvent, string sText2Add)
        {
            Event2Log(true, sEvent, sText2Add);
        }

        private void Event2Log(bool EventIsText, string sEvent, string sText)
        {
            if (Enabled)
            {
                if (string.IsNullOrEmpty(m_Logger.FilePath))
                {
                    FilePathAuto = "";//new system starts new log
                }
                m_Logger.Event2Log(EventIsText, sEvent, sText);
            }
        }

        public string EventBuild(string sItem, List<cLogElement> LogElements)
        {
            string sRet = string.Empty;
            if (m_Logger != null)
            {
                // Returns an empty string until Type has created a logger.
                sRet=m_Logger.EventBuild(sItem, LogElements);
            }
            return sRet;
        }

        public List<LogFile> LogFileList(enuLogListTypes eLLT)
        {
            LogFiles logFiles = new LogFiles(LogsPath, eLLT, string.Empty);
            return logFiles.LogFilesList();
        }
        
        public List<LogFile> LogFileListToday(enuLogListTypes eLLT)
        {
            // The first ten characters of the sortable format give today's "yyyy-MM-dd" prefix for
            // the file filter.
            string sDate = string.Format("{0:s}", DateTime.Now);
            sDate = sDate.Substring(0, 10);
            LogFiles logFiles = new LogFiles(LogsPath, eLLT, sDate);
            return logFiles.LogFilesList();
        }

        public bool LogDateCompare(DateTime D1, DateTime D2)
        {
            bool bEqual = false;
            // Compares calendar days only, so any two times on the same day count as equal.
            if (D1.Day == D2.Day && D1.Month == D2.Month && D1.Year == D2.Year)
            {
                bEqual= true;
            }
            return bEqual;
        }
        #endregion Public Variables
    }
    /// <summary>
    /// Writes log content to the file at FilePath. XMLHeader appends raw lines, while XMLData loads
    /// the whole XML file, appends a parsed fragment to the root and saves the file again.
    /// Event2Log and EventBuild build elements as strings for these writers. The stream opened by
    /// Open is used only by Flush and Close; the writers open the file on their own.
    /// </summary>
    internal class LogOutputFile: ILogOutput
    {
        #region Class Variables
        private string m_FilePath;
        private FileStream m_File;
        #endregion Class Variables

        #region Class Functions
        public int Open()
        {
            // Returns 0 once an append stream has been opened, and 255 when there is no path.
            int iStatus = 255;
            if (this.FilePath != null)
            {
                m_File = new FileStream
                    (this.FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                iStatus = 0;
            }
            return iStatus;
        }

        public void AppendToFileName(string text)
        {
            if (File.Exists(FilePath))
            {
                // Every ".xml" in the path is replaced. For example, "run.xml" with "-VINABC"
                // becomes "run-VINABC.xml"; File.Copy throws if that name already exists.
                string sNewFilePath = FilePath.Replace(".xml", text + ".xml");
                File.Copy(FilePath, sNewFilePath);
                File.Delete(FilePath);
                FilePath = sNewFilePath;

            }
        }
        public string XMLHeader
        {
            set
            {
                if (!string.IsNullOrEmpty(m_FilePath))
                {
                    using (StreamWriter sw = new StreamWriter(m_FilePath, true, Encoding.UTF8))
                    {
                        sw.WriteLine(value);
                        sw.Flush();
                    }
                }
            }
        }

        public string XMLData
        {
            set
            {
                // Nothing is written unless the file exists. Because the whole file is parsed and
                // saved on each call, every event rewrites the whole log, and the fragment must be
                // well-formed XML.
                if (m_FilePath != null && File.Exists(m_FilePath))
                {
                    XmlDocument XMLDoc = new XmlDocument();
                    XMLDoc.XmlResolver = null;
                    XmlDeclaration xmldecl = XMLDoc.CreateXmlDeclaration("1.0", "utf-8",null);

                    XMLDoc.Load(m_FilePath);
                    XmlDocumentFragment xmldoments = XMLDoc.CreateDocumentFragment();
                    xmldoments.InnerXml = value;

                    if (XMLDoc.DocumentElement != null)
                    {
                        XMLDoc.DocumentElement.AppendChild(xmldoments);
                    }
                    XMLDoc.Save(m_FilePath);
                }
            }
        }

        public void Event2Log(bool EventIsText, string sEvent, string sText)
        {
            if (sEvent.Length > 0)
            {
                using (StringWriterWithEncoding sw = new StringWriterWithEncoding(Encoding.UTF8))
                {
                    using (XmlTextWriter logWriter = new XmlTextWriter(sw))
                    {
                        logWriter.WriteStartElement("Event");
                        try
                        {
                            DateTime time = DateTime.Now;
                            // Time and Date use the current culture's short formats.
                            logWriter.WriteAttributeString("Time", time.ToShortTimeString());
                            logWriter.WriteAttributeString("Date", time.ToShortDateString());
                            logWriter.WriteAttributeString("Description", sEvent);
                            // Text is escaped by WriteString, whereas XML content is inserted
                            // unchanged by WriteRaw and must itself be well formed.
                            if (EventIsText)
                            {
                                logWriter.WriteString(sText);
                            }
                            else
                            {
                                logWriter.WriteRaw(sText);
                            }
                        }
                        finally
                        {
                            // The element is closed and appended to the file even when writing an
                            // attribute throws. An empty event name writes nothing at all.
                            logWriter.WriteEndElement();
                            XMLData = sw.ToString();
                        }
                    }
                }
            }
        }

        public string HTMLSpecialCharsSubstitute(string sText)
        {
            string sArrow;
            if (string.IsNullOrEmpty(sText))
            {
                sArrow = string.Empty;
            }
            else
            {
                // Control characters 0 to 8 are replaced with readable text before being written
                // as attribute values; for example, character 2 followed by "A" becomes "0x02 A".
                sArrow = sText.Replace(Char.ConvertFromUtf32(0),"0x00 ");
                sArrow = sArrow.Replace(Char.ConvertFromUtf32(1), "0x01 ");
                sArrow = sArrow.Replace(Char.ConvertFromUtf32(2), "0x02 ");
                sArrow = sArrow.Replace(Char.ConvertFromUtf32(3), "0x03 ");
                sArrow = sArrow.Replace(Char.ConvertFromUtf32(4), "0x04 ");
                sArrow = sArrow.Replace(Char.ConvertFromUtf32(5), "0x05 ");
                sArrow = sArrow.Replace(Char.ConvertFromUtf32(6), "0x06 ");
                sArrow = sArrow.Replace(Char.ConvertFromUtf32(7), "0x07 ");
                sArrow = sArrow.Replace(Char.ConvertFromUtf32(8), "0x08 ");
            }
            return sArrow;
        }

        public string EventBuild(string sItem, List<cLogElement> LogElements)
        {
            string sBuild=string.Empty;
            if (sItem.Length > 0)
            {
                using (StringWriterWithEncoding sw = new StringWriterWithEncoding(Encoding.UTF8))
                {
                    using (XmlTextWriter logWriter = new XmlTextWriter(sw))
                    {
                        // For example, item "DTC" with a single element named Code1 whose value is
                        // "X" gives "<DTC Code1=\"X\" />". An empty item name returns an empty
                        // string.
                        logWriter.WriteStartElement(sItem);
                        if (LogElements != null)
                        {
                            foreach (cLogElement logE in LogElements)
                            {
                                logWriter.WriteAttributeString(logE.Name, this.HTMLSpecialCharsSubstitute(logE.Attribute));
                            }
                        }
                        logWriter.WriteEndElement();
                        sBuild = sw.ToString();
                    }
                }
            }
            return sBuild;
        }
        public void Flush()
        {
            if (m_File != null)
            {
                m_File.Flush();
            }
        }
        public void Close()
        {
            if (m_File != null)
            {
                m_File.Close();
            }
        }

        public string FilePath
        {
            get { return m_FilePath; }
            set { m_FilePath = value; }
        }
        #endregion Class Functions
    }
}
