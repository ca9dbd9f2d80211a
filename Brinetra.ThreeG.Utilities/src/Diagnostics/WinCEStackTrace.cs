/*
 * Captures the stack by throwing and catching an exception in the constructor, then splits the
 * trace text into lines. Each line is parsed into a BrinetraStackFrame with its method and type
 * names. Frames whose type name contains the Brinetra.ThreeG.Utilities.Diagnostics namespace are
 * removed. The list is fixed at construction, and the public members only read it.
 */
namespace Brinetra.ThreeG.Utilities.Diagnostics
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Lets the debugger skip this class under Just My Code, including the exception thrown on
    /// purpose inside it.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    public class WinCEStackTrace : IBrinetraStackTrace
    {
        #region Private Variables

        /// <summary>
        /// Created in the constructor and replaced by BuildStackList. It stays empty when no trace
        /// text was captured.
        /// </summary>
        List<BrinetraStackFrame> _brinetraStackTrace;
        /// <summary>
        /// Raw trace text with frames separated by newlines. BuildStackList parses it.
        /// </summary>
        string _stackTrace;

        #endregion

        #region Constructors

        public WinCEStackTrace()
        {
            _brinetraStackTrace = new List<BrinetraStackFrame>();
            _stackTrace = String.Empty;

            // Must run before BuildStackList, which parses the text this call stores.
            this.GenerateStackTrace();

            if (!String.IsNullOrEmpty(_stackTrace))
            {
                this.BuildStackList();
            }
        }

        #endregion

        #region IStackTrace Members

        /// <summary>
        /// There is no bounds check, so an index outside 0 to GetFrameCount() - 1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public BrinetraStackFrame GetFrame(int frameNumber)
        {
            return _brinetraStackTrace[frameNumber];
        }

        public int GetFrameCount()
        {
            int count = 0;

            if (_brinetraStackTrace != null)
            {
                count = _brinetraStackTrace.Count;
            }

            return count;
        }

        public override string ToString()
        {
            string stackString = string.Empty;

            if (_brinetraStackTrace != null)
            {
                // Joins each frame's raw text with no separator added, so frames are divided only
                // by any '\r' they kept.
                _brinetraStackTrace.ForEach(frame => { stackString += frame.ToString(); });
            }

            return stackString;
        }

        #endregion

        #region Private Methods

        [System.Diagnostics.DebuggerNonUserCode()]
        void GenerateStackTrace()
        {
            try
            {
                // Throwing and catching fills StackTrace with the frames between the throw point
                // and the catch point.
                throw new ApplicationException();
            }
            catch (ApplicationException exc)
            {
                _stackTrace = exc.StackTrace;
            }
        }

        void BuildStackList()
        {
            _brinetraStackTrace = new List<BrinetraStackFrame>();

            if (!String.IsNullOrEmpty(_stackTrace))
            {
                // The text is split on '\n' only; the '\r' is stripped from each line below. Empty
                // pieces, such as the one after a trailing newline, are skipped.
                foreach (string frame in _stackTrace.Split('\n'))
                {
                    if (!String.IsNullOrEmpty(frame))
                    {
                        BrinetraStackFrame newFrame = new BrinetraStackFrame();

                        newFrame.StringValue = frame;

                        string newFrame2 = frame.Replace("\r", "");
                        // For "   at A.B.C()" the last '.' comes before "C()", so MethodName is
                        // "C()". The type text keeps everything before that dot, "   at A.B", and
                        // the code then removes text up to, but not including, the last space,
                        // leaving " A.B" with a leading space. A line with no '.' gives -1, and
                        // Substring then throws ArgumentOutOfRangeException.
                        int methodIndex = newFrame2.LastIndexOf(".");
                        newFrame.MethodName = newFrame2.Substring(methodIndex).Replace(".", "");

                        string typeName = newFrame2.Remove(methodIndex, (newFrame2.Length - methodIndex));
                        typeName = typeName.Remove(0, typeName.LastIndexOf(" "));
                        newFrame.TypeName = typeName;

                        _brinetraStackTrace.Add(newFrame);
                    }
                }

                // Drops this namespace's own frames by a substring test on TypeName.
                _brinetraStackTrace.RemoveAll(frame => frame.TypeName.Contains("Brinetra.ThreeG.Utilities.Diagnostics"));
            }
        }

        #endregion
    }
}
