using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    /// <summary>
    /// Interface for the GuidedRoutine Menu object
    /// </summary>
    public interface IGuidedRoutineMenu
    {
        /// <summary>
        /// Displays the Current Menu
        /// </summary>
        void DisplayMenu(List<GuidedRoutineDataItem> grList);

        /// <summary>
        /// Event to invoke the Display of the selected Guided Routine
        /// </summary>
        event EventHandler DisplayGuidedRoutine;

        /// <summary>
        /// Gets or sets the Guided Routine File Name 
        /// </summary>
        string RoutineFileName { get; set; }
        /// <summary>
        /// Read-only, so the menu owns the control it hands routines to.
        /// </summary>
        IGuidedRoutineControl GuidedRoutineControl { get;}
    }
}
