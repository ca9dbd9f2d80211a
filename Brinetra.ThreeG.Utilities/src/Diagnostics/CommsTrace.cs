namespace Brinetra.ThreeG.Utilities.Diagnostics
{
    using System.Diagnostics;

    /// <summary>
    /// <para>Provides a set of methods and properties that help you trace the execution of your code.
    ///    This class cannot be inherited.</para>
    /// </summary>
    /// <remarks>
    ///    <para><see cref='Brinetra.ThreeG.Utilities.Diagnostics.CommsTrace'/> sends communications trace output to the
    ///       <see cref="Brinetra.ThreeG.Utilities.Diagnostics.CommsTrace.Listeners"/> collection while
    ///       <see cref="Brinetra.ThreeG.Utilities.Diagnostics.CommsTrace.Enabled"/> is true.</para>
    /// </remarks>
    public sealed class CommsTrace
    {

        /// <summary>
        /// The private constructor stops instances from being created, so every member is static
        /// and all state lives in BrinetraTraceInternal.
        /// </summary>
        private CommsTrace()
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
                // The indent level belongs to the communications channel only; changing it here
                // does not move the information trace indent.
                return BrinetraTraceInternal.CommsTraceIndent;
            }
            set
            {
                BrinetraTraceInternal.CommsTraceIndent = value;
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
                // The indent size is held apart from the information trace setting, so the two
                // channels can indent by different widths.
                return BrinetraTraceInternal.CommsTraceIndentSize;
            }
            set
            {
                BrinetraTraceInternal.CommsTraceIndentSize = value;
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
                // This returns the shared communications collection, so listeners added or removed
                // through it affect every caller of CommsTrace.
                return BrinetraTraceInternal.CommsListeners;
            }
        }

        /// <summary>
        ///    <para>Gets and sets whether Communications Trace is enabled.</para>
        /// </summary>
        /// <value>
        /// <para>True if Comms Trace is enabled; otherwise false.</para>
        /// </value>
        public static bool Enabled
        {
            get
            {
                // Every output method reads this switch on each call, so turning it off takes
                // effect on the next message.
                return BrinetraTraceInternal.CommsTraceEnabled;
            }
            set
            {
                // While this is false, Close and Flush also return without doing anything.
                BrinetraTraceInternal.CommsTraceEnabled = value;
            }
        }

        /// <summary>
        ///    <para>Reserved for assertions; produces no output.</para>
        /// </summary>
        public static void Assert(bool condition)
        {
            // The switch is read but the result is discarded, and the condition is never tested,
            // so a false condition passes silently.
            bool enabled = Enabled;
        }

        /// <summary>
        ///    <para>Reserved for assertions; produces no output.</para>
        /// </summary>
        public static void Assert(bool condition, string message)
        {
            bool enabled = Enabled;
        }

        /// <summary>
        ///    <para>Reserved for assertions; produces no output.</para>
        /// </summary>
        public static void Assert(bool condition, string message, string detailMessage)
        {
            bool enabled = Enabled;
        }

        /// <summary>
        ///    <para>Reserved for failure messages; produces no output.</para>
        /// </summary>
        public static void Fail(string message)
        {
            // As with Assert, the message is never written to any listener, whatever the state of
            // the switch.
            bool enabled = Enabled;
        }

        /// <summary>
        ///    <para>Reserved for failure messages; produces no output.</para>
        /// </summary>
        public static void Fail(string message, string detailMessage)
        {
            bool enabled = Enabled;
        }

        /// <summary>
        ///    <para> Flushes the output buffer, and causes the buffered data
        ///       to be written to the underlying device.</para>
        /// </summary>
        public static void Close()
        {
            // Close goes to the listeners only while the switch is on; if it is off, nothing is
            // closed and buffered output stays unwritten.
            if (Enabled)
                BrinetraTraceInternal.Close(Listeners);
        }

        /// <summary>
        ///    <para> Flushes the output buffer, and causes buffered data
        ///       to be written to the underlying device.</para>
        /// </summary>
        public static void Flush()
        {
            // Nothing is flushed while the switch is off, so anything buffered before it was
            // turned off stays buffered until a later Flush or Close with the switch on.
            if (Enabled)
                BrinetraTraceInternal.Flush(Listeners);
        }

        /// <overloads>
        /// <para>Sends
        /// a value to the trace listeners in the <see cref='Brinetra.ThreeG.Utilities.Diagnostics.CommsTrace.Listeners'/> collection. </para></overloads>
        public static void Write(object value)
        {
            // The value is only handed to the listeners once the switch check passes, so a
            // disabled channel costs just one property read.
            if (Enabled)
                BrinetraTraceInternal.Write(value, Listeners);
        }

        /// <summary>
        /// The string overload is kept apart from the object overload, so a string argument binds
        /// here instead of being boxed as an object.
        /// </summary>
        public static void Write(string message)
        {
            if (Enabled)
                BrinetraTraceInternal.Write(message, Listeners);
        }

        /// <summary>
        /// The category is passed through unchanged for the shared trace logic to pair with the
        /// value.
        /// </summary>
        public static void Write(object value, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.Write(value, category, Listeners);
        }

        public static void Write(string message, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.Write(message, category, Listeners);
        }

        /// <overloads>
        /// <para>Writes
        /// info about the value to the trace listeners in the <see cref='Brinetra.ThreeG.Utilities.Diagnostics.CommsTrace.Listeners'/> collection
        /// if a condition is true. </para></overloads>
        public static void WriteIf(bool condition, object value)
        {
            // Two checks must both pass: the channel switch here and the condition inside the
            // shared logic, so a true condition writes nothing while the channel is off.
            if (Enabled)
                BrinetraTraceInternal.WriteIf(condition, value, Listeners);
        }

        public static void WriteIf(bool condition, string message)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteIf(condition, message, Listeners);
        }

        public static void WriteIf(bool condition, object value, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteIf(condition, value, category, Listeners);
        }

        public static void WriteIf(bool condition, string message, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteIf(condition, message, category, Listeners);
        }

        /// <overloads>
        ///    <para>Emits info about the value followed by a line terminator to the
        /// trace listeners
        /// in the <see cref='Brinetra.ThreeG.Utilities.Diagnostics.CommsTrace.Listeners'/> collection.</para></overloads>
        public static void WriteLine(object value)
        {
            // WriteLine follows the same switch rule as Write; only the line terminator differs.
            if (Enabled)
                BrinetraTraceInternal.WriteLine(value, Listeners);
        }

        public static void WriteLine(string message)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLine(message, Listeners);
        }

        public static void WriteLine(object value, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLine(value, category, Listeners);
        }

        public static void WriteLine(string message, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLine(message, category, Listeners);
        }

        /// <overloads>
        /// <para>Emits info about the value followed by a line terminator to the
        ///    trace listeners in the <see cref='Brinetra.ThreeG.Utilities.Diagnostics.CommsTrace.Listeners'/> collection
        ///    if a condition is true.</para></overloads>
        public static void WriteLineIf(bool condition, object value)
        {
            // The switch is checked before the condition, so the condition is passed on only when
            // the channel is on.
            if (Enabled)
                BrinetraTraceInternal.WriteLineIf(condition, value, Listeners);
        }

        public static void WriteLineIf(bool condition, string message)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLineIf(condition, message, Listeners);
        }

        public static void WriteLineIf(bool condition, object value, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLineIf(condition, value, category, Listeners);
        }

        public static void WriteLineIf(bool condition, string message, string category)
        {
            if (Enabled)
                BrinetraTraceInternal.WriteLineIf(condition, message, category, Listeners);
        }
    }
}
