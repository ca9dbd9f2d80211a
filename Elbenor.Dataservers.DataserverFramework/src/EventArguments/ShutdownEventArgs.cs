/*
 * Carries whether a shutdown request is mandatory; Dataserver stops on a mandatory request even
 * when auto shutdown is off.
 */
using System;

namespace Elbenor.Dataservers.DataserverFramework.EventArguments
{
    public class ShutdownEventArgs : EventArgs
    {
        public bool MadatoryShutdown
        {
            get { return _madatoryShutdown; }
            set { _madatoryShutdown = value; }
        }

        public ShutdownEventArgs(bool mandatoryShutdown)
        {
            _madatoryShutdown = mandatoryShutdown;
        }

        private bool _madatoryShutdown;
    }

}
