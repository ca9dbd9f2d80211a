namespace Brinetra.ThreeG.Runtime.AppLayer.Actuator
{
    using System;
    using DataTypes.Actuators;
    using DataTypes.Feedback;

    /// <summary>
    /// Common Logic between Tabs.
    /// </summary>
    public interface IActuatorModel : IAppLayerModelBase
    {
        /// <summary>
        /// Occurs when New actuator list event.
        /// </summary>
        event EventHandler _newActuatorListEvent;

        /// <summary>
        /// Occurs when update UI state
        /// </summary>
        event EventHandler _updateUIState;

        /// <summary>
        /// Occurs when Actuator state change.
        /// </summary>
        event EventHandler<ActuatorFeedbackEventArgs> _actuatorStateChange;

        /// <summary>
        /// Gets or sets Model State.
        /// </summary>
        ActuatorModelStateType ModelState { get; set; }

        /// <summary>
        /// Determines whether this instance [can start actuators].
        /// </summary>
        /// <returns>Whether this instance [can start actuators]</returns>
        bool CanStartActuators { get; }

        /// <summary>
        /// Returns to main menu.
        /// </summary>
        void ReturnToMainMenu();
    }

    /// <summary>
    /// All of the key states the actuator model can be in
    /// </summary>
    public enum ActuatorModelStateType
    {
        /// <summary>
        /// Model not currently doing anything
        /// </summary>
        Idle,

        /// <summary>
        /// Interface is selected
        /// </summary>
        ActIdle,

        /// <summary>
        /// Actuators are about to start
        /// </summary>
        ActPending,

        /// <summary>
        /// Actuators are running
        /// </summary>
        ActRunning,

        /// <summary>
        /// Waiting for actuators to confirm stop
        /// </summary>
        ActStopping,

        /// <summary>
        /// Waiting for actuators to confirm stop
        /// </summary>
        ActStopped,

        /// <summary>
        /// Ready to run last actuator
        /// </summary>
        ReplayIdle,

        /// <summary>
        /// Running last actuator
        /// </summary>
        ReplayRunning,

        /// <summary>
        /// Paused running last actuator
        /// </summary>
        ReplayPaused,

        /// <summary>
        /// Stopping last actuator
        /// </summary>
        ReplayStopping,

        /// <summary>
        /// An error occured while Sending an actuator command to the device
        /// </summary>
        InError
    }
}
