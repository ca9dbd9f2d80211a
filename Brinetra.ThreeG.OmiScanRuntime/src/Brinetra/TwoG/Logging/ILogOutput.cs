/*
 * Declares a log output that opens, accepts write-only XML header and data, builds and writes
 * events, flushes, closes and exposes its file path.
 */
using System.Collections.Generic;

namespace Brinetra.TwoG.Logging
{
    public interface ILogOutput
    {
        int Open();
        string XMLHeader { set; }
        string XMLData { set; }
        void Flush();
        void Close();
        string FilePath { get; set; }
        void Event2Log(bool EventIsText, string sEvent, string sText);
        string EventBuild(string sItem, List<cLogElement> LogElements);
        void AppendToFileName(string text);
    }
}
