using System;
using System.Collections.Generic;
using System.Reflection;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    /// <summary>
    /// The GuidedRoutineController control, provides a framework for wizards based upon content xml.
    /// </summary>
    public interface IGuidedRoutineController
    {
        /// <summary>
        /// Gets the Assembly where the encrypted routine files are located 
        /// </summary>
        Assembly ContentAssembly { get; set; }

        /// <summary>
        /// Gets the Namespace where the encrypted routine files are located in the specified Content Assembly
        /// </summary>
        /// <remarks>
        /// For Example: the Path to the assembly "Brinetra.ThreeG.Runtime/Modules/Autodata" where routines and image files are located is "Modules.Autodata" as per the assembly path.
        /// </remarks>
        string ContentEmbeddedPath { get; set; }

        /// <summary>
        /// Sets the EcuID for the control to the specified GUID
        /// </summary>
        Guid EcuId { get; set; }

        /// <summary>
        /// Loads a GUI file (xml) from the local resource directory
        /// </summary>
        /// <param name="filename">File that contains the GUI definition</param>
        string GetResourceTextFile(string filename);

        /// <summary>
        /// Gets the Wizard menu items
        /// </summary>
        List<GuidedRoutineDataItem> GuidedRoutineList { get;set;}

        /// <summary>
        /// Gets the Guided Routine Menu
        /// </summary>
        /// <remarks> The Routine Menu displays the list of Routines for the user to select from</remarks>
        IGuidedRoutineMenu GuidedRoutineMenu { get; set; }

        /// <summary>
        /// Resets the wizard back to its default state
        /// </summary>
        void Reset();

        /// <summary>
        /// Gets an indication of whether the routines are encrypted
        /// </summary>
        bool RoutinesEncrypted { get;set; }

        /// <summary>
        /// Raised when a guided routine starts; there is no documented argument payload.
        /// </summary>
        event EventHandler StartGuidedRoutine;
        /// <summary>
        /// Counterpart of StartGuidedRoutine.
        /// </summary>
        event EventHandler StopGuidedRoutine;

        /// <summary>
        /// Gets an indication of whether the routines are embedded in the executable
        /// </summary>
        bool UseEmbeddedRoutines { get; set; }
    }
}
