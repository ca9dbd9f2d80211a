/*
 * Tests the battery monitor's charge-state form, its charger connection and its single-instance
 * start. The first test feeds raw charger status lines to the form and checks the shown values,
 * the tray balloon text and the comma-separated log. The second runs a one-shot TCP server on a
 * free loopback port that sends a garbled reply, then a good reply, and then closes the
 * connection. The third holds the program's named mutex, so Main finds an instance already running
 * and must return quickly. Non-public members are reached by reflection, and the first test turns
 * on a static logging flag that it turns off again afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BatteryMonitor;
using BatteryMonitor.Properties;
using Xunit;

namespace Tests.BatteryMonitor
{
    public class ChargeStateFormTests
    {
        /// <summary>
        /// Looked up by name in the form's assembly, because the tests reach its non-public static
        /// field and its Main through reflection.
        /// </summary>
        static readonly Type ProgramType = typeof(ChargeStateForm).Assembly.GetType("BatteryMonitor.Program");

        /// <summary>
        /// Searches nested controls too; a name that is missing gives an empty array, so the [0]
        /// throws instead of returning null.
        /// </summary>
        static string Shown(Form form, string name) => form.Controls.Find(name, true)[0].Text;

        [Fact]
        public void ReadingsShowRaiseBalloonsAndAreLogged()
        {
            FieldInfo logData = ProgramType.GetField("logData", BindingFlags.NonPublic | BindingFlags.Static);
            // The flag is static and process-wide, so the finally block sets it back to false even
            // when an assertion fails.
            logData.SetValue(null, true);
            try
            {
                using (var form = new ChargeStateForm())
                {
                    // Starts with no log file, so the three readings below give exactly three
                    // lines.
                    File.Delete(form.LogFile);
                    var notifyIcon = (NotifyIcon)typeof(ChargeStateForm).GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    form.ShowReading(new ChargeState("500 1000 400 500 77 131"));
                    Assert.Equal("26.9", Shown(form, "voltageValue"));
                    Assert.Equal(Resources.FastCharge, Shown(form, "stateValue"));
                    Assert.Equal(Resources.NotOk, Shown(form, "contactValue"));
                    Assert.Equal(Resources.baloonTextBad, notifyIcon.BalloonTipText);
                    // On the same scale, 240 and 150 raw give 21.7 V and 19.9 V, which raise the
                    // warning balloon and then the critical one.
                    form.ShowReading(new ChargeState("240 0 400 0 0 0"));
                    Assert.Equal(Resources.baloonTextWarningBattery, notifyIcon.BalloonTipText);
                    form.ShowReading(new ChargeState("150 0 400 0 0 0"));
                    Assert.Equal(Resources.baloonTextCriticalBattery, notifyIcon.BalloonTipText);
                    string[] log = File.ReadAllLines(form.LogFile);
                    Assert.Equal(3, log.Length);
                    Assert.EndsWith(",3,True", log[0]);
                    notifyIcon.Visible = false;
                    File.Delete(form.LogFile);
                }
            }
            finally
            {
                logData.SetValue(null, false);
            }
        }

        [Fact]
        public void GarbledReplyIsSkippedAndLostChargerThrows()
        {
            // Port 0 lets the system pick a free port, which the next line reads back.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    foreach (var reply in new[] { "5#0 10\r\n", "500 1000 400 500 77 3\r\n" })
                    {
                        // Two bytes of each request are consumed before each reply; after the
                        // second reply the connection closes and the listener stops.
                        stream.ReadByte();
                        stream.ReadByte();
                        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(reply);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                listener.Stop();
            }).Start();
            using (var link = new ChargerLink("127.0.0.1:" + port))
            {
                // The garbled first reply gives null rather than an exception, the next request
                // gets the well-formed line, and the third finds the connection closed.
                Assert.Null(link.RequestStatus());
                Assert.Equal("500 1000 400 500 77 3", link.RequestStatus());
                Assert.ThrowsAny<IOException>(() => link.RequestStatus());
            }
        }

        [Fact]
        public void SecondStartExitsAtOnce()
        {
            bool first;
            // Holding this named mutex makes Main find a running instance, so Main, run on its own
            // thread, must return within five seconds.
            using (new Mutex(false, "ElbenorBatteryMonitorMutex", out first))
            {
                var main = ProgramType.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                var run = new Thread(() => main.Invoke(null, new object[] { new string[0] }));
                run.Start();
                Assert.True(run.Join(5000));
            }
        }
    }
}
