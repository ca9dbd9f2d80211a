// Stand-in for MQTTnet 3's handler types (MQTTnet.Client.Disconnecting, MQTTnet.Client.Receiving)
// and the UseDisconnectedHandler extension: only the members TorveDor calls.
using System;
using System.Threading.Tasks;
using MQTTnet.Client.Disconnecting;

namespace MQTTnet.Client.Disconnecting
{
    public class MqttClientDisconnectedEventArgs : EventArgs
    {
        public MqttClientDisconnectedEventArgs(bool clientWasConnected, Exception exception)
        {
            ClientWasConnected = clientWasConnected;
            Exception = exception;
        }

        public bool ClientWasConnected { get; }
        public Exception Exception { get; }
    }

    public interface IMqttClientDisconnectedHandler
    {
        Task HandleDisconnectedAsync(MqttClientDisconnectedEventArgs eventArgs);
    }

    public class MqttClientDisconnectedHandlerDelegate : IMqttClientDisconnectedHandler
    {
        private readonly Func<MqttClientDisconnectedEventArgs, Task> _handler;

        public MqttClientDisconnectedHandlerDelegate(Action<MqttClientDisconnectedEventArgs> handler)
        {
            _handler = e => { handler(e); return Task.FromResult(0); };
        }

        public MqttClientDisconnectedHandlerDelegate(Func<MqttClientDisconnectedEventArgs, Task> handler)
        {
            _handler = handler;
        }

        public Task HandleDisconnectedAsync(MqttClientDisconnectedEventArgs eventArgs)
        {
            return _handler(eventArgs);
        }
    }
}

namespace MQTTnet.Client.Receiving
{
    public interface IMqttApplicationMessageReceivedHandler
    {
        Task HandleApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs eventArgs);
    }

    public class MqttApplicationMessageReceivedHandlerDelegate : IMqttApplicationMessageReceivedHandler
    {
        private readonly Action<MqttApplicationMessageReceivedEventArgs> _handler;

        public MqttApplicationMessageReceivedHandlerDelegate(Action<MqttApplicationMessageReceivedEventArgs> handler)
        {
            _handler = handler;
        }

        public Task HandleApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs eventArgs)
        {
            _handler(eventArgs);
            return Task.FromResult(0);
        }
    }
}

namespace MQTTnet.Client
{
    public static class MqttClientExtensions
    {
        /// <summary>Replaces the client's disconnected handler.</summary>
        public static IMqttClient UseDisconnectedHandler(this IMqttClient client, Func<MqttClientDisconnectedEventArgs, Task> handler)
        {
            client.DisconnectedHandler = new MqttClientDisconnectedHandlerDelegate(handler);
            return client;
        }
    }
}
