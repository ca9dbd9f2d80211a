/*
 * The base for commands answered inside the server without device traffic. Its device-facing
 * members throw NotImplementedException, so any code that reads them for such a command throws.
 */
using System;
using System.Collections.Generic;

namespace Elbenor.Dataservers.DataserverFramework
{
    public abstract class InternalCommand : Command
    {
        public override byte CommandByte
        {
            get { throw new NotImplementedException(); }
        }

        public override byte DeviceID
        {
            get { throw new NotImplementedException(); }
        }

        public override List<byte> GetTransmitBuffer()
        {
            throw new NotImplementedException();
        }

        public override double TimeoutPeriod
        {
            get { throw new NotImplementedException(); }
        }
    }
}
