using System;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// Definition of a base control wizard form
    /// </summary>
    /// <remarks>
    /// The Form that implements <see cref="IFormControl"/> must have only one constructor</remarks>
    public interface IFormControl
    {
        /// <summary>
        /// Invokes the setting of the specified Data Node associated to the control
        /// </summary>
        /// <param name="node">The FormNode Node providing an instance of the applicable display control</param>
        /// <param name="title">Parent form title.</param>
        void InitialiseControl(FormNode node, string title);

        /// <summary>
        /// Refreshes the Control
        /// </summary>
        void Refresh();

        /// <summary>
        /// Close event for terminating control processes.
        /// </summary>
        event EventHandler Close;
    }
}
