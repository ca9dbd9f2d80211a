/*
 * What a command needs from a connected client: a way to send a reply line, an identity and a
 * disconnect notice.
 */
using System;
using System.Net.Sockets;

namespace Elbenor.Dataservers.DataserverFramework
{
    public interface IDataserverClient
    {
        void WriteLine(string data);

        Guid Id { get; }

        event EventHandler<EventArgs> Disconnected;
    }
}
