using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using TorveDor;
using Xunit;

namespace Tests.TorveDor
{
    /// <summary>
    /// Runs bin/TorveDor.exe as a user would and talks to it over TCP. The broker, its certificates,
    /// the internet-check HTTP server and the IXLAREN registry values come from
    /// TorveDor/setup/broker.sh, which this starts and StopBroker ends (needs mosquitto,
    /// mosquitto-clients, openssl).
    /// </summary>
    public sealed class TorveDorServer : IDisposable
    {
        public const string BrokerDir = "/tmp/torvedor-broker";
        static readonly string Bin = Path.GetDirectoryName(typeof(TorveDorServer).Assembly.Location);

        readonly Process _process;

        public static int Port => new TorveDorConfigurationAccess().TcpIpPort;

        public static void SetUpBroker()
        {
            Run("bash", Path.Combine(Bin, "..", "TorveDor", "setup", "broker.sh"));
        }

        /// <summary>Stops the broker and the HTTP server broker.sh started (by its own pid files).</summary>
        public static void StopBroker()
        {
            foreach (string file in new[] { "mosquitto.pid", "http.pid" })
            {
                string path = Path.Combine(BrokerDir, file);
                try { Process.GetProcessById(int.Parse(File.ReadAllText(path))).Kill(); }
                catch (ArgumentException) { } // already ended
                File.Delete(path);
            }
        }

        public TorveDorServer(bool noAutoShutdown)
        {
            _process = Process.Start(new ProcessStartInfo("mono", "TorveDor.exe" + (noAutoShutdown ? " -na" : ""))
            {
                WorkingDirectory = Bin,
                UseShellExecute = false
            });
            for (int i = 0; i < 100 && !Listening; i++)
                Thread.Sleep(100);
        }

        public static bool Listening
        {
            get
            {
                try { using (new TcpClient("127.0.0.1", Port)) return true; }
                catch (SocketException) { return false; }
            }
        }

        public bool Exited(int milliseconds) => _process.WaitForExit(milliseconds);

        /// <summary>Sends the lines on one connection and reads the given number of reply lines.</summary>
        public static List<string> Send(int replies, params string[] lines) =>
            OBDPassThruServer.OBDPassThruServerProcess.SendTo(Port, replies, lines);

        /// <summary>The second reply line of a command that answers "NAME: OK" first.</summary>
        public static string Ask(string command) => Send(2, command)[1];

        public static void Mqtt(string tool, string arguments) =>
            Run(tool, $"-h 127.0.0.1 -p 8883 --cafile {BrokerDir}/ca.pem --cert {BrokerDir}/client.pem --key {BrokerDir}/client.key {arguments}");

        public static string Run(string file, string arguments)
        {
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException($"{file} {arguments} exited with {process.ExitCode}");
                return output;
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
        }
    }
}
