namespace Brinetra.ThreeG.Runtime.AppLayer
{
    using System;
    using System.Collections.Generic;
    using DataTypes;
    using DataTypes.Errors;
    using DataTypes.Feedback;

    /// <summary>
    /// The app layer modes base interface.
    /// </summary>
    public interface IAppLayerModelBase : IDisposable
    {
        /// <summary>
        /// Occurs when App layer feedback event.
        /// </summary>
        event EventHandler<FeedbackEventArgs> AppLayerFeedbackEvent;

        /// <summary>
        /// Occurs when App layer cancel feedback event.
        /// </summary>
        event EventHandler<EventArgs> AppLayerCancelFeedbackEvent;

        /// <summary>
        /// Occurs when a GUI element should be disabled
        /// </summary>
        event EventHandler<EventArgs> DisableAttachedTab;

        /// <summary>
        /// Occurs when a GUI element should be re enabled
        /// </summary>
        event EventHandler<EventArgs> EnableAttachedTab;

        /// <summary>
        /// Occurs when model state changed.
        /// </summary>
        event EventHandler<EventArgs> ModelStateChanged;

        /// <summary>
        /// Occurs when model reset event.
        /// </summary>
        event EventHandler<EventArgs> ModelReset;

        /// <summary>
        /// Occurs when model error event.
        /// </summary>
        event EventHandler<ErrorEventArgs> ErrorEvent;

        /// <summary>
        /// Event raised when List data if available 
        /// </summary>
        event EventHandler<AppLayerBase.ListReceivedEventArgs> ListReceived;

        /// <summary>
        /// Occurs when [application screen mode changed].
        /// </summary>
        event EventHandler<AppLayerBase.AppScreenModeEventArgs> AppScreenModeChanged;

        /// <summary>
        /// Resets VCI.
        /// </summary>
        /// <returns>Error object</returns>
        Error ResetVCI();

        /// <summary>
        /// Stops VCI.
        /// </summary>
        /// <returns>Error object</returns>
        Error StopVCI();

        /// <summary>
        /// Systems shutdown.
        /// </summary>
        /// <param name="confirmationRequired">if set to <c>true</c> [confirmation required].</param>
        /// <returns>Error object</returns>
        Error SystemShutdown(bool confirmationRequired);

        /// <summary>
        /// Tab deselected.
        /// </summary>
        /// <returns>Error object</returns>
        Error TabDeselected();

        /// <summary>
        /// Tab selected.
        /// </summary>
        /// <returns>Error object</returns>
        Error TabSelected();

        /// <summary>
        /// Gets the model in use.
        /// </summary>
        /// <value>The model being used</value>
        CurrentModelType ModelInUse { get; }

        /// <summary>
        /// The menu up.
        /// </summary>
        /// <returns>Error object</returns>
        Error MenuUpSelected();

        /// <summary>
        /// Tells the App Model a menu list item was selected.
        /// </summary>
        /// <param name="menuOption">The menu Option.</param>
        /// <returns>
        /// Error object
        /// </returns>
        Error ListItemSelected(MenuItem3G menuOption);

        /// <summary>
        /// Responses the selected.
        /// </summary>
        /// <param name="feedbackIdentifier">The feedbackIdentifier requested by the Model.</param>
        /// <param name="response">The response.</param>
        /// <returns>Error object</returns>
        Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response);

        /// <summary>
        /// Responses the selected.
        /// </summary>
        /// <param name="feedbackIdentifier">The feedbackIdentifier associated with the Model.</param>
        /// <param name="response">The <see cref="FeedbackEventResponse"/> indicating if 'ok', 'cancel', yes' or 'no' was pressed.</param>
        /// <param name="responseData">The response data.</param>
        /// <returns>Error object</returns>
        Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response, List<byte> responseData);
    }

    /// <summary>
    /// The Currently selected Model Type for Tab level
    /// </summary>
    public enum CurrentModelType
    {
        /// <summary>
        /// No model in use.
        /// </summary>
        Null,

        /// <summary>
        /// ThreeG model.
        /// </summary>
        ThreeG,

        /// <summary>
        /// ThreeG Actuator model.
        /// </summary>
        ThreeGActuator,

        /// <summary>
        /// H8 model.
        /// </summary>
        H8
    }

    /// <summary>
    /// The VCI Status
    /// </summary>
    public enum VCIStatus
    {
        /// <summary>
        /// VCI Stopped
        /// </summary>
        Stopped,

        /// <summary>
        /// Pending shutdown
        /// </summary>
        Pending,

        /// <summary>
        /// VCI is Running
        /// </summary>
        Running
    }

    /// <summary>
    /// The application screen mode.
    /// </summary>
    public enum ApplicationScreenMode
    {
        /// <summary>
        /// 3G screen mode
        /// </summary>
        ThreeGMode,

        /// <summary>
        /// H8 data source screen mode
        /// </summary>
        H8DataSourceMode,

        /// <summary>
        /// H8 4x20 screen mode
        /// </summary>
        H84x20Mode
    }
}
