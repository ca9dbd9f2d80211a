using Elbenor.Dataservers.DataserverFramework;

namespace Elbenor.Dataservers.OBDPassThruServer
{
    /// <summary>
    /// Singleton gateway that accepts every command and has no comms interface.
    /// </summary>
    class OBDPassThruCommsGateway : CommsGateway
    {
        #region Protected Members

        /// <summary>
        /// This constructor sets access levels for this class. Making it's derived classes use Singelton to create them.
        /// </summary>
        protected OBDPassThruCommsGateway()
        {
        }
        /// <summary>
        /// Returns an instance of the OBD comms gateway
        /// </summary>
        public static CommsGateway Instance
        {
            get
            {
                // The outer test avoids taking the lock once the instance exists. The inner test
                // stops two threads that both saw null from creating two instances.
                if (_instance == null)
                {
                    lock (_padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new OBDPassThruCommsGateway();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Returns null as we do not require a comms interface.
        /// </summary>
        /// <returns></returns>
        protected override CommsInterface GetCommsInterface()
        {
            // GetCommsInterface returns null, but the CommsInterface property below throws, so
            // callers must not read the property.
            return null;
        }

        public override CommsInterface CommsInterface
        {
            get
            {
                throw new System.NotSupportedException("CommsInterface property not supported");
            }
        }

        /// <summary>
        /// The initialise method is where the OBD Comms Gateway objects are created.
        /// As per the objects requirements we do not need a CommsInterface.
        /// As such we only set the initialised value to true.
        /// </summary>
        public override bool Initialise()
        {
            // Always succeeds, because nothing is opened here.
            _initialised = true;

            return _initialised;
        }

        /// <summary>
        /// OBD Comms gateway is a non-cyclic request of command based approach and as such we take
        /// SendCommand execution control in the DispatchCommand method - as we dont need it here.
        /// </summary>
        /// <param name="command">The Command to send to the comms gateway.</param>
        protected override void SendCommand(Command command)
        {
            // Always throws. DispatchCommand accepts commands without calling it.
            throw new System.NotSupportedException("SendCommand Not Supported");
        }

        /// <summary>
        /// The OBD comms gateway currently supports all command types dispatched to the dataserver.
        /// Currently no command types are dropped from being able to be processed.
        /// </summary>
        /// <param name="command">The Command to send to the comms gateway.</param>
        /// <returns></returns>
        public override CommandDispatchResult DispatchCommand(Command command)
        {
            // Every command is accepted and none is dropped.
            return CommandDispatchResult.Accepted;
        }

        #endregion
    }
}
