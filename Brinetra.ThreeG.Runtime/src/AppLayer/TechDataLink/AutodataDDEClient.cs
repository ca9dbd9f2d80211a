/*
 * DDE client for the "ADBCD" service's "DataServerConv" topic; Send wraps an ID in a select
 * command and executes it on that conversation.
 */
using System;
using NDde.Client;


namespace Brinetra.ThreeG.Runtime.AppLayer.TechDataLink
{
    public class AutodataDDEClient : DdeClient
    {
        private const int DDE_TIMEOUT = 15000;


        public AutodataDDEClient()
            : base("ADBCD", "DataServerConv")
        {
        }


        public void Send(string autodataID)
        {
            string command = "[select($" + autodataID + "$)]";

            try
            {
                // Waits up to 15 seconds; any failure is swallowed, so Send gives callers no sign
                // of whether the command arrived.
                this.Execute(command, DDE_TIMEOUT);
            }
            catch (Exception)
            {
            }
        }

    }

}
