/*
 * Starts a data server. It initialises the comms gateway, loads the configuration, creates the
 * connection manager on the configured TCP port, turns on logging when configured, moves the
 * working directory to the executable's folder, and then accepts connections. Shutdown requests
 * from the connection manager are honoured only when auto shutdown was chosen or the request is
 * mandatory. In that case the server stops listening and raises RequestShutdown.
 */
using System;
using System.IO;
using System.Reflection;

using Elbenor.Dataservers.DataserverFramework.Configuration;
using Elbenor.Dataservers.DataserverFramework.EventArguments;

namespace Elbenor.Dataservers.DataserverFramework
{
    public class Dataserver
    {
        public event EventHandler<EventArgs> RequestShutdown;

        private ConnectionManager _connectionManager;
        private bool _autoShutdown;

        public Dataserver()
        {
        }

        private string GetWorkingDirectory()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        public virtual void Start(bool autoShutdown)
        {
            _autoShutdown = autoShutdown;
            InitialiseCommsGateway();
            DataserverConfiguration config = new DataserverConfiguration();
            _connectionManager = new ConnectionManager(config.TcpIpPort);
            _connectionManager.RequestShutdown += _connectionManager_RequestShutdown;
            if (config.LogEnable)
            {
                DataLogger.Instance.LogDuration = config.LogDuration;
                // LogDuration is set before LogFile because the file name is derived inside the
                // LogFile setter. A relative log name therefore resolves against the working
                // directory as it was before the change below.
                DataLogger.Instance.LogFile = config.LogFile;
                DataLogger.Instance.Log("", "Logging Started");
            }

            try
            {
                string workingDir = GetWorkingDirectory();
                if (!String.IsNullOrEmpty(workingDir))
                {
                    // A failure here is logged and start-up continues.
                    Environment.CurrentDirectory = workingDir;
                    DataLogger.Instance.Log("INF:", "set working directory: " + workingDir);
                }
            }
            catch (Exception ex)
            {
                DataLogger.Instance.Log("ERROR:", "Exception trying to set working directory: " + ex.Message);
            }

            _connectionManager.AcceptConnections();
        }

        /// <summary>
        /// Virtual, so a server can change how the gateway is prepared; it runs before
        /// configuration is read.
        /// </summary>
        protected virtual void InitialiseCommsGateway()
        {
            CommsGateway.Instance.Initialise();
        }

        protected void _connectionManager_RequestShutdown(object sender, ShutdownEventArgs e)
        {
            if (_autoShutdown || e.MadatoryShutdown)
            {
                _connectionManager.Stop();
                // Subscribers receive null as the event data.
                if (RequestShutdown != null)
                    RequestShutdown(this, null);
            }
        }
    }
}
