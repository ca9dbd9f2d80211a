/*
 * A System.Timers.Timer that also carries a Command reference, set and read through the Command
 * property.
 */
using System.Timers;

namespace Elbenor.Dataservers.DataserverFramework
{
    public class CommandTimer : Timer
    {
        private Command _command;

        public Command Command
        {
            get { return _command; }
            set { _command = value; }
        }

        public CommandTimer()
        {
        }
    }
}
