using System;

using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.DataTypes.Feedback;

namespace Brinetra.ThreeG.Runtime.CommsFramework
{
    /// <summary>
    /// One session with an engine control unit; its errors come back as returned Error values, with
    /// communication errors also raised as events.
    /// </summary>
    public interface IEcuSystem
    {
        /// <summary>
        /// Stop a communications request from processing and close down the current device being used to comms.
        /// </summary>
        Error Close();

        /// <summary>
        /// Stop a communications request from processing and close down the current device being used to comms.
        /// </summary>
        /// <param name="sendStopComms">Instructs flow control to run stop communication scripts, if one exist.</param>
        Error Close(bool sendStopComms);

        /// <summary>
        /// Occurs when a communications error occurs.
        /// </summary>
        event EventHandler<ErrorEventArgs> CommsErrorEvent;

        /// <summary>
        /// Provides access to the configurations.
        /// </summary>
        Configuration Config { get; }

        /// <summary>
        /// Dispose the current EcuSystem object.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Provides access to the downloader class.
        /// </summary>
        DownloaderContainer Downloader { get; }

        /// <summary>
        /// Occurs if an IEcuSystem message ('feedback') needs to get back to the testing environment.
        /// </summary>
        event EventHandler<FeedbackEventArgs> EcuSystemFeedbackEvent;

        /// <summary>
        /// Communication is currently being processed and the application should not send more commands until the event has completed as they will be missed or processed out of order.
        /// </summary>
        bool IsCommsRunning { get; }

        /// <summary>
        /// Start communication session.
        /// </summary>
        /// <returns>Communication result details</returns>
        Error Open(bool startComms);

        /// <summary>
        /// Resets the ECU to the start of the programming loop to enable the ECU to be powered off without issue.
        /// </summary>
        /// <returns>Communication result details</returns>
        Error Reset();

        /// <summary>
        /// Provides access to the services.
        /// </summary>
        Service Services { get; }
    }
}
