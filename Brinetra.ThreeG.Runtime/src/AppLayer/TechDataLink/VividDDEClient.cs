/*
 * DDE client for the "vvdserver" service's "vvdcarlink" topic; Send wraps an ID in a VVD command.
 */
using System;
using NDde.Client;


namespace Brinetra.ThreeG.Runtime.AppLayer.TechDataLink
{
    public class VividDDEClient : DdeClient
    {
        private const int DDE_TIMEOUT = 15000;

        public VividDDEClient() : base("vvdserver", "vvdcarlink")
        {
        }

        public void Send(string vividID)
        {
            string command = "[VVD(" + vividID + ")]";

            try
            {
                // Waits up to 15 seconds and swallows any failure, so callers get no result.
                this.Execute(command, DDE_TIMEOUT);
            }
            catch (Exception)
            {
            }
        }

    }

}
