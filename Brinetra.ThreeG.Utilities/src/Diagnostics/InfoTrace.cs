namespace Brinetra.ThreeG.Utilities.Diagnostics
{
    using System.Diagnostics;

    /// <summary>
    /// <para>Provides a set of methods and properties that help you trace the execution of your code.
    ///    This class cannot be inherited.</para>
    /// </summary>
    /// <remarks>
    ///    <para><see cref="Brinetra.ThreeG.Utilities.Diagnostics.InfoTrace"/> sends information trace output to the
    ///       <see cref="Brinetra.ThreeG.Utilities.Diagnostics.InfoTrace.Listeners"/> collection while
    ///       <see cref="Brinetra.ThreeG.Utilities.Diagnostics.InfoTrace.Enabled"/> is true.</para>
    /// <para>The <b>Assert</b> and <b>Fail</b> methods are conditional with the attribute("DEBUG") and are
    ///    only compiled into calls in a debug build.</para>
    /// </remarks>
    public sealed class InfoTrace
    {

        /// <summary>
        /// The private constructor stops instances from being created; all state lives in
        /// BrinetraTraceInternal, under information trace fields kept apart from the communications
        /// ones.
        /// </summary>
        private InfoTrace()
        {
        }

        /// <summary>
        ///    <para>Gets or sets the indent level.</para>
        /// </summary>
        /// <value>
        ///    <para>The number of indent levels.</para>
        /// </value>
        public static int IndentLevel
        {
            get
            {
                // The information indent level is separate from CommsTrace.IndentLevel, so
                // changing one leaves the other unchanged.
                return BrinetraTraceInternal.InfoTraceIndent;
            }
            set
            {
                BrinetraTraceInternal.InfoTraceIndent = value;
            }
        }

        /// <summary>
        ///    <para>Gets or sets the number of spaces in an indent.</para>
        /// </summary>
        /// <value>
        ///    <para>The number of spaces in an indent.</para>
        /// </value>
        public static int IndentSize
        {
            get
            {
                // The indent size is per channel, so it must be set here even when CommsTrace
                // already has one.
                return BrinetraTraceInternal.InfoTraceIndentSize;
            }
            set
            {
                BrinetraTraceInternal.InfoTraceIndentSize = value;
            }
        }

        /// <summary>
        ///    <para>Gets the collection of listeners that is monitoring the trace output.</para>
        /// </summary>
        /// <value>
        ///    <para>A collection of type <see cref='Brinetra.ThreeG.Utilities.Diagnostics.BrinetraTraceListenerCollection'/> that
        ///       represents the trace listeners for the application.</para>
        /// </value>
        public static BrinetraTraceListenerCollection Listeners
        {
            get
            {
                // This returns the shared information collection; listeners registered on
                // CommsTrace do not receive messages sent through this class.
                return BrinetraTraceInternal.InfoListeners;
            }
        }

        /// <summary>
        ///    <para>Gets and sets whether information Trace is enabled.</para>
        /// </summary>
        /// <value>
        /// <para>True if information Trace is enabled; otherwise false.</para>
        /// </value>
        public static bool Enabled
        {
            get
            {
                // All output methods read this switch afresh on each call.
                return BrinetraTraceInternal.InfoTraceEnabled;
            }
            set
            {
                BrinetraTraceInternal.InfoTraceEnabled = value;
            }
        }

        /// <summary>
        ///    <para>Reserved for assertions; produces no output.</para>
        /// </summary>
        [Conditional("DEBUG")]
        public static void Assert(bool condition)
        {
            // Because of Conditional("DEBUG"), calls to this method are removed from callers built
            // without DEBUG, and the arguments are not evaluated there; even in a DEBUG build the
            // body writes nothing.
            bool enabled = Enabled;
        }

        /// <summary>
        ///    <para>Reserved for assertions; produces no output.</para>
        /// </summary>
        [Conditional("DEBUG")]
        public static void Assert(bool condition, string message)
        {
            bool enabled = Enabled;
        }

        /// <summary>
        /// The same Conditional("DEBUG") rule applies: without DEBUG, calls vanish along with their
        /// argument expressions, so any side effects in those arguments do not happen.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Assert(bool condition, string message, string detailMessage)
        {
            bool enabled = Enabled;
        }

        /// <summary>
        ///    <para>Reserved for failure messages; produces no output.</para>
        /// </summary>
        [Conditional("DEBUG")]
        public static void Fail(string message)
        {
            // Even when the call is compiled in, the failure message never reaches a listener.
            bool enabled = Enabled;
        }

        /// <summary>
        /// Callers compiled without DEBUG lose this call entirely, so it must never carry work that
        /// has to run.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Fail(string message, string detailMessage)
        {
            bool enabled = Enabled;
        }

        /// <summary>
        ///    <para> Flushes the output buffer, and causes the buffered data
        ///       to be written to the underlying device.</para>
        /// </summary>
        ///
        [DebuggerStepThrough]
        public static void Close()
        {
            // DebuggerStepThrough makes the debugger step over these one-line forwarders; as with
            // CommsTrace, nothing is closed while the switch is off.
            if (Enabled)
                BrinetraTraceInternal.Close(Listeners);
        }

        /// <summary>
        ///    <para> Flushes the output buffer, and causes buffered data
        ///       to be written to the underlying device.</para>
        /// </summary>
        ///
        [DebuggerStepThrough]
        public static void Flush()
        {
            // Buffered output is not flushed while the switch is off.
            if (Enabled)
                BrinetraTraceInternal.Flush(Listeners);
        }

        /// <overloads>
        /// <para>Sends
        /// a value to the trace listeners in the <see cref='Brinetra.ThreeG.Utilities.Diagnostics.InfoTrace.Listeners'/> collection. </para></overloads>
        ///
        [DebuggerStepThrough]
        public static void Write(object value)
        {
            // Output goes to the listeners only after the switch check passes.
            if (Enabled)
                BrinetraTraceInternal.Write(value, Listeners);
        }

        /// <summary>
        /// The string overload keeps string arguments from binding to the object overload.
        /// </summary>
        [DebuggerStepThrough]
        public static void Write(string message)
        {
            if (Enabled)
                BrinetraTraceInternal.Write(message, Listeners);
        }

        [DebuggerStepThrough]
        public static void Write(object value, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.Write(value, category, Listeners);
        }

        [DebuggerStepThrough]
        public static void Write(string message, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.Write(message, category, Listeners);
        }

        /// <overloads>
        ///   <para>Writes
        /// info about the value to the trace listeners in the <see cref='Brinetra.ThreeG.Utilities.Diagnostics.InfoTrace.Listeners'/> collection
        /// if a condition is true. </para></overloads>
        ///
        [DebuggerStepThrough]
        public static void WriteIf(bool condition, object value)
        {
            // The switch is tested first and the condition second, inside the shared logic; both
            // must pass for anything to be written.
            if (Enabled)
                BrinetraTraceInternal.WriteIf(condition, value, Listeners);
        }

        [DebuggerStepThrough]
        public static void WriteIf(bool condition, string message)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteIf(condition, message, Listeners);
        }

        [DebuggerStepThrough]
        public static void WriteIf(bool condition, object value, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteIf(condition, value, category, Listeners);
        }

        [DebuggerStepThrough]
        public static void WriteIf(bool condition, string message, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteIf(condition, message, category, Listeners);
        }

        /// <overloads>
        ///   <para>Emits info about the value followed by a line terminator to the
        /// trace listeners
        /// in the <see cref='Brinetra.ThreeG.Utilities.Diagnostics.InfoTrace.Listeners'/> collection.</para></overloads>
        ///
        [DebuggerStepThrough]
        public static void WriteLine(object value)
        {
            // This follows the same switch rule as Write, with a line terminator added by the
            // shared logic.
            if (Enabled)
                BrinetraTraceInternal.WriteLine(value, Listeners);
        }

        [DebuggerStepThrough]
        public static void WriteLine(string message)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLine(message, Listeners);
        }

        [DebuggerStepThrough]
        public static void WriteLine(object value, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLine(value, category, Listeners);
        }

        [DebuggerStepThrough]
        public static void WriteLine(string message, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLine(message, category, Listeners);
        }

        /// <overloads>
        ///   <para>Emits info about the value followed by a line terminator to the
        ///    trace listeners in the <see cref='Brinetra.ThreeG.Utilities.Diagnostics.InfoTrace.Listeners'/> collection
        ///    if a condition is true.</para></overloads>
        ///
        [DebuggerStepThrough]
        public static void WriteLineIf(bool condition, object value)
        {
            // Nothing is written while the channel is off, whatever the condition.
            if (Enabled)
                BrinetraTraceInternal.WriteLineIf(condition, value, Listeners);
        }

        [DebuggerStepThrough]
        public static void WriteLineIf(bool condition, string message)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLineIf(condition, message, Listeners);
        }

        [DebuggerStepThrough]
        public static void WriteLineIf(bool condition, object value, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLineIf(condition, value, category, Listeners);
        }

        [DebuggerStepThrough]
        public static void WriteLineIf(bool condition, string message, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLineIf(condition, message, category, Listeners);
        }
    }
}
