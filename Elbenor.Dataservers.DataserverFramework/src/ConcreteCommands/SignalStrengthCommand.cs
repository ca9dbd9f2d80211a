/*
 * Replies to SIGNALSTRENGTH with the quality reported by the comms gateway's current interface,
 * placed after the data response prefix. The value is queried anew each time the command runs.
 */
using System.Text;
using Elbenor.Dataservers.DataserverFramework;

namespace Elbenor.Dataservers.DataserverFramework.ConcreteCommands
{
    internal class SignalStrengthCommand : InternalCommand
    {
        public override string CommandString { get { return "SIGNALSTRENGTH"; } }

        public override void Execute()
        {
            StringBuilder sb = new StringBuilder();
            BeginDataResponse(ref sb);
            sb.AppendFormat(" {0}", CommsGateway.Instance.CommsInterface.Quality());
            _dataserverClient.WriteLine(sb.ToString());
            FireCompleteEvent();
        }
   }
}
