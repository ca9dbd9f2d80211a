using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.Actuator;
using Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    /// <summary>
    /// Defines the force output model.
    /// </summary>
    public interface IForceOutputModel : IAppLayerModelBase, IDisposable, IActuatorModel
    {
        /// <summary>
        /// Indicates if force data is running.
        /// </summary>
        /// <value><c>true</c> if [force running]; otherwise, <c>false</c>.</value>
        bool ForceRunning { get; set; }

        /// <summary>
        /// Occurs when force data is received.
        /// </summary>
        event NewForceDataListEventHandler _newForceDataEvent;

        /// <summary>
        /// Occurs when a update value is received
        /// </summary>
        event NewForceDataListEventHandler DataUpdated;

        /// <summary>
        /// Occurs when a the main menu will be displayed.
        /// </summary>
        event EventHandler<ListReceivedEventArgs> ShowMainMenu;

        /// <summary>
        /// Gets the current force output mode.
        /// </summary>
        ForceOutputMode CurrentForceOutputMode { get; }

        /// <summary>
        /// Gets a value indicating whether force output can be started.
        /// </summary>
        bool CanStartForceOutput { get; }

        /// <summary>
        /// Gets a value indicating whether the user can navigate back.
        /// </summary>
        bool ForceOutputCanNavigateBack { get; }

        /// <summary>
        /// Gets the current menu.
        /// </summary>
        string CurrentMenu { get; }

        /// <summary>
        /// Jumps to the main menu.
        /// </summary>
        void ReturnToMainMenu();

        /// <summary>
        /// Pauses the force data session.
        /// </summary>
        Error PauseForceDataSession();

        /// <summary>
        /// Restarts the live data session.
        /// </summary>
        Error RestartLiveDataSession();

        /// <summary>
        /// Resumes the force data session.
        /// </summary>
        Error ResumeForceDataSession();

        /// <summary>
        /// Returns the force data items of the ECU.
        /// </summary>
        List<ForceDataItem> ReturnListofECUForceData();

        /// <summary>
        /// Starts the force data session.
        /// </summary>
        /// <param name="dataItems">The force data items.</param>
        /// <param name="updateValues">The values to send, keyed on item.</param>
        Error StartForceDataSession(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues);

        /// <summary>
        /// Stops the force data session.
        /// </summary>
        Error StopForceDataSession();

        /// <summary>
        /// Updates the force output values.
        /// </summary>
        /// <param name="dataItems">The force data items.</param>
        /// <param name="updateValues">The values to send, keyed on item.</param>
        Error UpdateForceOutputValues(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues);
    }

    /// <summary>
    /// Delegate NewForceDataListEventHandler
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="e">The <see cref="ForceDataEventArgs"/> instance containing the event data.</param>
    public delegate void NewForceDataListEventHandler(object obj, ForceDataEventArgs e);

    /// <summary>
    /// Delegate ForceUpdateEventHandler
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="e">The <see cref="ForceUpdateEventArgs"/> instance containing the event data.</param>
    public delegate void ForceUpdateEventHandler(object obj,ForceUpdateEventArgs e);
}
