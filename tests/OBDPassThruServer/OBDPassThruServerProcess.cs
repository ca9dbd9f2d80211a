using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Tests.OBDPassThruServer
{
    /// <summary>
    /// Runs alone: it writes the registry values the server reads (as
    /// Elbenor.Dataservers.OBDPassThruServer/setup/register-eobd.sh does) for the J2534 stand-in.
    /// </summary>
    [CollectionDefinition(nameof(OBDPassThruServerProcess), DisableParallelization = true)]
    public class OBDPassThruServerCollection { }

    /// <summary>
    /// Runs bin/OBDPassThruServer.exe as a user would and talks to it over TCP on 127.0.0.1:1650.
    /// </summary>
    public sealed class OBDPassThruServerProcess : IDisposable
    {
        public const int Port = 1650;
        static readonly string Bin = Path.GetDirectoryName(typeof(OBDPassThruServerProcess).Assembly.Location);
        readonly Process _process;

        public OBDPassThruServerProcess(bool noAutoShutdown)
        {
            Register();
            _process = Process.Start(new ProcessStartInfo("mono", "OBDPassThruServer.exe" + (noAutoShutdown ? " -na" : ""))
            {
                WorkingDirectory = Bin,
                UseShellExecute = false
            });
            for (int i = 0; i < 150 && !Listening; i++)
                Thread.Sleep(100);
        }

        static void Register()
        {
            const string id = "Continental DAD-C1";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PassThruSupport.04.04\" + id))
            {
                key.SetValue("Name", "SimPassThru");
                key.SetValue("Vendor", "Simulated");
                key.SetValue("Version", "DashOne");
                key.SetValue("FunctionLibrary", Path.Combine(Bin, "libj2534.so"));
                key.SetValue("ConfigApplication", string.Empty);
                foreach (string protocol in new[] { "CAN", "ISO15765", "ISO9141", "ISO14230" })
                    key.SetValue(protocol, 1);
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Elbenor\Platform\EOBD"))
                key.SetValue("PassThruRegistry", id);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Elbenor\Platform\System"))
                key.SetValue("SelectedLanguage", "EN");
        }

        /// <summary>
        /// Looked up in the kernel's socket table (state 0A: listening) without connecting: a
        /// client that leaves starts the idle shutdown.
        /// </summary>
        public static bool Listening =>
            File.ReadAllLines("/proc/net/tcp").Skip(1).Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Any(fields => fields[1].EndsWith(":" + Port.ToString("X4")) && fields[3] == "0A");

        public bool Exited(int milliseconds) => _process.WaitForExit(milliseconds);

        /// <summary>Sends the lines on one connection and reads the given number of reply lines.</summary>
        public static List<string> Send(int replies, params string[] lines) => SendTo(Port, replies, lines);

        /// <summary>Sends the lines to a dataserver on the given port (TorveDor's too) and reads the reply lines.</summary>
        public static List<string> SendTo(int port, int replies, params string[] lines)
        {
            var got = new List<string>();
            using (var client = new TcpClient("127.0.0.1", port))
            {
                client.ReceiveTimeout = 20000;
                var stream = client.GetStream();
                var writer = new StreamWriter(stream) { AutoFlush = true };
                var reader = new StreamReader(stream);
                foreach (var line in lines)
                    writer.Write(line + "\r\n");
                while (got.Count < replies)
                {
                    string reply = reader.ReadLine();
                    if (reply == null) break;
                    got.Add(reply);
                }
            }
            return got;
        }

        /// <summary>The reply line after "NAME: OK".</summary>
        public static string Ask(string command) => Send(2, command).Last();

        public void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
        }
    }
}
