/*
 * Gives the dataserver a gateway with no communications interface: Initialise only marks it
 * initialised, every dispatched command is reported as deferred, and direct sends or interface
 * access throw. One instance is shared through Instance.
 */
using Elbenor.Dataservers.DataserverFramework;
using System;

namespace TorveDor
{
    internal class TorveDorCommsgateway : CommsGateway
    {
        public static CommsGateway Instance
        {
            get
            {
                // Double-checked locking on the inherited _instance and _padlock; the inner test
                // stops two threads that both saw null from each creating one.
                if (_instance == null)
                {
                    lock (_padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new TorveDorCommsgateway();
                        }
                    }
                }

                return _instance;
            }
        }

        protected TorveDorCommsgateway() : base()
        {

        }

        protected override CommsInterface GetCommsInterface()
        {
            return null;
        }

        public override CommsInterface CommsInterface => throw new NotSupportedException("CommsInterface property not supported");

        public override bool Initialise()
        {
            this._initialised = true;
            return _initialised;
        }

        protected override void SendCommand(Command command)
        {
            throw new NotSupportedException("SendCommand Not Supported");
        }

        /// <summary>
        /// Returns deferred without looking at the command, so SendCommand is not called from here.
        /// </summary>
        public override CommsGateway.CommandDispatchResult DispatchCommand(Command command)
        {
            return CommandDispatchResult.CommandDeferred;
        }
    }
}
