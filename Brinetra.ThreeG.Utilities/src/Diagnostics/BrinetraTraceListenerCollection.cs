namespace Brinetra.ThreeG.Utilities.Diagnostics
{
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// The listeners of one trace channel (ApiTrace, InfoTrace or CommsTrace), with the channel's
    /// indent, which is applied to each listener as it is written to.
    /// </summary>
    public class BrinetraTraceListenerCollection : List<TraceListener>
    {
        public int IndentLevel { get; set; }

        public int IndentSize { get; set; } = 4;
    }
}
