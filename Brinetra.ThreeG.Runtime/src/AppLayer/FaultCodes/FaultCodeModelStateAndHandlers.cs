using System;

namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    /// <summary>
    /// Delegate FaultCodeClearEventHandler
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="e">The <see cref="FaultCodeClearEventArgs"/> instance containing the event data.</param>
    public delegate void FaultCodeClearEventHandler(object obj, FaultCodeClearEventArgs e);

    /// <summary>
    /// Delegate FaultCodeReadEventHandler
    /// </summary>
    public delegate void FaultCodeReadEventHandler();

    /// <summary>
    /// Delegate FaultCodesAllEventHandler
    /// </summary>
    public delegate void FaultCodesAllEventHandler(object obj, FaultCodesAllEventArgs e);

    /// <summary>
    /// Enumeration FaultCodeModelState
    /// </summary>
    public enum FaultCodeModelState
    {
        /// <summary>
        /// The idle
        /// </summary>
        Idle,
        /// <summary>
        /// The reading faults
        /// </summary>
        ReadingFaults,
        /// <summary>
        /// The clearing faults
        /// </summary>
        ClearingFaults
    }
}
