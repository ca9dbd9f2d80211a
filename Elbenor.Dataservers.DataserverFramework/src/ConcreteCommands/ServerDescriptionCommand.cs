/*
 * Replies to SERVERDESCRIPTION with the description attribute of the entry assembly, not of this
 * framework library, so each server executable reports its own text.
 */
using System.Reflection;
using System.Text;
using Elbenor.Dataservers.DataserverFramework;

namespace Elbenor.Dataservers.DataserverFramework.ConcreteCommands
{
    internal class ServerDescriptionCommand : InternalCommand
    {
        public override string CommandString { get { return "SERVERDESCRIPTION"; } }

        public override void Execute()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            
            // When the entry assembly carries no description attribute, nothing is written to the
            // client, yet FireCompleteEvent still runs so the command is seen to finish.
            if (assembly.IsDefined(typeof(AssemblyDescriptionAttribute), false))
            {
                AssemblyDescriptionAttribute[] attributes = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false) as AssemblyDescriptionAttribute[];
                StringBuilder sb = new StringBuilder();
                BeginDataResponse(ref sb);
                if (attributes.Length > 0)
                {
                    sb.Append(" ");
                    sb.Append(attributes[0].Description);
                    _dataserverClient.WriteLine(sb.ToString());
                }
            }
            FireCompleteEvent();
        }
    }
}
