/*
 * Keeps an MQTT 3.1.1 connection to a broker over TLS with mutual certificate authentication,
 * using the endpoint, client ID, topics and certificate paths that IoTUtils reads from the
 * registry. The constructor loads both certificates and starts connecting on a background task, so
 * it returns before the client exists. CreateClient then connects, subscribes to the incoming
 * topic and installs a handler that retries five seconds after each disconnect. Received payloads
 * are decoded to text and raised through WorkOrderJsonDataRecieved, while PublishWorkOrder sends
 * on the outgoing topic and reports the outcome through WorkOrderPublishResult. The client, the
 * subscribed flag and the cancellation token are shared by these background tasks and CloseClient.
 */
using Elbenor.Dataservers.DataserverFramework;
using System;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using MQTTnet;
using System.Collections.Generic;
using MQTTnet.Client.Options;
using System.Net;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Receiving;
using MQTTnet.Client;
using System.Threading.Tasks;
using MQTTnet.Formatter;
using MQTTnet.Diagnostics;

namespace TorveDor.IoT
{
    public class IoTService : IIoTService
    {
        /// <summary>
        /// Loaded once in the constructor and used twice: sent as the CA in the TLS certificate
        /// list, and used as the trust anchor that IsServerCertificateTrusted compares the server's
        /// chain root against.
        /// </summary>
        private readonly X509Certificate _amazonCaCert;
        /// <summary>
        /// Client certificate rebuilt by X509Helper with its private key attached, so it can be
        /// exported as Pfx for TLS client authentication.
        /// </summary>
        private readonly X509Certificate2 _clientCert;

        /// <summary>
        /// Public delegate fields; the explicit interface events below add and remove handlers on
        /// these, so subscribers from either route share one invocation list.
        /// </summary>
        public EventHandler<WorkOrderJsonDataRecievedEventArgs> WorkOrderJsonDataRecieved;
        public EventHandler<WorkOrderPublishResultEventArgs> WorkOrderPublishResult;
        public EventHandler ClientConnectionFailedEvent;
        /// <summary>
        /// Read by the reconnect handler at the moment it runs; CloseClient replaces it with an
        /// already-cancelled token, so any reconnect attempt after shutdown throws at once instead
        /// of connecting.
        /// </summary>
        private CancellationToken _cancelConnectionToken;


        private IMqttClient _mqttClient;
        private readonly IoTUtils _iotUtil;
        /// <summary>
        /// Set after the first successful subscribe. With a persistent session (clean session off,
        /// fixed client ID) the broker keeps the subscription, so reconnects subscribe only if the
        /// first connect never got that far.
        /// </summary>
        private bool _hasSubscribed;

        /// <summary>
        /// Forwards interface subscriptions to the public field that
        /// OnMqttClientApplicationMessageReceived invokes.
        /// </summary>
        event EventHandler<WorkOrderJsonDataRecievedEventArgs> IIoTService.WorkOrderJsonDataReceived
        {
            add => WorkOrderJsonDataRecieved += value;
            remove => WorkOrderJsonDataRecieved -= value;
        }

        event EventHandler<WorkOrderPublishResultEventArgs> IIoTService.WorkOrderPublishResult
        {
            add => WorkOrderPublishResult += value;
            remove => WorkOrderPublishResult -= value;
        }

        event EventHandler IIoTService.ClientConnectionFailedEvent
        {
            add => ClientConnectionFailedEvent += value;
            remove => ClientConnectionFailedEvent -= value;
        }

        /// <summary>
        /// Certificate loading runs synchronously, so an unreadable certificate or key file throws
        /// from the constructor; the network work is only started here and finishes later.
        /// </summary>
        public IoTService()
        {
            _iotUtil = new IoTUtils();

            var helper = new X509Helper();
            _amazonCaCert = helper.GetX509Certificate(_iotUtil.GetAmazonCACertFilePath());
            _clientCert = helper.GetX509Certificate2(_iotUtil.GetCertificateFilePath(), _iotUtil.GetPrivateKeyFilePath());
            // Only queues CreateClient on the thread pool; IsConnected can still be false when the
            // constructor returns.
            ConnectToService();

            // The source is not stored, so this token is never cancelled; only CloseClient
            // swapping in a cancelled one stops reconnects. The first connect does not read it,
            // since it passes CancellationToken.None.
            var tokenSource = new CancellationTokenSource();
            _cancelConnectionToken = tokenSource.Token;
        }

        /// <summary>
        /// Builds and connects a fresh client. The options object built here is captured by the
        /// reconnect handler, so every later reconnect reuses the same endpoint, client ID and
        /// certificates.
        /// </summary>
        private async Task CreateClient()
        {
            _mqttClient = new MqttFactory().CreateMqttClient();
            _mqttClient.DisconnectedHandler = new MqttClientDisconnectedHandlerDelegate((e) => OnClientDisconnect(e));
            _mqttClient.ApplicationMessageReceivedHandler = new MqttApplicationMessageReceivedHandlerDelegate((e) => OnMqttClientApplicationMessageReceived(e));

            // Port comes from GetBrokerPort. Keep-alive is 10 seconds, and with clean session off
            // the broker keeps this client ID's session and subscriptions between connections,
            // which _hasSubscribed relies on.
            var mqttClientOptions = new MqttClientOptionsBuilder()
                .WithClientId(_iotUtil.GetClientId())
                .WithTcpServer(_iotUtil.GetClientEndpoint(), _iotUtil.GetBrokerPort())
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(10.0))
                .WithCleanSession(false)
                .WithTls(new MqttClientOptionsBuilderTlsParameters()
                {
                    AllowUntrustedCertificates = false,
                    UseTls = true,
                    // SerializedCert cannot be exported outside Windows; Cert and an unprotected
                    // Pfx carry the same certificates, the client's with its private key.
                    Certificates = new List<byte[]>()
                    {
                        _amazonCaCert.Export(X509ContentType.Cert),
                        _clientCert.Export(X509ContentType.Pfx, string.Empty)
                    },
                    CertificateValidationCallback = (X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors, IMqttClientOptions options) => { return IsServerCertificateTrusted(certificate, sslPolicyErrors); },
                    IgnoreCertificateChainErrors = false,
                    IgnoreCertificateRevocationErrors = true
                })
                .WithProtocolVersion(MqttProtocolVersion.V311)
                .Build();

            // MqttNetGlobalLogger is static, so this handler receives trace messages from every
            // MQTTnet client in the process, and each call of CreateClient adds one more
            // subscription.
            MqttNetGlobalLogger.LogMessagePublished += (object sender, MqttNetLogMessagePublishedEventArgs e) =>
                         DataLogger.Instance.Log("IOT:", e.TraceMessage.Message);

            // Each disconnect, including one caused by CloseClient, waits five seconds and makes
            // one reconnect attempt with the options above and the current _cancelConnectionToken.
            _mqttClient.UseDisconnectedHandler(async (e) =>
            {
                //wait a while before trying to reconnect
                await Task.Delay(TimeSpan.FromSeconds(5));

                try
                {
                    await _mqttClient.ConnectAsync(mqttClientOptions, _cancelConnectionToken);

                    // Subscribe only if no earlier connect managed it; otherwise the persistent
                    // session already carries the subscription.
                    if(IsConnected() && !_hasSubscribed)
                    {
                        await _mqttClient.SubscribeAsync(new TopicFilterBuilder()
                        .WithTopic(_iotUtil.GetIncomingTopicString())
                        .WithAtMostOnceQoS()
                        .Build());

                        _hasSubscribed = true;
                    }
                }
                catch
                {
                    // A failed attempt, including the cancellation after CloseClient, raises
                    // ClientConnectionFailedEvent when it has subscribers and is logged; no
                    // further attempt is scheduled from here.
                    if(ClientConnectionFailedEvent != null)
                    {
                        ClientConnectionFailedEvent(this, new EventArgs());
                    }
                    DataLogger.Instance.Log("IOT:", "failed to reconnect");
                }

            });

            // This first attempt cannot be cancelled; if it throws, the exception ends the task
            // started by ConnectToService and nothing is subscribed.
            await _mqttClient.ConnectAsync(mqttClientOptions, CancellationToken.None);

            if (IsConnected())
            {
                // Incoming messages use QoS 0 (at most once), so delivery of messages sent while
                // the client is disconnected is not guaranteed.
                await _mqttClient.SubscribeAsync(new TopicFilterBuilder()
                    .WithTopic(_iotUtil.GetIncomingTopicString())
                    .WithAtMostOnceQoS()
                    .Build());

                _hasSubscribed = true;
            }
        }

        /// <summary>
        /// Accepts the server if TLS reported no errors. If the only error is an untrusted chain,
        /// it rebuilds the chain with the configured CA in the extra store and accepts only when
        /// the chain's root has the CA's thumbprint. For example, a broker certificate issued under
        /// that CA on a machine whose store lacks the CA gives just RemoteCertificateChainErrors;
        /// the rebuild ends at the CA, the thumbprints match, and it returns true.
        /// </summary>
        private bool IsServerCertificateTrusted(X509Certificate certificate, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }

            // An equality test, not a flag test: a name mismatch combined with chain errors is a
            // different value and is rejected here.
            if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors || _amazonCaCert == null || certificate == null)
            {
                return false;
            }

            var caCert = new X509Certificate2(_amazonCaCert);
            var chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            // AllowUnknownCertificateAuthority lets Build succeed for a root missing from the
            // machine store; the thumbprint check below then pins the root to the configured CA.
            // Revocation is not checked, in line with IgnoreCertificateRevocationErrors in the TLS
            // options.
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
            chain.ChainPolicy.ExtraStore.Add(caCert);

            if (!chain.Build(new X509Certificate2(certificate)))
            {
                return false;
            }

            // The last chain element is the top of the chain, the root.
            var root = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;
            return root.Thumbprint == caCert.Thumbprint;
        }

        /// <summary>
        /// Checks internet reachability first, then publishes once to the outgoing topic at QoS 0
        /// without retain, and reports through WorkOrderPublishResult. A true result only means
        /// PublishAsync returned, not that the broker or any subscriber received the message.
        /// </summary>
        private async Task Publish(string msg)
        {
            try
            {
                // This makes a blocking HTTP request before every publish.
                if(!HasInternetConnection())
                {
                    DataLogger.Instance.Log("IOT:", "Publishing Failed, no internet connection");
                    FirePublishingResult(false);
                    return;
                }

                var message = new MqttApplicationMessageBuilder()
                    .WithTopic(_iotUtil.GetPublishingTopicString())
                    .WithPayload(msg)
                    .WithAtMostOnceQoS()
                    .WithRetainFlag(false)
                    .Build();

                // Throws if the client has not been created or is not connected, and the catch
                // then reports false.
                await _mqttClient.PublishAsync(message);

                FirePublishingResult(true);
            }
            catch(Exception)
            {
                DataLogger.Instance.Log("IOT:", "Publishing Failed");
                FirePublishingResult(false);
            }
        }

        /// <summary>
        /// Swaps in a cancelled token before disconnecting, so the reconnect attempt that the
        /// disconnect itself triggers fails at once rather than reopening the connection. Errors
        /// are swallowed, and _hasSubscribed keeps its value.
        /// </summary>
        private async Task CloseClient()
        {
            try
            {
                var tokenSource = new CancellationTokenSource();
                tokenSource.Cancel();
                _cancelConnectionToken = tokenSource.Token;

                await _mqttClient.UnsubscribeAsync(_iotUtil.GetIncomingTopicString());

                await _mqttClient.DisconnectAsync();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs for every message on any subscribed topic and passes the text on unparsed.
        /// </summary>
        private void OnMqttClientApplicationMessageReceived(MqttApplicationMessageReceivedEventArgs obj)
        {
            try
            {
                // The payload is decoded as UTF-8. A null payload
                // throws and is logged. Exceptions from subscribers are logged here too.
                var incomingMsg = new WorkOrderJsonDataRecievedEventArgs(Encoding.UTF8.GetString(obj.ApplicationMessage.Payload));

                WorkOrderJsonDataRecieved?.Invoke(this, incomingMsg);
            }
            catch(Exception ex)
            {
                DataLogger.Instance.Log("IOT:", $"Exception receiving message - {ex.Message}");
            }
        }

        private void OnClientDisconnect(MqttClientDisconnectedEventArgs obj)
        {
            DataLogger.Instance.Log("IOT:", "Client disconnected event handled");
        }

        public string GetSiteNumberFromStore()
        {
            return _iotUtil.GetSiteNumber();
        }

        /// <summary>
        /// Returns at once; disconnection finishes on a thread-pool task, possibly after the caller
        /// has moved on.
        /// </summary>
        public void ShutDown()
        {
            Task.Run(() => CloseClient());
        }

        /// <summary>
        /// Returns at once; the outcome arrives later through WorkOrderPublishResult on a
        /// thread-pool thread, and separate calls may publish concurrently.
        /// </summary>
        public void PublishWorkOrder(string msg)
        {
            Task.Run(() => Publish(msg));
        }

        /// <summary>
        /// False until CreateClient has assigned the client, and between a disconnect and a
        /// successful reconnect.
        /// </summary>
        public bool IsConnected()
        {
            return _mqttClient != null && _mqttClient.IsConnected;
        }

        public void ConnectToService()
        {
            try
            {
                // The catch only sees failures to queue the task; exceptions thrown inside
                // CreateClient stay on the returned task, which is not observed.
                Task.Run(() => CreateClient());
            }
            catch(Exception ex)
            {
                DataLogger.Instance.Log("IOT:", $"Exception connecting to service - {ex.Message}");
            }
        }

        /// <summary>
        /// Handlers run on the calling thread, so callers outside Publish can raise a result as
        /// well.
        /// </summary>
        public void FirePublishingResult(bool result)
        {
            WorkOrderPublishResult?.Invoke(this, new WorkOrderPublishResultEventArgs(result));
        }

        public bool HasInternetConnection()
        {
            return _iotUtil.CheckForInternetConnection();
        }

        /// <summary>
        /// Checks only that a path is configured and the file exists, not that it holds a readable
        /// certificate.
        /// </summary>
        public bool IsAmazonCACertificatePresent()
        {
            var path = _iotUtil.GetAmazonCACertFilePath();

            return !string.IsNullOrEmpty(path) && System.IO.File.Exists(path);
        }

        /// <summary>
        /// True only when both the key and certificate files exist and the endpoint, client ID,
        /// site number and topic prefix are non-empty; the CA certificate is checked separately by
        /// IsAmazonCACertificatePresent.
        /// </summary>
        public bool IsIxlarenConnectionConfigured()
        {
            var privateKey = _iotUtil.GetPrivateKeyFilePath();
            if(string.IsNullOrEmpty(privateKey) || !System.IO.File.Exists(privateKey))
            {
                return false;
            }

            var cert = _iotUtil.GetCertificateFilePath();
            if(string.IsNullOrEmpty(cert) || !System.IO.File.Exists(cert))
            {
                return false;
            }

            if(string.IsNullOrEmpty(_iotUtil.GetClientEndpoint()))
            {
                return false;
            }

            if(string.IsNullOrEmpty(_iotUtil.GetClientId()))
            {
                return false;
            }

            if(string.IsNullOrEmpty(_iotUtil.GetSiteNumber()))
            {
                return false;
            }

            if(string.IsNullOrEmpty(_iotUtil.GetTopicPrefix()))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Reads connection settings lazily from the HKLM subkey RegistryRoot and caches each one. A
    /// missing key or value makes the read throw, which is logged and becomes an empty string;
    /// because the cache stays empty, the next call reads the registry again, while a value once
    /// read is kept for the object's lifetime.
    /// </summary>
    public class IoTUtils
    {
        private string _topicPrefix;
        private string _siteNumber;
        private string _clientId;
        private string _clientEndpoint;
        private string _privateKeyPath;
        private string _certificatePath;
        private string _amazonCaCertPath;

        /// <summary>
        /// Relative path under HKEY_LOCAL_MACHINE; every getter opens this same subkey.
        /// </summary>
        protected const string RegistryRoot = @"Software\" + @"Elbenor" + @"\DataServers\Network\IXLAREN";
        private readonly Microsoft.Win32.RegistryKey _rkHklmKey = Microsoft.Win32.Registry.LocalMachine;

        public IoTUtils()
        {
            _topicPrefix = string.Empty;
            _siteNumber = string.Empty;
            _clientId = string.Empty;
            _clientEndpoint = string.Empty;
            _privateKeyPath = string.Empty;
            _certificatePath = string.Empty;
            _amazonCaCertPath = string.Empty;
        }

        public string GetPrivateKeyFilePath()
        {
            if (string.IsNullOrEmpty(_privateKeyPath))
            {
                try
                {
                    using (var rk = _rkHklmKey.OpenSubKey(RegistryRoot))
                    {
                        // OpenSubKey returns null for a missing key and GetValue returns null for
                        // a missing value; either makes this line throw into the catch below, and
                        // every getter here follows the same pattern.
                        _privateKeyPath = rk.GetValue("PrivateKeyPath").ToString();
                    }
                }
                catch (Exception)
                {
                    DataLogger.Instance.Log("IOT:", "Could not resolve private key file");
                    return string.Empty;
                }
            }

            return _privateKeyPath;
        }

        public string GetAmazonCACertFilePath()
        {
            if (string.IsNullOrEmpty(_amazonCaCertPath))
            {
                try
                {
                    using (var rk = _rkHklmKey.OpenSubKey(RegistryRoot))
                    {
                        _amazonCaCertPath = rk.GetValue("AmazonCACertificatePath").ToString();
                    }
                }
                catch (Exception)
                {
                    DataLogger.Instance.Log("IOT:", "Could not find AWS certificate key file");
                    return string.Empty;
                }
            }

            return _amazonCaCertPath;
        }

        public string GetCertificateFilePath()
        {
            if (string.IsNullOrEmpty(_certificatePath))
            {
                try
                {
                    using (var rk = _rkHklmKey.OpenSubKey(RegistryRoot))
                    {
                        _certificatePath = rk.GetValue("CertificatePath").ToString();
                    }
                }
                catch (Exception)
                {
                    DataLogger.Instance.Log("IOT:", "Could not find certificate file");
                    return string.Empty;
                }
            }

            return _certificatePath;
        }

        public string GetClientEndpoint()
        {
            if(string.IsNullOrEmpty(_clientEndpoint))
            {
                try
                {
                    using (var rk = _rkHklmKey.OpenSubKey(RegistryRoot))
                    {
                        _clientEndpoint = rk.GetValue("ClientEndPoint").ToString();
                    }
                }
                catch (Exception)
                {
                    DataLogger.Instance.Log("IOT:", "Could not find client end point");
                    return string.Empty;
                }
            }

            return _clientEndpoint;
        }

        public string GetClientId()
        {
            if (string.IsNullOrEmpty(_clientId))
            {
                try
                {
                    using (var rk = _rkHklmKey.OpenSubKey(RegistryRoot))
                    {
                        _clientId = rk.GetValue("ClientID").ToString();
                    }
                }
                catch (Exception)
                {
                    DataLogger.Instance.Log("IOT:", "Could not find client ID");
                    return string.Empty;
                }
            }

            return _clientId;
        }

        public string GetSiteNumber()
        {
            if (string.IsNullOrEmpty(_siteNumber))
            {
                try
                {
                    using (var rk = _rkHklmKey.OpenSubKey(RegistryRoot))
                    {
                        _siteNumber = rk.GetValue("SiteNumber").ToString();
                    }
                }
                catch (Exception)
                {
                    DataLogger.Instance.Log("IOT:", "Could not find site number");
                    return string.Empty;
                }
            }

            return _siteNumber;
        }

        public string GetTopicPrefix()
        {
            if (string.IsNullOrEmpty(_topicPrefix))
            {
                try
                {

                    using (var rk = _rkHklmKey.OpenSubKey(RegistryRoot))
                    {
                        _topicPrefix = rk.GetValue("TopicPrefix").ToString();
                    }
                }
                catch (Exception)
                {
                    DataLogger.Instance.Log("IOT:", "Could not find topic prefix");
                    return string.Empty;
                }
            }

            return _topicPrefix;
        }

        /// <summary>
        /// The usual MQTT-over-TLS port, fixed in code rather than read from the registry.
        /// </summary>
        public int GetBrokerPort()
        {
            return 8883;
        }

        /// <summary>
        /// Opens a response from the InternetCheckAddress app setting, or the fallback address when
        /// that setting is absent, and closes it without reading; any failure, such as DNS, a
        /// timeout or an HTTP error status, is logged and returns false.
        /// </summary>
        public bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                {
                    using (client.OpenRead(System.Configuration.ConfigurationManager.AppSettings["InternetCheckAddress"] ?? "http://www.google.com"))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                DataLogger.Instance.Log("IOT:", $"Exception checking for internet connection : {ex.Message}");
                return false;
            }
        }

        public string GetIncomingTopicString()
        {
            // For example, prefix "ixlaren" and site "1234" give "ixlaren/in/1234". Empty settings give
            // "/in/".
            return $"{GetTopicPrefix()}/in/{GetSiteNumber()}";
        }

        public string GetPublishingTopicString()
        {
            // For example, prefix "ixlaren" and site "1234" give "ixlaren/out/1234".
            return $"{GetTopicPrefix()}/out/{GetSiteNumber()}";
        }
    }

    /// <summary>
    /// Carries the outcome raised by Publish or FirePublishingResult.
    /// </summary>
    public class WorkOrderPublishResultEventArgs : EventArgs
    {
        public WorkOrderPublishResultEventArgs(bool result)
        {
            Result = result;
        }

        public bool Result { get; }
    }

    /// <summary>
    /// Carries the payload text as decoded, before any JSON parsing.
    /// </summary>
    public class WorkOrderJsonDataRecievedEventArgs : EventArgs
    {
        private readonly string _jsonData;

        public WorkOrderJsonDataRecievedEventArgs(string jsonData)
        {
            _jsonData = jsonData;
        }

        public string JsonData => _jsonData;
    }
}
