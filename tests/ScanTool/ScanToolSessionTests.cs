/*
 * Runs H8Model sessions against a Python stub scan tool started as a child process. The stub's
 * port is a temp path, and the test waits until that path exists. Results are then awaited by
 * polling model state or flags set by model events. One test starts the session in a separate
 * domain whose configuration names the port; the others pass the port to Start. Each session test
 * removes its event handlers and kills the stub in finally. The last two tests parse payload bytes
 * directly, without a tool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
using Xunit;

namespace Tests.ScanTool
{
    public class ScanToolSessionTests
    {
        /// <summary>Starts stubs/ScanTool/scantool.py with its port linked at the returned path.</summary>
        internal static Process StartTool(string port, string mode = "")
        {
            string dir = ProgramDomain.Bin;
            while (!File.Exists(Path.Combine(dir, "stubs", "ScanTool", "scantool.py")))
                dir = Path.GetDirectoryName(dir);
            // The port and the mode go as separate arguments; an empty mode only adds a trailing
            // space.
            Process tool = Process.Start(new ProcessStartInfo("python3", Path.Combine(dir, "stubs", "ScanTool", "scantool.py") + " " + port + " " + mode) { UseShellExecute = false });
            for (int i = 0; i < 50 && !File.Exists(port); i++) Thread.Sleep(100);
            return tool;
        }

        /// <summary>
        /// Polls every 100 ms up to 200 times (about 20 s), then returns one last evaluation, so a
        /// condition met at the very end still counts as true.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        /// <summary>Runs StartSync in a domain whose config names the tool's port, as a program's would.</summary>
        public class StartWithPortSetting : MarshalByRefObject
        {
            /// <summary>
            /// StartSync is given no port; it must find it in the domain's configuration. The
            /// session must answer within 10 s, and the menu is copied to an array before Stop.
            /// </summary>
            public string[] Run()
            {
                H8Model model = H8Model.CreateInstance(ConnectionType.RS232);
                Stopwatch watch = Stopwatch.StartNew();
                Assert.Null(model.StartSync());
                Assert.True(watch.ElapsedMilliseconds < 10000, "session not initialised");
                // The wait's result is not asserted here; the caller checks the returned menu
                // instead.
                WaitFor(() => model.OmiScanList.Count == 3);
                string[] menu = model.OmiScanList.ToArray();
                Assert.Null(model.Stop());
                return menu;
            }
        }

        [Fact]
        public void SessionInitialisesAndReceivesTheToolMenu()
        {
            string port = Path.Combine(Path.GetTempPath(), "scantool-" + Guid.NewGuid().ToString("N"));
            Process tool = StartTool(port);
            try
            {
                // StartWithPortSetting derives from MarshalByRefObject, so Run executes inside the
                // configured domain and only the string array comes back.
                Assert.Equal(new[] { "EOBD", "Engine", "Transmission" }, ProgramDomain.Run(
                    "<configuration><appSettings><add key=\"ScanToolPort\" value=\"" + port + "\" /></appSettings></configuration>",
                    (StartWithPortSetting session) => session.Run()));
            }
            finally
            {
                // The stub is killed even when an assert fails, so it cannot outlive the test.
                tool.Kill();
            }
        }

        [Fact]
        public void RecordedMessageStreamIsReplayed()
        {
            string port = Path.Combine(Path.GetTempPath(), "scantool-" + Guid.NewGuid().ToString("N"));
            Process tool = StartTool(port, "stream");
            H8Model model = H8Model.CreateInstance(ConnectionType.RS232);
            bool captured = false, replayed = false;
            // captured becomes true only when a single event has both Loading and
            // StreamingComplete set. replayed becomes true when any event has PlayingBack set.
            // Using |= keeps each flag true once it is set.
            EventHandler<MSGStreamEventArgs> onStream = (s, e) => { captured |= e.Loading && e.StreamingComplete; replayed |= e.PlayingBack; };
            model._MSGStream += onStream;
            try
            {
                Assert.Null(model.Start(status => { }, port));
                // The "Recorded" menu entry appearing marks the replayed stream as processed, and
                // only after that are the two flags checked.
                Assert.True(WaitFor(() => model.OmiScanList.Contains("Recorded")), "stream not replayed");
                Assert.True(captured);
                Assert.True(replayed);
                Assert.Null(model.Stop());
            }
            finally
            {
                model._MSGStream -= onStream;
                tool.Kill();
            }
        }

        [Fact]
        public void FaultsAndLiveDataAreReadThroughTheEcuMenu()
        {
            string port = Path.Combine(Path.GetTempPath(), "scantool-" + Guid.NewGuid().ToString("N"));
            Process tool = StartTool(port);
            H8Model model = H8Model.CreateInstance(ConnectionType.RS232);
            List<FaultType> faults = null;
            LiveDataReading reading = null;
            // Each handler keeps the latest list or reading; null means nothing has arrived yet.
            EventHandler<OmiScanFaultCodesEventArgs> onFaults = (s, e) => faults = e.DTCList;
            EventHandler<LiveDataEventArgs> onLiveData = (s, e) => reading = e.Item.Reading;
            model._dtcListReceived += onFaults;
            model._liveDataReceived += onLiveData;
            try
            {
                Assert.Null(model.Start(status => { }, port));
                // The steps must run in this order: vehicle selection, then the Engine menu entry,
                // then waiting for the ECU and its fault menu, and only then reading faults.
                model.VehicleSelectionInitialise();
                Assert.True(WaitFor(() => model.OmiScanList.Contains("Engine")), "no vehicle menu");
                model.OmiScanListItemSelect("Engine");
                Assert.True(WaitFor(() => model.EcuSelected && model.FaultsReadMenuAvailable), "no ECU menu");

                model.FaultInitialise();
                model.ReadFaults();
                Assert.True(WaitFor(() => faults != null), "no faults");
                // The first fault code of each fault is expected with a dash after its letter.
                Assert.Equal(new[] { "P-0100", "P-0301" }, faults.Select(f => f.FaultCodes[0]));
                Assert.Equal(new[] { "Mass air flow circuit", "Cylinder 1 misfire detected" }, faults.Select(f => f.FaultText));

                model.LiveDataInitialize();
                Assert.True(WaitFor(() => model.AvailableLiveDataItems.Count == 3), "no live data items");
                // Only the battery voltage item is selected, so the one reading caught is that
                // item's.
                model.LiveDataSelect(model.AvailableLiveDataItems.Where(i => i.Title == "Battery voltage").ToList());
                model.LiveDataStart();
                Assert.True(WaitFor(() => reading != null), "no live data");
                Assert.Equal("V", reading.Units);
                // Parsing uses the invariant culture because the value is expected to carry a
                // decimal point.
                Assert.InRange(double.Parse(reading.Value, System.Globalization.CultureInfo.InvariantCulture), 13.8, 14.0);
                Assert.Null(model.Stop());
            }
            finally
            {
                model._dtcListReceived -= onFaults;
                model._liveDataReceived -= onLiveData;
                tool.Kill();
            }
        }

        [Fact]
        public void LiveDataValueKeepsItsDecimalPointUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so this checks that Value keeps the point
            // regardless of the thread culture.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // Six bytes come before the ASCII text. The expected Value "12.5" drops the
                // trailing zero of "12.50", and Units is the part after the space.
                var bytes = new List<byte> { 0, 0, 1, 0, 5, 0 };
                bytes.AddRange(System.Text.Encoding.ASCII.GetBytes("12.50 kPa"));
                var reading = new LiveDataReading(bytes);
                Assert.Equal("12.5", reading.Value);
                Assert.Equal("kPa", reading.Units);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FreezeFrameFaultShowsItsModuleAndBcdCode()
        {
            // The test expects CMid to be the first byte (0x12) and FrameNumber the second (3).
            // The BCD code "0233" reads as the last byte, 0x02, followed by the third byte, 0x33.
            var dtc = new Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types.OmiScanDtc(
                Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types.OmiScanDataFormat.FREEZE_FRAME_DTC,
                new List<byte> { 0x12, 0x03, 0x33, 0x02 });
            FaultInformation fault = FaultInformation.Parse(dtc);
            Assert.Equal(0x12, fault.CMid);
            Assert.Equal(3, fault.FrameNumber);
            Assert.Equal("0233", new FaultType(fault, FaultDisplayType.BCD).FaultCodes[0]);
        }
    }
}
