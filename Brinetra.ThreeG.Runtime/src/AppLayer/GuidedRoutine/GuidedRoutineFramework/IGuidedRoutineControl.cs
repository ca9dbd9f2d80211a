using System;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    /// <summary>
    /// Control which indicates where to navigate to going forward or back.
    /// </summary>
    public interface IGuidedRoutineControl
    {
        /// <summary>
        /// Launch a wizard
        /// </summary>
        /// <param name="guidedRoutine">The Guided Routine to show.</param>        
        void LaunchWizard(GuidedRoutine guidedRoutine);

        /// <summary>
        /// Occurs when the control closes.
        /// </summary>
        event EventHandler Close;

        /// <summary>
        /// Sets the EcuID for the control to the specified GUID
        /// </summary>
        Guid EcuId { get; set; }
    }
}
