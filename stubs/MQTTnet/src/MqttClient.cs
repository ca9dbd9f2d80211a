// Stand-in for MQTTnet 3's MQTT client (IMqttClient and its implementation): an MQTT 3.1.1
// client over TCP or TLS with only the calls TorveDor makes (connect, subscribe, unsubscribe,
// publish at QoS 0, keep-alive pings, disconnect, received messages, disconnected handler).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Receiving;
using MQTTnet.Diagnostics;

namespace MQTTnet.Client
{
    public interface IMqttClient
    {
        bool IsConnected { get; }
        IMqttClientDisconnectedHandler DisconnectedHandler { get; set; }
        IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }
        Task ConnectAsync(IMqttClientOptions options, CancellationToken cancellationToken);
        Task SubscribeAsync(MqttTopicFilter topicFilter);
        Task UnsubscribeAsync(string topic);
        Task PublishAsync(MqttApplicationMessage applicationMessage);
        Task DisconnectAsync();
    }

    public class MqttClient : IMqttClient
    {
        private const byte Connect = 0x10, ConnAck = 0x20, Publish = 0x30, PubAck = 0x40, Subscribe = 0x82,
            SubAck = 0x90, Unsubscribe = 0xA2, UnsubAck = 0xB0, PingReq = 0xC0, Disconnect = 0xE0;
        /// <summary>
        /// Fixed at ten seconds, where MQTTnet uses the communication timeout from the client
        /// options.
        /// </summary>
        private static readonly TimeSpan ReplyTimeout = TimeSpan.FromSeconds(10);

        private readonly object _writeLock = new object();
        private readonly Dictionary<ushort, TaskCompletionSource<byte[]>> _pending = new Dictionary<ushort, TaskCompletionSource<byte[]>>();
        private TcpClient _tcpClient;
        private Stream _stream;
        private Timer _keepAliveTimer;
        private ushort _packetId;
        private int _connected;

        public bool IsConnected => _connected != 0;
        public IMqttClientDisconnectedHandler DisconnectedHandler { get; set; }
        public IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }

        /// <summary>
        /// Opens the connection and waits for CONNACK. A failed attempt counts as a disconnect of a
        /// client that was not connected, unless it was cancelled, and the exception is rethrown.
        /// </summary>
        public async Task ConnectAsync(IMqttClientOptions options, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                _tcpClient = new TcpClient();
                await _tcpClient.ConnectAsync(options.Server, options.Port);
                Stream stream = _tcpClient.GetStream();
                if (options.Tls != null && options.Tls.UseTls)
                {
                    var ssl = new SslStream(stream, false,
                        (sender, certificate, chain, errors) => ValidateServerCertificate(options, certificate, chain, errors),
                        (sender, host, local, remote, issuers) => SelectClientCertificate(local));
                    // TLS is fixed at version 1.2 here, where MQTTnet takes the protocol from the
                    // TLS options.
                    await ssl.AuthenticateAsClientAsync(options.Server, LoadCertificates(options.Tls), SslProtocols.Tls12, !options.Tls.IgnoreCertificateRevocationErrors);
                    stream = ssl;
                }
                _stream = stream;

                // The CONNECT packet carries only the clean-session flag, keep-alive and client
                // id; no user name, password or will is sent, unlike MQTTnet.
                var body = new List<byte>();
                AddString(body, "MQTT");
                body.Add((byte)options.ProtocolVersion);
                body.Add((byte)(options.CleanSession ? 0x02 : 0x00));
                AddUInt16(body, (ushort)options.KeepAlivePeriod.TotalSeconds);
                AddString(body, options.ClientId);
                Write(Connect, body);

                var connAck = ReadPacket(out byte type);
                if ((type & 0xF0) != ConnAck || connAck.Length < 2)
                {
                    throw new IOException("MQTT broker did not answer CONNECT with CONNACK");
                }
                if (connAck[1] != 0)
                {
                    // A refusal raises an IOException carrying the return code, where MQTTnet
                    // throws MqttConnectingFailedException.
                    throw new IOException("MQTT broker refused the connection, return code " + connAck[1]);
                }
            }
            catch (Exception ex)
            {
                Close();
                MqttNetGlobalLogger.Publish("Connecting failed: " + ex.Message);
                if (!(ex is OperationCanceledException))
                {
                    RaiseDisconnected(false, ex);
                }
                throw;
            }

            _connected = 1;
            MqttNetGlobalLogger.Publish("Connected to " + options.Server + ":" + options.Port);
            var thread = new Thread(ReceiveLoop) { IsBackground = true, Name = "MQTT receive" };
            thread.Start(_stream);
            if (options.KeepAlivePeriod > TimeSpan.Zero)
            {
                // Pings go out every period whatever else was sent, and no PINGRESP is awaited,
                // unlike MQTTnet, which times out a missing response; a lost broker shows only
                // when a read or write fails.
                _keepAliveTimer = new Timer(_ => SendPing(), null, options.KeepAlivePeriod, options.KeepAlivePeriod);
            }
        }

        public async Task SubscribeAsync(MqttTopicFilter topicFilter)
        {
            var body = new List<byte>();
            var reply = Expect(body);
            AddString(body, topicFilter.Topic);
            body.Add((byte)topicFilter.QualityOfServiceLevel);
            Write(Subscribe, body);
            var subAck = await WaitReply(reply);
            // A refused subscription throws here; MQTTnet instead returns the result codes in its
            // subscribe result.
            if (subAck.Length < 3 || subAck[2] == 0x80)
            {
                throw new IOException("MQTT broker refused the subscription to " + topicFilter.Topic);
            }
            MqttNetGlobalLogger.Publish("Subscribed to " + topicFilter.Topic);
        }

        public async Task UnsubscribeAsync(string topic)
        {
            var body = new List<byte>();
            var reply = Expect(body);
            AddString(body, topic);
            Write(Unsubscribe, body);
            await WaitReply(reply);
        }

        public Task PublishAsync(MqttApplicationMessage applicationMessage)
        {
            if (applicationMessage.QualityOfServiceLevel != 0)
            {
                // Publishing at QoS 1 or 2 throws here, while MQTTnet supports all three levels.
                throw new NotSupportedException("Only QoS 0 publishing is supported");
            }
            var body = new List<byte>();
            AddString(body, applicationMessage.Topic);
            body.AddRange(applicationMessage.Payload ?? new byte[0]);
            Write((byte)(Publish | (applicationMessage.Retain ? 0x01 : 0x00)), body);
            return Task.FromResult(0);
        }

        public Task DisconnectAsync()
        {
            if (IsConnected)
            {
                try
                {
                    Write(Disconnect, new List<byte>());
                }
                catch (Exception)
                {
                    // The connection is closed below either way.
                }
                ConnectionLost(null);
            }
            return Task.FromResult(0);
        }

        private static bool ValidateServerCertificate(IMqttClientOptions options, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            var tls = options.Tls;
            if (tls.CertificateValidationCallback != null)
            {
                return tls.CertificateValidationCallback(certificate, chain, errors, options);
            }
            if (errors == SslPolicyErrors.None || tls.AllowUntrustedCertificates)
            {
                return true;
            }
            return errors == SslPolicyErrors.RemoteCertificateChainErrors && tls.IgnoreCertificateChainErrors;
        }

        private static X509CertificateCollection LoadCertificates(MqttClientOptionsBuilderTlsParameters tls)
        {
            var certificates = new X509CertificateCollection();
            if (tls.Certificates != null)
            {
                foreach (var image in tls.Certificates)
                {
                    certificates.Add(new X509Certificate2(image));
                }
            }
            return certificates;
        }

        private static X509Certificate SelectClientCertificate(X509CertificateCollection local)
        {
            foreach (X509Certificate certificate in local)
            {
                if (certificate is X509Certificate2 certificate2 && certificate2.HasPrivateKey)
                {
                    return certificate;
                }
            }
            return null;
        }

        private void SendPing()
        {
            try
            {
                Write(PingReq, new List<byte>());
            }
            catch (Exception ex)
            {
                ConnectionLost(ex);
            }
        }

        private void ReceiveLoop(object stream)
        {
            try
            {
                while (IsConnected && _stream == stream)
                {
                    var body = ReadPacket(out byte type);
                    switch (type & 0xF0)
                    {
                        case Publish:
                            HandlePublish(type, body);
                            break;
                        case SubAck:
                        case UnsubAck:
                            CompleteReply(body);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (_stream == stream)
                {
                    ConnectionLost(ex);
                }
            }
        }

        private void HandlePublish(byte type, byte[] body)
        {
            int topicLength = (body[0] << 8) | body[1];
            int offset = 2 + topicLength;
            int qos = (type >> 1) & 0x03;
            if (qos > 0)
            {
                Write(PubAck, new List<byte> { body[offset], body[offset + 1] });
                offset += 2;
            }
            var payload = new byte[body.Length - offset];
            Array.Copy(body, offset, payload, 0, payload.Length);
            var message = new MqttApplicationMessage
            {
                Topic = Encoding.UTF8.GetString(body, 2, topicLength),
                Payload = payload,
                QualityOfServiceLevel = qos,
                Retain = (type & 0x01) != 0
            };
            ApplicationMessageReceivedHandler?.HandleApplicationMessageReceivedAsync(new MqttApplicationMessageReceivedEventArgs(message));
        }

        private TaskCompletionSource<byte[]> Expect(List<byte> body)
        {
            var reply = new TaskCompletionSource<byte[]>();
            lock (_pending)
            {
                _packetId = (ushort)(_packetId % ushort.MaxValue + 1);
                _pending[_packetId] = reply;
                AddUInt16(body, _packetId);
            }
            return reply;
        }

        private void CompleteReply(byte[] body)
        {
            ushort id = (ushort)((body[0] << 8) | body[1]);
            TaskCompletionSource<byte[]> reply;
            lock (_pending)
            {
                if (!_pending.TryGetValue(id, out reply))
                {
                    return;
                }
                _pending.Remove(id);
            }
            reply.TrySetResult(body);
        }

        private static async Task<byte[]> WaitReply(TaskCompletionSource<byte[]> reply)
        {
            if (await Task.WhenAny(reply.Task, Task.Delay(ReplyTimeout)) != reply.Task)
            {
                // A TimeoutException here, where MQTTnet throws its own communication-timeout
                // exception.
                throw new TimeoutException("MQTT broker did not answer in time");
            }
            return await reply.Task;
        }

        private void ConnectionLost(Exception ex)
        {
            if (Close())
            {
                MqttNetGlobalLogger.Publish("Disconnected" + (ex == null ? string.Empty : ": " + ex.Message));
                RaiseDisconnected(true, ex);
            }
        }

        private void RaiseDisconnected(bool clientWasConnected, Exception ex)
        {
            var handler = DisconnectedHandler;
            if (handler != null)
            {
                Task.Run(() => handler.HandleDisconnectedAsync(new MqttClientDisconnectedEventArgs(clientWasConnected, ex)));
            }
        }

        /// <summary>Returns whether the client was connected, so only one caller reports the disconnect.</summary>
        private bool Close()
        {
            bool wasConnected = Interlocked.Exchange(ref _connected, 0) != 0;
            _keepAliveTimer?.Dispose();
            _keepAliveTimer = null;
            var stream = _stream;
            _stream = null;
            try
            {
                stream?.Dispose();
                _tcpClient?.Close();
            }
            catch (Exception)
            {
                // Already closed.
            }
            lock (_pending)
            {
                foreach (var reply in _pending.Values)
                {
                    reply.TrySetException(new IOException("MQTT connection closed"));
                }
                _pending.Clear();
            }
            return wasConnected;
        }

        private void Write(byte type, List<byte> body)
        {
            var packet = new List<byte> { type };
            int length = body.Count;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                packet.Add(length > 0 ? (byte)(digit | 0x80) : digit);
            } while (length > 0);
            packet.AddRange(body);
            lock (_writeLock)
            {
                var stream = _stream ?? throw new IOException("MQTT client is not connected");
                stream.Write(packet.ToArray(), 0, packet.Count);
                stream.Flush();
            }
        }

        private byte[] ReadPacket(out byte type)
        {
            var stream = _stream ?? throw new IOException("MQTT client is not connected");
            type = ReadExactly(stream, 1)[0];
            int length = 0, multiplier = 1;
            byte digit;
            do
            {
                digit = ReadExactly(stream, 1)[0];
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            } while ((digit & 0x80) != 0);
            return ReadExactly(stream, length);
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    throw new IOException("MQTT connection closed by the broker");
                }
                read += n;
            }
            return buffer;
        }

        private static void AddUInt16(List<byte> body, ushort value)
        {
            body.Add((byte)(value >> 8));
            body.Add((byte)value);
        }

        private static void AddString(List<byte> body, string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            AddUInt16(body, (ushort)bytes.Length);
            body.AddRange(bytes);
        }
    }
}
