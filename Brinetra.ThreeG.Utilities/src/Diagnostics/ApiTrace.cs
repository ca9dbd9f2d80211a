using System.Diagnostics;

namespace Brinetra.ThreeG.Utilities.Diagnostics
{
    /// <summary>
    /// Provides a set of methods and properties that help you trace the execution of your code.
    /// </summary>
    public sealed class ApiTrace
    {
        /// <summary>
        /// Gets or sets the indent level.
        /// </summary>
        /// <value>The indent level.</value>
        /// <returns>The indent level.
        /// </returns>
        public static int IndentLevel
        {
            // Indent state lives in BrinetraTraceInternal, so it is shared by all callers of
            // ApiTrace.
            get { return BrinetraTraceInternal.ApiTraceIndent; }
            set { BrinetraTraceInternal.ApiTraceIndent = value; }
        }

        /// <summary>
        /// Gets or sets the number of spaces in an indent.
        /// </summary>
        /// <value>The size of the indent.</value>
        /// <returns>The number of spaces in an indent.
        /// </returns>
        public static int IndentSize
        {
            // The indent size is also held in BrinetraTraceInternal and applies to every listener
            // it serves.
            get { return BrinetraTraceInternal.ApiTraceIndentSize; }
            set { BrinetraTraceInternal.ApiTraceIndentSize = value; }
        }

        /// <summary>
        /// Gets the collection of listeners that is monitoring the trace.
        /// </summary>
        /// <value>The listeners.</value>
        /// <returns>A <see cref="BrinetraTraceListenerCollection"/> containing the active listeners.
        /// </returns>
        public static BrinetraTraceListenerCollection Listeners
        {
            // The collection is returned directly, so adding to or removing from it changes which
            // listeners later writes reach.
            get { return BrinetraTraceInternal.ApiListeners; }
        }

        /// <summary>
        /// Gets or sets whether tracing is enabled for the app
        /// </summary>
        /// <value>The enable.</value>
        /// <returns>A value of true for the Enabled property
        ///  if the debug configuration applied is set to true for
        ///  Enabled tracing, otherwise false.</returns>
        public static bool Enabled
        {
            // This flag gates every member below that forwards output; setting it false silences
            // the listeners without removing them.
            get { return BrinetraTraceInternal.ApiTraceEnabled; }
            set { BrinetraTraceInternal.ApiTraceEnabled = value; }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ApiTrace"/> class from being created.
        /// </summary>
        private ApiTrace() { }

        /// <summary>
        /// Reserved for checking a condition; currently performs no action.
        /// </summary>
        /// <param name="condition">If set to <c>true</c> conition.</param>
        [Conditional("DEBUG")]
        public static void Assert(bool condition)
        {
            // Assert and Fail bodies are empty, so calls have no effect whether or not Enabled is
            // set.
            if (Enabled)
            {
                
            }
        }

        /// <summary>
        /// Reserved for checking a condition; currently performs no action.
        /// </summary>
        /// <param name="condition">If set to <c>true</c> conition.</param>
        /// <param name="message">The message.</param>
        [Conditional("DEBUG")]
        public static void Assert(bool condition, string message)
        {
            if (Enabled)
            {

            }
        }

        /// <summary>
        /// Reserved for checking a condition; currently performs no action.
        /// </summary>
        /// <param name="condition">If set to <c>true</c> conition.</param>
        /// <param name="message">The message.</param>
        /// <param name="detailMessage">The detail message.</param>
        [Conditional("DEBUG")]
        public static void Assert(bool condition, string message, string detailMessage)
        {
            if (Enabled)
            {

            }
        }

        /// <summary>
        /// Reserved for emitting an error message; currently performs no action.
        /// </summary>
        /// <param name="message">The message.</param>
        [Conditional("DEBUG")]
        public static void Fail(string message)
        {
            if (Enabled)
            {
            }
        }

        /// <summary>
        /// Reserved for emitting an error message and a detailed error message; currently performs no action.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="detailMessage">The detail message.</param>
        [Conditional("DEBUG")]
        public static void Fail(string message, string detailMessage)
        {
            if (Enabled)
            {
            }
        }

        /// <summary>
        /// Flushes the output buffer, and then closes the <see cref="ApiTrace.Listeners"/>.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Close()
        {
            // Close is ignored while Enabled is false, so listeners stay open if tracing was
            // switched off first.
            if (Enabled)
            {
                // Because of [Conditional("DEBUG")], calls to this and every other method here are
                // removed from callers built without DEBUG, and their arguments are not evaluated.
                BrinetraTraceInternal.Close(Listeners);
            }
        }

        /// <summary>
        /// Flushes the output buffer.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Flush()
        {
            // Like every write below, Flush does nothing while Enabled is false, so nothing
            // reaches the listeners then.
            if (Enabled)
            {
                BrinetraTraceInternal.Flush(Listeners);
            }
        }

        /// <summary>
        /// Writes the value of the object's <see cref="o:object.ToString"/> method to the trace listeners in the <see cref="ApiTrace.Listeners"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        [Conditional("DEBUG")]
        public static void Write(object value)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.Write(value, Listeners);
            }
        }

        /// <summary>
        /// Writes a message to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection.
        /// </summary>
        /// <param name="message">The message.</param>
        [Conditional("DEBUG")]
        public static void Write(string message)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.Write(message, Listeners);
            }
        }

        /// <summary>
        /// Writes the value of the object's <see cref="o:object.ToString"/> method to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="category">The category.</param>
        [Conditional("DEBUG")]
        public static void Write(object value, string category)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.Write(value, category, Listeners);
            }
        }

        /// <summary>
        /// Writes a category name and a message to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="category">The category.</param>
        [Conditional("DEBUG")]
        public static void Write(string message, string category)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.Write(message, category, Listeners);
            }
        }

        /// <summary>
        /// Writes the value of the object's <see cref="o:object.ToString"/> method to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection if a condition is true.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> condition.</param>
        /// <param name="value">The value.</param>
        [Conditional("DEBUG")]
        public static void WriteIf(bool condition, object value)
        {
            if (Enabled)
            {
                // The condition is passed on rather than tested here, so BrinetraTraceInternal
                // decides whether anything is written.
                BrinetraTraceInternal.WriteIf(condition, value, Listeners);
            }
        }

        /// <summary>
        /// Writes a message to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection if a condition is true.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> condition.</param>
        /// <param name="message">The message.</param>
        [Conditional("DEBUG")]
        public static void WriteIf(bool condition, string message)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteIf(condition, message, Listeners);
            }
        }

        /// <summary>
        /// Writes a category name and the value of the object's <see cref="o:object.ToString"/> method to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection if a condition is true.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> condition.</param>
        /// <param name="value">The value.</param>
        /// <param name="category">The category.</param>
        [Conditional("DEBUG")]
        public static void WriteIf(bool condition, object value, string category)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteIf(condition, value, category, Listeners);
            }
        }

        /// <summary>
        /// Writes a category name and a message to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection if a condition is true.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> condition.</param>
        /// <param name="message">The message.</param>
        /// <param name="category">The category.</param>
        [Conditional("DEBUG")]
        public static void WriteIf(bool condition, string message, string category)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteIf(condition, message, category, Listeners);
            }
        }

        /// <summary>
        /// Writes the value of the object's <see cref="o:object.ToString"/> method, followed by a line terminator, to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection.
        /// </summary>
        /// <param name="value">The value.</param>
        [Conditional("DEBUG")]
        public static void WriteLine(object value)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteLine(value, Listeners);
            }
        }

        /// <summary>
        /// Writes a message, followed by a line terminator, to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection.
        /// </summary>
        /// <param name="message">The message.</param>
        [Conditional("DEBUG")]
        public static void WriteLine(string message)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteLine(message, Listeners);
            }
        }

        /// <summary>
        /// Writes the value of the object's <see cref="o:object.ToString"/> method, followed by a line terminator, to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="category">The category.</param>
        [Conditional("DEBUG")]
        public static void WriteLine(object value, string category)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteLine(value, category, Listeners);
            }
        }

        /// <summary>
        /// Writes a category name and a message, followed by a line terminator, to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="category">The category.</param>
        [Conditional("DEBUG")]
        public static void WriteLine(string message, string category)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteLine(message, category, Listeners);
            }
        }

        /// <summary>
        /// Writes the value of the object's <see cref="o:object.ToString"/> method, followed by a line terminator, to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection if a condition is true.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> condition.</param>
        /// <param name="value">The value.</param>
        [Conditional("DEBUG")]
        public static void WriteLineIf(bool condition, object value)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteLineIf(condition, value, Listeners);
            }
        }

        /// <summary>
        /// Writes a message, followed by a line terminator, to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection if a condition is true.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> condition.</param>
        /// <param name="message">The message.</param>
        [Conditional("DEBUG")]
        public static void WriteLineIf(bool condition, string message)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteLineIf(condition, message, Listeners);
            }
        }

        /// <summary>
        /// Writes the value of the object's <see cref="o:object.ToString"/> method, followed by a line terminator, to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection if a condition is true.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> condition.</param>
        /// <param name="value">The value.</param>
        /// <param name="category">The category.</param>
        [Conditional("DEBUG")]
        public static void WriteLineIf(bool condition, object value, string category)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteLineIf(condition, value, category, Listeners);
            }
        }

        /// <summary>
        /// Writes a category name and a message, followed by a line terminator, to the trace listeners in the <see cref="ApiTrace.Listeners"/> collection if a condition is true.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> condition.</param>
        /// <param name="message">The message.</param>
        /// <param name="category">The category.</param>
        [Conditional("DEBUG")]
        public static void WriteLineIf(bool condition, string message, string category)
        {
            if (Enabled)
            {
                BrinetraTraceInternal.WriteLineIf(condition, message, category, Listeners);
            }
        }
    }
}
