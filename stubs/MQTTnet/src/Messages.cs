// Stand-in for MQTTnet 3's message types (MqttFactory, MqttApplicationMessage and its builder,
// TopicFilterBuilder, received-message arguments): only the members TorveDor calls.
using System.Text;
using MQTTnet.Client;

namespace MQTTnet
{
    public class MqttFactory
    {
        public IMqttClient CreateMqttClient()
        {
            return new MqttClient();
        }
    }

    public class MqttApplicationMessage
    {
        public string Topic { get; set; }
        public byte[] Payload { get; set; }
        /// <summary>
        /// A plain int here, where MQTTnet uses the MqttQualityOfServiceLevel enum.
        /// </summary>
        public int QualityOfServiceLevel { get; set; }
        public bool Retain { get; set; }
    }

    public class MqttApplicationMessageBuilder
    {
        private readonly MqttApplicationMessage _message = new MqttApplicationMessage { Payload = new byte[0] };

        public MqttApplicationMessageBuilder WithTopic(string topic) { _message.Topic = topic; return this; }

        public MqttApplicationMessageBuilder WithPayload(string payload)
        {
            _message.Payload = payload == null ? new byte[0] : Encoding.UTF8.GetBytes(payload);
            return this;
        }

        public MqttApplicationMessageBuilder WithAtMostOnceQoS() { _message.QualityOfServiceLevel = 0; return this; }

        public MqttApplicationMessageBuilder WithRetainFlag(bool retain) { _message.Retain = retain; return this; }

        /// <summary>
        /// Returns the same message object on every call, where MQTTnet builds a new one each time.
        /// </summary>
        public MqttApplicationMessage Build() { return _message; }
    }

    public class MqttTopicFilter
    {
        public string Topic { get; set; }
        public int QualityOfServiceLevel { get; set; }
    }

    public class TopicFilterBuilder
    {
        private readonly MqttTopicFilter _filter = new MqttTopicFilter();

        public TopicFilterBuilder WithTopic(string topic) { _filter.Topic = topic; return this; }

        public TopicFilterBuilder WithAtMostOnceQoS() { _filter.QualityOfServiceLevel = 0; return this; }

        public MqttTopicFilter Build() { return _filter; }
    }

    public class MqttApplicationMessageReceivedEventArgs : System.EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(MqttApplicationMessage applicationMessage)
        {
            ApplicationMessage = applicationMessage;
        }

        public MqttApplicationMessage ApplicationMessage { get; }
    }
}
