using System.Collections.Generic;
using System.Diagnostics;
using Brinetra.ThreeG.Utilities.Diagnostics;

namespace Brinetra.ThreeG.Utilities.Extended
{
    /// <summary>
    /// Holds a snapshot of the call stack taken at construction. Later calls never refresh it.
    /// </summary>
    public class BrinetraStackTraceAdaptee : IBrinetraStackTrace
    {
        //// Declarations
        private StackTrace _stackTrace;        //// current stack trace which we have the option of convert its stack trace to a Brinetra stack trace
        private List<BrinetraStackFrame> _brinetraStackFrame;       //// current stack trace which has been converted to an Brinetra Stack Trace


        public BrinetraStackTraceAdaptee()
        {
            //// instantiate the current stack trace
            _stackTrace = new StackTrace();

            //// instantiate our list of BrinetraStack frames
            _brinetraStackFrame = new List<BrinetraStackFrame>();

            //// rip through each system defined stack frame in _stacktrace and convert to an Brinetra framework stack trace and add to our list
            foreach (StackFrame stkFrame in _stackTrace.GetFrames())
            {
                BrinetraStackFrame sf = new BrinetraStackFrame();

                sf.FileColumnNumber = stkFrame.GetFileColumnNumber();
                sf.FileLineNumebr = stkFrame.GetFileLineNumber();
                sf.FileName = stkFrame.GetFileName();
                sf.ILOffset = stkFrame.GetILOffset();
                sf.MethodName = stkFrame.GetMethod().Name;
                sf.NativeOffset = stkFrame.GetNativeOffset();
                sf.StringValue = stkFrame.ToString();
                sf.NamespaceName = stkFrame.GetMethod().DeclaringType.Namespace;
                sf.TypeName = stkFrame.GetMethod().DeclaringType.ToString();

                _brinetraStackFrame.Add(sf);
            }
        }

        /// <summary>
        /// returns a specific stack frame by number
        /// </summary>
        /// <param name="frameNumber"></param>
        /// <returns></returns>
        public BrinetraStackFrame GetFrame(int frameNumber)
        {
            // Frame 0 is the innermost frame, which is this class's constructor. An index outside
            // 0 to GetFrameCount()-1 throws ArgumentOutOfRangeException.
            return (BrinetraStackFrame)_brinetraStackFrame[frameNumber];
        }

        /// <summary>
        /// returns the number of stack frames in this stack trace
        /// </summary>
        /// <returns></returns>
        public int GetFrameCount()
        {
            if (_brinetraStackFrame != null)
            {
                return _brinetraStackFrame.Count;
            }

            return 0;
        }

        /// <summary>
        /// returns the stack frame as a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Uses the system stack trace text, not the converted BrinetraStackFrame list.
            string result = string.Empty;
            if (this._stackTrace != null)
            {
                result = this._stackTrace.ToString();
            }

            return result;
        }
    }
}
