/*
 * Answers GETLASTERROR by appending the command scheduler's LastError after the prefix that
 * BeginDataResponse writes. It sends that one line to the requesting client, then raises
 * completion.
 */
using System.Text;
using Elbenor.Dataservers.DataserverFramework;

namespace Elbenor.Dataservers.DataserverFramework.ConcreteCommands
{
    internal class GetLastErrorCommand : InternalCommand
    {
        public override string CommandString { get { return "GETLASTERROR"; } }

        public override void Execute()
        {
            StringBuilder sb = new StringBuilder();
            BeginDataResponse(ref sb);
            sb.AppendFormat(" {0}", CommandScheduler.Instance.LastError);
            _dataserverClient.WriteLine(sb.ToString());
            FireCompleteEvent();
        }
    }
}
