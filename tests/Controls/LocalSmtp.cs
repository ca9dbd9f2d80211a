/*
 * Starts a throwaway SMTP sink for the mail tests and builds application domains whose
 * configuration sends mail through it. The constructor makes a unique mail folder, borrows a free
 * loopback port, and writes a Python script beside the folder. It runs the script, then polls the
 * port until it accepts connections. The script saves each message under a temporary name and
 * renames it to a numbered .eml file, so Mails only picks up finished files. Dispose closes the
 * child's standard input, which ends the script, then deletes the folder with its messages.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests.Controls
{
    /// <summary>
    /// A local SMTP server on 127.0.0.1 (Python 3.11's smtpd) that stores each mail it gets as a
    /// file, and an application domain whose configuration points the mail settings at it.
    /// </summary>
    public sealed class LocalSmtp : IDisposable
    {
        private const string Server = @"import smtpd, asyncore, sys, os, threading
threading.Thread(target=lambda: (sys.stdin.read(), os._exit(0)), daemon=True).start()
class Sink(smtpd.SMTPServer):
    def process_message(self, peer, mailfrom, rcpttos, data, **kw):
        name = os.path.join(sys.argv[2], '%d.eml' % len(os.listdir(sys.argv[2])))
        open(name + '.tmp', 'wb').write(data if isinstance(data, bytes) else data.encode())
        os.rename(name + '.tmp', name)
Sink(('127.0.0.1', int(sys.argv[1])), None)
asyncore.loop()";

        private readonly Process _process;
        public readonly string MailDir = Path.Combine(Path.GetTempPath(), "threeg-smtp-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;

        public LocalSmtp()
        {
            Directory.CreateDirectory(MailDir);
            // Binding port 0 lets the system choose a free loopback port; the listener is stopped
            // straight away so the script can bind that same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The ".." puts the script in the temp folder beside the mail folder, so Dispose's
            // recursive delete leaves it, and every instance overwrites the same script file.
            var script = Path.Combine(MailDir, "..", "threeg-smtp-sink.py");
            File.WriteAllText(script, Server);
            _process = Process.Start(new ProcessStartInfo("python3", "-W ignore \"" + script + "\" " + Port + " \"" + MailDir + "\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true });
            // Tries up to 50 connects 100 ms apart, about five seconds; the first one that
            // succeeds returns from the constructor, and if none does the constructor simply ends.
            for (int i = 0; i < 50; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) return; } catch (SocketException) { Thread.Sleep(100); }
            }
        }

        /// <summary>
        /// Reads the full text of every finished message; the order is whatever Directory.GetFiles
        /// returns, not the file numbering.
        /// </summary>
        public string[] Mails { get { return Array.ConvertAll(Directory.GetFiles(MailDir, "*.eml"), File.ReadAllText); } }

        /// <summary>An application domain whose app settings name this server and the support address.</summary>
        public AppDomain ConfiguredDomain(string name)
        {
            var config = Path.Combine(MailDir, name + ".config");
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"SmtpServer\" value=\"127.0.0.1\"/><add key=\"SMTPUserName\" value=\"workshop\"/><add key=\"SMTPPassword\" value=\"workshop\"/>" +
                "<add key=\"SupportEmailAddress\" value=\"support@workshop.test\"/></appSettings>" +
                "<system.net><mailSettings><smtp><network host=\"127.0.0.1\" port=\"" + Port + "\"/></smtp></mailSettings></system.net></configuration>");
            // The new domain loads assemblies from ProgramDomain.Bin and reads the config file
            // just written, so mail code run inside it finds the sink's host and port in the
            // system.net settings.
            var setup = new AppDomainSetup { ApplicationBase = ProgramDomain.Bin, ConfigurationFile = config };
            return AppDomain.CreateDomain(name, null, setup);
        }

        public void Dispose()
        {
            _process.StandardInput.Close(); // the server exits when its input closes
            // Waits at most five seconds for the script to end before the folder is deleted.
            _process.WaitForExit(5000);
            Directory.Delete(MailDir, true);
        }
    }
}
