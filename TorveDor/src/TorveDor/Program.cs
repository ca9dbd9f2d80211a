/*
 * Starts the dataserver framework and the work-order pool, then keeps the process alive in a
 * Windows Forms message loop with no form until the dataserver asks to shut down.
 */
using Elbenor.Dataservers.DataserverFramework;
using System;
using System.Windows.Forms;

namespace TorveDor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the Dataserver.
        /// </summary>
        static Dataserver _dataserver;
        static IXLARENPool _pool;

        static void Main()
        {
            bool increaseConnections = true;

            // Check command line args
            foreach (string commandLineArg in Environment.GetCommandLineArgs())
            {
                // Any argument equal to -na, ignoring case, turns increased connections off.
                if (commandLineArg.Equals("-na", StringComparison.CurrentCultureIgnoreCase))
                    increaseConnections = false;
            }

            var dse = TorveDorCommsgateway.Instance;

            _dataserver = new Dataserver();
            _dataserver.RequestShutdown += _dataserver_RequestShutdown;
            _dataserver.Start(increaseConnections);
            // Creating the pool here also starts the IoT connection in the background.
            _pool = IXLARENPool.Instance;

            Application.Run();
        }

        private static void _dataserver_RequestShutdown(object sender, EventArgs e)
        {
            // Stops the work-order service before Application.Exit ends the message loop and lets
            // Main return.
            IXLARENPool.Instance.WorkOrderManager.ShutDownService();
            Application.Exit();
        }
    }
}
