/*
 * Carries one response line from a repeating command. RepeatingCommandManager treats the exact
 * text "FAILED" specially and relays other text unchanged.
 */
using System;

namespace Elbenor.Dataservers.DataserverFramework.EventArguments
{
    public class CommandResponseEventArgs : EventArgs
    {
        public string ClientResponse
        {
            get { return clientResponse; }
            set
            {
                clientResponse = value;
            }
        }

        public CommandResponseEventArgs()
        {
            // Starts with an empty string rather than null.
            clientResponse = string.Empty;
        }

        public CommandResponseEventArgs(string clientResponse)
        {
            this.clientResponse = clientResponse;
        }

        private string clientResponse;
    }
}
