using System;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.CommsFramework
{
    /// <summary>
    /// One ECU: its configuration, its services on their channel, and its downloader.
    /// Open opens the channel and, when asked, starts communication; Close stops and closes.
    /// </summary>
    public class EcuSystem : IEcuSystem, IDisposable
    {
        private readonly Configuration _config;
        private readonly Service _services;
        private readonly DownloaderContainer _downloader;

        public EcuSystem(Configuration config, Service services, DownloaderContainer downloader)
        {
            _config = config;
            _services = services;
            _downloader = downloader;
        }

        public event EventHandler<ErrorEventArgs> CommsErrorEvent;

        public event EventHandler<FeedbackEventArgs> EcuSystemFeedbackEvent;

        public Configuration Config
        {
            get { return _config; }
        }

        public Service Services
        {
            get { return _services; }
        }

        public DownloaderContainer Downloader
        {
            get { return _downloader; }
        }

        public bool IsCommsRunning
        {
            get { return _services != null && _services.IsCommsRunning; }
        }

        /// <summary>
        /// Opens the channel unless it is open, then starts communication when asked to.
        /// </summary>
        public Error Open(bool startComms)
        {
            Error error = null;
            if (!_services.CheckChannelExists())
            {
                error = _services.Channel.Open();
            }

            if (error == null && startComms)
            {
                byte[][] keyBytes;
                error = _services.StartComms(out keyBytes);
            }

            return Report(error);
        }

        public Error Close()
        {
            return Close(true);
        }

        /// <summary>
        /// Stops communication (when it runs and is asked to) and closes the channel.
        /// </summary>
        public Error Close(bool sendStopComms)
        {
            Error error = null;
            if (sendStopComms && _services.IsCommsRunning)
            {
                byte[] response;
                error = _services.StopComms(out response);
            }

            Error closeError = _services.Close();
            return Report(error ?? closeError);
        }

        public Error Reset()
        {
            return Report(_services.ResetEcu());
        }

        public void Dispose()
        {
            _services.Close();
        }

        /// <summary>
        /// Passes a feedback message to the testing environment.
        /// </summary>
        protected void OnFeedback(FeedbackEventArgs e)
        {
            EventHandler<FeedbackEventArgs> handler = EcuSystemFeedbackEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private Error Report(Error error)
        {
            EventHandler<ErrorEventArgs> handler = CommsErrorEvent;
            if (error != null && handler != null)
            {
                handler(this, new ErrorEventArgs(new ErrorEventData(error)));
            }

            return error;
        }
    }
}
