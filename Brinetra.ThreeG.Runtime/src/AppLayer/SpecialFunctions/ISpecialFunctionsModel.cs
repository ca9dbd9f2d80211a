using System;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework;

namespace Brinetra.ThreeG.Runtime.AppLayer.SpecialFunctions
{
    /// <summary>
    /// Special functions menu model; it hands routines to the guided routine controller and can
    /// redirect to EOBD functions.
    /// </summary>
    public interface ISpecialFunctionsModel : IAppLayerModelBase, IDisposable
    {
        /// <summary>
        /// Can the user navigate back through the menus.
        /// </summary>
        /// <value><c>true</c> if this instance [can navigate back]; otherwise, <c>false</c>.</value>
        bool CanNavigateBack { get; }

        /// <summary>
        /// Can start a session (set to false while busy).
        /// </summary>
        /// <value><c>true</c> if this instance [can start]; otherwise, <c>false</c>.</value>
        bool CanStart { get; }
        
        /// <summary>
        /// Render the Specific Function
        /// </summary>
        /// <param name="menuItem"></param>
        void SpecialFunctionsMenuItemSelected(MenuItem3G menuItem);
                
        /// <summary>
        /// Gets the current menu.
        /// </summary>
        /// <value>The current menu.</value>
        string CurrentMenu { get; }

        /// <summary>
        /// Gets a reference to the <see cref="IGuidedRoutineController"/>.
        /// </summary>
        /// <value>The guided routine controller.</value>
        IGuidedRoutineController GuidedRoutineController { get;  }

        /// <summary>
        /// Jumps to the main menu.
        /// </summary>
        void ReturnToMainMenu();
        
        /// <summary>
        /// Event notification that the database returned a list of special functions.
        /// </summary>
        event EventHandler<ListReceivedEventArgs> ShowMainMenu;

        /// <summary>
        /// Event sent to invoke the EOBD Functions.
        /// </summary>
        event EventHandler<EventArgs> ShowEOBDFunctions;
    }
}
