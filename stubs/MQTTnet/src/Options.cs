// Stand-in for MQTTnet 3's client options (MQTTnet.Client.Options), protocol version
// (MQTTnet.Formatter) and global logger (MQTTnet.Diagnostics): only the members TorveDor calls.
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using MQTTnet.Formatter;

namespace MQTTnet.Formatter
{
    public enum MqttProtocolVersion
    {
        Unknown = 0,
        V310 = 3,
        V311 = 4,
        V500 = 5
    }
}

namespace MQTTnet.Diagnostics
{
    /// <summary>
    /// Carries only the message text, whereas the library's log message also holds the level,
    /// source, timestamp and exception.
    /// </summary>
    public class MqttNetLogMessage
    {
        public MqttNetLogMessage(string message) { Message = message; }
        public string Message { get; }
    }

    public class MqttNetLogMessagePublishedEventArgs : EventArgs
    {
        public MqttNetLogMessagePublishedEventArgs(MqttNetLogMessage traceMessage) { TraceMessage = traceMessage; }
        public MqttNetLogMessage TraceMessage { get; }
    }

    public static class MqttNetGlobalLogger
    {
        public static event EventHandler<MqttNetLogMessagePublishedEventArgs> LogMessagePublished;

        internal static void Publish(string message)
        {
            LogMessagePublished?.Invoke(null, new MqttNetLogMessagePublishedEventArgs(new MqttNetLogMessage(message)));
        }
    }
}

namespace MQTTnet.Client.Options
{
    /// <summary>
    /// Server and Port sit directly on the options here, whereas MQTTnet 3 keeps them in the TCP
    /// channel options under ChannelOptions.
    /// </summary>
    public interface IMqttClientOptions
    {
        string ClientId { get; }
        string Server { get; }
        int Port { get; }
        TimeSpan KeepAlivePeriod { get; }
        bool CleanSession { get; }
        MqttClientOptionsBuilderTlsParameters Tls { get; }
        MqttProtocolVersion ProtocolVersion { get; }
    }

    public class MqttClientOptions : IMqttClientOptions
    {
        public string ClientId { get; set; } = Guid.NewGuid().ToString("N");
        public string Server { get; set; }
        public int Port { get; set; }
        public TimeSpan KeepAlivePeriod { get; set; } = TimeSpan.FromSeconds(15);
        public bool CleanSession { get; set; } = true;
        public MqttClientOptionsBuilderTlsParameters Tls { get; set; } = new MqttClientOptionsBuilderTlsParameters();
        public MqttProtocolVersion ProtocolVersion { get; set; } = MqttProtocolVersion.V311;
    }

    public class MqttClientOptionsBuilderTlsParameters
    {
        public bool UseTls { get; set; }
        public bool AllowUntrustedCertificates { get; set; }
        public bool IgnoreCertificateChainErrors { get; set; }
        public bool IgnoreCertificateRevocationErrors { get; set; }
        /// <summary>DER or PFX images; the one that carries a private key is sent as the client certificate.</summary>
        public List<byte[]> Certificates { get; set; }
        public Func<X509Certificate, X509Chain, SslPolicyErrors, IMqttClientOptions, bool> CertificateValidationCallback { get; set; }
    }

    public class MqttClientOptionsBuilder
    {
        private readonly MqttClientOptions _options = new MqttClientOptions();

        public MqttClientOptionsBuilder WithClientId(string clientId) { _options.ClientId = clientId; return this; }

        public MqttClientOptionsBuilder WithTcpServer(string server, int? port = null)
        {
            _options.Server = server;
            _options.Port = port ?? 0;
            return this;
        }

        public MqttClientOptionsBuilder WithKeepAlivePeriod(TimeSpan period) { _options.KeepAlivePeriod = period; return this; }

        public MqttClientOptionsBuilder WithCleanSession(bool cleanSession = true) { _options.CleanSession = cleanSession; return this; }

        public MqttClientOptionsBuilder WithTls(MqttClientOptionsBuilderTlsParameters parameters) { _options.Tls = parameters; return this; }

        public MqttClientOptionsBuilder WithProtocolVersion(MqttProtocolVersion version) { _options.ProtocolVersion = version; return this; }

        /// <summary>
        /// Builds even when WithTcpServer was never called, leaving Server null, whereas the
        /// MQTTnet 3 builder throws an InvalidOperationException when no channel is set.
        /// </summary>
        public IMqttClientOptions Build()
        {
            if (_options.Port == 0)
            {
                _options.Port = _options.Tls != null && _options.Tls.UseTls ? 8883 : 1883;
            }
            return _options;
        }
    }
}
