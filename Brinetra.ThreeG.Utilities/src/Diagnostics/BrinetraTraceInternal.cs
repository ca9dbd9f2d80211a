/*
 * Holds three independent trace channels and the locked write routines they share. Each channel is
 * a listener collection that carries its own indent level and size. Every Write and WriteLine
 * takes the collection to write to and locks it. It then copies the collection's indent onto each
 * listener through Indented, writes with or without a category, and flushes each listener when
 * Trace.AutoFlush is set. The If variants only forward when their condition is true. The enabled
 * flags are plain fields that none of the write methods here consult, so a write goes out whenever
 * it is called.
 */
namespace Brinetra.ThreeG.Utilities.Diagnostics
{
    using System.Diagnostics;

    /// <summary>
    /// The state of the three trace channels and the writing they share. Each channel has its own
    /// listeners, indent and switch; every channel starts switched off.
    /// </summary>
    internal static class BrinetraTraceInternal
    {
        /// <summary>
        /// The collections are readonly and double as lock objects: Write, Flush and Close lock the
        /// one they are given. Writes to the same channel therefore run one at a time, while
        /// different channels never wait on each other.
        /// </summary>
        internal static readonly BrinetraTraceListenerCollection ApiListeners = new BrinetraTraceListenerCollection();
        internal static readonly BrinetraTraceListenerCollection InfoListeners = new BrinetraTraceListenerCollection();
        internal static readonly BrinetraTraceListenerCollection CommsListeners = new BrinetraTraceListenerCollection();

        /// <summary>
        /// These switches default to false. Nothing in this class reads them.
        /// </summary>
        internal static bool ApiTraceEnabled;
        internal static bool InfoTraceEnabled;
        internal static bool CommsTraceEnabled;

        /// <summary>
        /// A negative indent is clamped to zero, so ApiTraceIndent = -1 stores 0. The value lives
        /// on the collection and reaches the listeners only at the channel's next write.
        /// </summary>
        internal static int ApiTraceIndent { get { return ApiListeners.IndentLevel; } set { ApiListeners.IndentLevel = value < 0 ? 0 : value; } }
        internal static int InfoTraceIndent { get { return InfoListeners.IndentLevel; } set { InfoListeners.IndentLevel = value < 0 ? 0 : value; } }
        internal static int CommsTraceIndent { get { return CommsListeners.IndentLevel; } set { CommsListeners.IndentLevel = value < 0 ? 0 : value; } }

        /// <summary>
        /// Indent size is clamped the same way. It starts at 4, the collection's default.
        /// </summary>
        internal static int ApiTraceIndentSize { get { return ApiListeners.IndentSize; } set { ApiListeners.IndentSize = value < 0 ? 0 : value; } }
        internal static int InfoTraceIndentSize { get { return InfoListeners.IndentSize; } set { InfoListeners.IndentSize = value < 0 ? 0 : value; } }
        internal static int CommsTraceIndentSize { get { return CommsListeners.IndentSize; } set { CommsListeners.IndentSize = value < 0 ? 0 : value; } }

        /// <summary>
        /// Each listener is flushed before it is closed, so buffered text is written out. Closed
        /// listeners stay in the collection.
        /// </summary>
        internal static void Close(BrinetraTraceListenerCollection listeners)
        {
            lock (listeners)
                foreach (TraceListener listener in listeners)
                {
                    listener.Flush();
                    listener.Close();
                }
        }

        internal static void Flush(BrinetraTraceListenerCollection listeners)
        {
            lock (listeners)
                foreach (TraceListener listener in listeners)
                    listener.Flush();
        }

        /// <summary>
        /// Overloads without a category pass null, which selects the single-argument listener call
        /// in the full overload.
        /// </summary>
        internal static void Write(object value, BrinetraTraceListenerCollection listeners) { Write(value, null, listeners); }

        internal static void Write(string message, BrinetraTraceListenerCollection listeners) { Write(message, null, listeners); }

        internal static void Write(object value, string category, BrinetraTraceListenerCollection listeners)
        {
            // The lock covers both Indented and the writes. Two threads writing to one channel
            // therefore cannot interleave their text on its listeners or swap indents between
            // setting and writing.
            lock (listeners)
                foreach (TraceListener listener in Indented(listeners))
                {
                    if (category == null) listener.Write(value); else listener.Write(value, category);
                    // Flushing follows the global System.Diagnostics.Trace.AutoFlush flag, not any
                    // per-channel setting, and happens after each listener's write.
                    if (Trace.AutoFlush) listener.Flush();
                }
        }

        internal static void Write(string message, string category, BrinetraTraceListenerCollection listeners)
        {
            lock (listeners)
                foreach (TraceListener listener in Indented(listeners))
                {
                    if (category == null) listener.Write(message); else listener.Write(message, category);
                    if (Trace.AutoFlush) listener.Flush();
                }
        }

        /// <summary>
        /// The caller evaluates the condition and builds the value before the call, so that work is
        /// done even when nothing is written.
        /// </summary>
        internal static void WriteIf(bool condition, object value, BrinetraTraceListenerCollection listeners) { if (condition) Write(value, listeners); }

        internal static void WriteIf(bool condition, string message, BrinetraTraceListenerCollection listeners) { if (condition) Write(message, listeners); }

        internal static void WriteIf(bool condition, object value, string category, BrinetraTraceListenerCollection listeners) { if (condition) Write(value, category, listeners); }

        internal static void WriteIf(bool condition, string message, string category, BrinetraTraceListenerCollection listeners) { if (condition) Write(message, category, listeners); }

        internal static void WriteLine(object value, BrinetraTraceListenerCollection listeners) { WriteLine(value, null, listeners); }

        internal static void WriteLine(string message, BrinetraTraceListenerCollection listeners) { WriteLine(message, null, listeners); }

        internal static void WriteLine(object value, string category, BrinetraTraceListenerCollection listeners)
        {
            lock (listeners)
                foreach (TraceListener listener in Indented(listeners))
                {
                    if (category == null) listener.WriteLine(value); else listener.WriteLine(value, category);
                    if (Trace.AutoFlush) listener.Flush();
                }
        }

        internal static void WriteLine(string message, string category, BrinetraTraceListenerCollection listeners)
        {
            lock (listeners)
                foreach (TraceListener listener in Indented(listeners))
                {
                    if (category == null) listener.WriteLine(message); else listener.WriteLine(message, category);
                    if (Trace.AutoFlush) listener.Flush();
                }
        }

        internal static void WriteLineIf(bool condition, object value, BrinetraTraceListenerCollection listeners) { if (condition) WriteLine(value, listeners); }

        internal static void WriteLineIf(bool condition, string message, BrinetraTraceListenerCollection listeners) { if (condition) WriteLine(message, listeners); }

        internal static void WriteLineIf(bool condition, object value, string category, BrinetraTraceListenerCollection listeners) { if (condition) WriteLine(value, category, listeners); }

        internal static void WriteLineIf(bool condition, string message, string category, BrinetraTraceListenerCollection listeners) { if (condition) WriteLine(message, category, listeners); }

        /// <summary>
        /// Gives each listener the channel's indent before it is written to.
        /// </summary>
        static BrinetraTraceListenerCollection Indented(BrinetraTraceListenerCollection listeners)
        {
            // The channel's indent is pushed onto its listeners at every write, so an indent
            // change shows on the next line written. A listener held by two channels takes the
            // indent of whichever channel wrote last.
            foreach (TraceListener listener in listeners)
            {
                listener.IndentSize = listeners.IndentSize;
                listener.IndentLevel = listeners.IndentLevel;
            }
            return listeners;
        }
    }
}
