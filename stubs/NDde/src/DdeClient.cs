// Plain stand-in for NDde's DdeClient: a DDE conversation with a service and topic. The DDE hosts
// (the tech-data programs) are other programs that are not on this machine, so TryConnect always
// reports that no server answered and Execute fails as on an unconnected conversation.
using System;

namespace NDde.Client
{
    public class DdeClient : IDisposable
    {
        /// <summary>The code TryConnect gives when no server answers for the service and topic.</summary>
        private const int NoServer = -1;

        public DdeClient(string service, string topic)
        {
            Service = service;
            Topic = topic;
        }

        public string Service { get; private set; }

        public string Topic { get; private set; }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// Zero when the conversation is made; otherwise an error code.
        /// </summary>
        public int TryConnect()
        {
            IsConnected = false;
            return NoServer;
        }

        public void Execute(string command, int timeout)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("The client is not connected to " + Service + "|" + Topic + ".");
            }
        }

        public void Dispose()
        {
            IsConnected = false;
        }
    }
}
