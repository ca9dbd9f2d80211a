/*
 * Replies to SERVERVERSION with the entry assembly's version after the data response prefix, then
 * raises completion.
 */
using System.Reflection;
using System.Text;
using Elbenor.Dataservers.DataserverFramework;

namespace Elbenor.Dataservers.DataserverFramework.ConcreteCommands
{
    internal class ServerVersionCommand : InternalCommand
    {
        public override string CommandString { get { return "SERVERVERSION"; } }

        public override void Execute()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            StringBuilder sb = new StringBuilder();
            BeginDataResponse(ref sb);
            sb.Append(" ");
            sb.Append(assembly.GetName().Version.ToString());
            _dataserverClient.WriteLine(sb.ToString());
            FireCompleteEvent();
        }
    }
}
