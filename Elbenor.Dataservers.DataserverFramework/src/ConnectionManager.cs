/*
 * Listens on a loopback TCP port on its own thread, wrapping each accepted socket in a
 * DataserverClient that is tracked in a locked list. When the last client disconnects, a 2-second
 * timer starts. If no client has connected by the time it fires, RequestShutdown is raised with
 * false. An EXIT from any client is echoed to all clients and raises RequestShutdown with true.
 * Stop disconnects every client and stops the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Threading;
using System.Net.Sockets;
using System.Net;

using Elbenor.Dataservers.DataserverFramework.EventArguments;

namespace Elbenor.Dataservers.DataserverFramework
{
    public class ConnectionManager
    {
        #region Public Events

        public event EventHandler<ShutdownEventArgs> RequestShutdown;

        #endregion

        #region Private Members

        private TcpListener _tcpListener;
        private List<DataserverClient> _clientConnections;

        private Thread _listenerThread;
        private bool _listening;
        private object _syncRoot = new object();

        private System.Timers.Timer _shutdownTimer;

        #endregion

        #region Constructors

        public ConnectionManager(int ipPort)
        {
            // Only processes on this machine can connect. The listener is not started until
            // AcceptConnections runs.
            _tcpListener = new TcpListener(IPAddress.Parse("127.0.0.1"), ipPort);
            _clientConnections = new List<DataserverClient>();
        }

        #endregion

        #region Public Methods

        public void AcceptConnections()
        {
            // A second call does nothing while a listener thread is recorded; Stop clears it.
            if (_listenerThread == null)
            {
                _listenerThread = new Thread(new ThreadStart(ListenForClients));
                _listenerThread.Name = "TCP Listener Thread";
                _listenerThread.Start();
            }
        }

        public void Stop()
        {
            if (_listening)
            {
                lock (_syncRoot)
                {
                    _listening = false;
                    _listenerThread = null;

                    lock (_clientConnections)
                    {
                        foreach (DataserverClient client in _clientConnections)
                        {
                            // Unsubscribing first means a Disconnected raised here cannot remove
                            // entries from the list being enumerated or start the shutdown timer.
                            client.Disconnected -= Client_Disconnected;
                            client.Disconnect();
                        }

                        _clientConnections.Clear();
                    }

                    // Stopping the listener makes the blocked AcceptSocket throw a
                    // SocketException, which ends ListenForClients.
                    _tcpListener.Stop();
                }
            }
        }

        #endregion

        #region Private Methods

        private void ListenForClients()
        {
            try
            {
                lock (_syncRoot)
                {
                    _tcpListener.Start();
                    _listening = true;
                }

                // _listening is only checked between accepts; the loop ends through the exception
                // raised when Stop closes the listener.
                while (_listening)
                {
                    DataserverClient client = new DataserverClient(_tcpListener.AcceptSocket());

                    lock (_clientConnections)
                    {
                        client.Disconnected += Client_Disconnected;
                        client.ExitReceived += new EventHandler<EventArgs>(Client_ExitReceived);

                        _clientConnections.Add(client);
                        // A new client cancels any pending shutdown countdown.
                        KillShutdownTimer();
                    }

                    client.Start();
                }
            }
            catch (SocketException socketEx)
            {
                // 10004 is the interrupted-call error from the listener being stopped, so it ends
                // the thread quietly. Any other socket error is rethrown after the finally block
                // runs Stop.
                if (socketEx.ErrorCode != 10004)
                    throw socketEx;
            }
            finally
            {
                Stop();
            }
        }

        private void Client_Disconnected(object sender, EventArgs e)
        {
            DataserverClient client = sender as DataserverClient;

            lock (_clientConnections)
            {
                _clientConnections.Remove(client);

                // The last client leaving starts the countdown rather than shutting down at once.
                if (_clientConnections.Count == 0)
                {
                    StartShutdownTimer();
                }
            }
        }

        private void Client_ExitReceived(object sender, EventArgs e)
        {
            lock (_clientConnections)
            {
                foreach (DataserverClient client in _clientConnections)
                {
                    client.WriteLine("EXIT received, closing down");
                }
            }

            // Raised outside the lock, after every client has been told.
            if (RequestShutdown != null)
            {
                RequestShutdown(this, new ShutdownEventArgs(true));
            }
        }

        /// <summary>
        /// Only one timer exists at a time; a second empty-list event while it runs changes
        /// nothing.
        /// </summary>
        private void StartShutdownTimer()
        {
            if (_shutdownTimer == null)
            {
                _shutdownTimer = new System.Timers.Timer();
                _shutdownTimer.Interval = 2000;												// give the system 2 seconds to decide whether we want to stay open or not
                _shutdownTimer.Elapsed += new ElapsedEventHandler(_shutdownTimer_Elapsed);
                _shutdownTimer.Start();
            }
        }

        private void KillShutdownTimer()
        {
            if (_shutdownTimer != null)
            {
                _shutdownTimer.Stop();
                _shutdownTimer.Elapsed -= new ElapsedEventHandler(_shutdownTimer_Elapsed);
                _shutdownTimer = null;
            }
        }

        private void _shutdownTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_clientConnections)
            {
                // Cleared first, so the timer's default AutoReset cannot fire it again. The count
                // is rechecked under the lock because a client may have connected during the 2
                // seconds.
                KillShutdownTimer();

                if ((_clientConnections.Count == 0) && (RequestShutdown != null))
                {
                    RequestShutdown(this, new ShutdownEventArgs(false));
                }
            }
        }

        #endregion
    }
}
