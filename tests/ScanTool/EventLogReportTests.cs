/*
 * Tests the LogManager singleton end to end. The first test writes events to an XML log, then
 * converts it to HTML through an XSLT and to PDF. The second test closes a log file whose root
 * element was never closed. Both tests use LogManager.Instance, so settings made in one carry into
 * the other, and each ends by setting Enabled back to false.
 */
using System;
using System.IO;
using Brinetra.TwoG.Logging;
using Xunit;

namespace Tests.ScanTool
{
    public class EventLogReportTests
    {
        [Fact]
        public void EventLogTurnsIntoHtmlAndPdf()
        {
            // Each run gets its own GUID-named temp directory, so files from earlier runs cannot
            // satisfy the asserts.
            string dir = Path.Combine(Path.GetTempPath(), "h8log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            LogManager log = LogManager.Instance;
            log.Type = LogManager.enuLogOutputType.eLOT_File;
            log.LogsPath = dir;
            log.Enabled = true;
            log.FilePathAuto = "-VINWVW123";
            log.EventText("VIN", "WVW123");
            log.EventText("ECU", "7");
            log.EventXML("Faults", "<DTCs><DTC Code1=\"P0100\" Description=\"Mass air flow circuit\" /></DTCs>");
            // The path is read before the log is closed, because the later checks need it to find
            // the XML and the files derived from it.
            string xml = log.FilePath;
            log.CloseCurrentLog();

            // The XSLT is expected to sit beside the LogManager assembly.
            string xslt = Path.Combine(Path.GetDirectoryName(typeof(LogManager).Assembly.Location), "EventLog.xslt");
            log.Convert.XML2HTML(xml, xslt, false);
            string html = File.ReadAllText(Path.ChangeExtension(xml, ".html"));
            Assert.Contains("P0100", html);
            Assert.Contains("WVW123", html);

            log.Convert.XML2PDF(xml, "Vehicle report", true);
            // The expected PDF name is the XML path without ".xml", plus "-ECU" and the ECU
            // event's value: for example, ".../a.xml" becomes ".../a-ECU7.pdf".
            byte[] pdf = File.ReadAllBytes(xml.Replace(".xml", "") + "-ECU7.pdf");
            // A PDF begins with the four ASCII bytes "%PDF".
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
            Assert.True(File.Exists(Path.ChangeExtension(xml, ".log")));
            log.Enabled = false;
        }

        [Fact]
        public void ClosingAnUnfinishedLogAddsItsFooter()
        {
            string dir = Path.Combine(Path.GetTempPath(), "h8log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string xml = Path.Combine(dir, "unfinished.xml");
            // The root element is opened but never closed, so this file is not well-formed XML
            // until CloseLog completes it; without that, doc.Load below would throw.
            File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Event_Log>\n<Event Name=\"VIN\">WVW123</Event>\n");
            LogManager log = LogManager.Instance;
            log.Type = LogManager.enuLogOutputType.eLOT_File;
            log.Enabled = true;
            log.CloseLog(xml);
            log.Enabled = false;

            var doc = new System.Xml.XmlDocument();
            doc.Load(xml);
            // The root's whole text must equal the one event's value, so closing may add markup
            // but no other text.
            Assert.Equal("WVW123", doc.DocumentElement.InnerText);
        }
    }
}
