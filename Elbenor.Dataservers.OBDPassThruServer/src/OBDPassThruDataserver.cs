using System;

using Elbenor.Dataservers.DataserverFramework;

namespace Elbenor.Dataservers.OBDPassThruServer
{
    /// <summary>
    /// The OBDPassThruDataserver provides a framework based dataserver that
    /// spawns a dataserver client and listens for and dispatches incoming 
    /// requests from software such as VROOM.
    /// </summary>
    public class OBDPassThruDataserver : Dataserver
    {
        #region Public and Protected Members

        /// <summary>
        /// The constructor calls the base class constructor.
        /// </summary>
        public OBDPassThruDataserver()
        {
            // This handler is added in the constructor, before Program subscribes. Multicast
            // delegates run in subscription order, so ExitCommand runs before Application.Exit.
            RequestShutdown += new EventHandler<EventArgs>(OBDPassThruDataserver_RequestShutdown);
        }

        /// <summary>
        /// In response to a Dataserver shutdown request, invoke the ExitCommand to close the
        /// J2534 PassThru connection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OBDPassThruDataserver_RequestShutdown(object sender, EventArgs e)
        {
            // A new ExitCommand instance still shares every static field of OBDPassThruCommand,
            // including System and SessionData.
            new Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands.ExitCommand().Execute();
        }
        /// <summary>
        /// To be overridden to initialise application specific comms 
        /// gateway to the OBD PassThru driver (obd_passthru).
        /// </summary>
        protected override void InitialiseCommsGateway()
        { 
        }

        #endregion
    }
}
