/*
 * Drives a running pass-thru server over its line-based TCP protocol, with one connection per
 * command through Ask and Send. The Steps helpers bring a session to host, comms or live-data
 * state, asserting each reply on the way. Until polls a status command while a background job
 * finishes. The job tests share one server started with -na through a class fixture, and each
 * begins with INIT. The shutdown tests start their own servers. All classes sit in one collection
 * with parallel runs turned off, so only one server uses the port at a time.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xunit;
using static Tests.OBDPassThruServer.OBDPassThruServerProcess;

namespace Tests.OBDPassThruServer
{
    /// <summary>The steps every job starts from, each checked: pass-thru open, EOBD system, comms.</summary>
    internal static class Steps
    {
        /// <summary>
        /// INIT answers with three lines on a single connection, OK then PENDING then HOST, so Send
        /// reads exactly three.
        /// </summary>
        public static void ToHost() => Assert.Equal(new[] { "INIT: OK", "INIT: PENDING", "INIT: HOST" }, Send(3, "INIT"));

        public static void ToComm()
        {
            ToHost();
            Assert.Equal("RUN: STARTED", Ask("RUN"));
            Assert.Equal("STARTCOMMS: ACCEPTED", Ask("STARTCOMMS"));
            // Comms comes up in the background, so MODE is polled until it reports COMM.
            Until("MODE", "MODE: COMM");
        }

        public static void ToLive()
        {
            ToComm();
            Assert.Equal("STARTLIVE: ACCEPTED", Ask("STARTLIVE"));
        }

        /// <summary>Asks until the answer comes (background jobs), for at most 20 s.</summary>
        public static void Until(string command, string answer)
        {
            var watch = Stopwatch.StartNew();
            string got;
            // Polls every 200 ms. After 20 s the loop stops and the last answer is asserted, so a
            // timeout fails showing the actual reply.
            while ((got = Ask(command)) != answer && watch.ElapsedMilliseconds < 20000)
                Thread.Sleep(200);
            Assert.Equal(answer, got);
        }
    }

    /// <summary>One server (-na) for the jobs; each job starts with INIT, a new ignition cycle of the simulated car.</summary>
    public sealed class RunningServer : System.IDisposable
    {
        /// <summary>
        /// With -na the server stays up between connections, which matters because each Ask opens
        /// and closes its own connection.
        /// </summary>
        readonly OBDPassThruServerProcess _server = new OBDPassThruServerProcess(true);
        public void Dispose() => _server.Dispose();
    }

    [Collection(nameof(OBDPassThruServerProcess))]
    public class OBDPassThruServerJobTests : IClassFixture<RunningServer>
    {
        /// <summary>
        /// Asking for the fixture makes xUnit create one server for all tests in this class and
        /// dispose it after they finish.
        /// </summary>
        public OBDPassThruServerJobTests(RunningServer server) { }

        [Fact]
        public void ASessionGoesFromInitToCommsAndBack()
        {
            Steps.ToHost();
            Assert.Equal("RUN: STARTED", Ask("RUN"));
            // After RUN and before comms, MODE reports VAPP.
            Assert.Equal("MODE: VAPP", Ask("MODE"));
            Assert.Equal("STARTCOMMS: ACCEPTED", Ask("STARTCOMMS"));
            Steps.Until("MODE2", "MODE2: COMM");
            Assert.Equal("COMMSTATUS: ONLINE", Ask("COMMSTATUS"));
            Assert.Equal("STOPCOMMS: ACCEPTED", Ask("STOPCOMMS"));
            // Stopping comms takes the mode back to INIT, not to HOST.
            Assert.Equal("MODE: INIT", Ask("MODE"));
        }

        [Fact]
        public void TheInterfaceIsIdentified()
        {
            Steps.ToHost();
            Assert.Equal("IDENT: DATA: SimPassThru", Ask("IDENT"));
            Assert.StartsWith("VERSION: DATA: ID: 027 VER: ", Ask("VERSION"));
            Assert.Matches(@"^SERIAL: VER: \S.* BD: 2 CUST 1 SN: \?+$", Ask("SERIAL"));
            // The protocol is unknown until comms is up; afterwards it reads ISO15765 at 500000.
            Assert.Equal("INTERFACE: UNKNOWN", Ask("INTERFACE"));
            Steps.ToComm();
            Assert.Equal("INTERFACE: ISO15765 500000", Ask("INTERFACE"));
        }

        [Fact]
        public void LiveAndFreezeFrameValuesComeFromTheEcu()
        {
            Steps.ToLive();
            Assert.Equal("LIVECONFIG: LiveItems: 21 FreezeItems: 13 FreezeFrame: Y ECUMode: M", Ask("LIVECONFIG"));
            Assert.Equal("LIVESTATUS: DATA: STATUS: COMPLETE MODE: ENHANCED", Ask("LIVESTATUS"));
            Assert.Matches(@"^LIVEDATA: DATA: TEXTID: 0 IDX: 5 CH: Y PID: 0C ECU: 01 RESP: 01 VALUE: \d+rpm DESC: Engine speed$", Ask("LIVEDATA?ecu=1&id=5"));
            // One OK line, 21 live items and a DONE line make 23 lines, so DONE sits at index 22.
            var snap = Send(23, "LIVESNAP?ecu=1");
            Assert.Equal("LIVESNAP: DONE", snap[22]);
            Assert.Contains("LIVESNAP DATA: TEXTID: 0 IDX: 13 CH: N PID: 1C ECU: 01 RESP: 01 VALUE: 6 DESC: OBD requirements the vehicle is designed to", snap);
            // Likewise one OK line, 13 freeze items and DONE make 15, with DONE at index 14.
            var freeze = Send(15, "FREEZESNAP?ecu=1");
            // Freeze-frame lines write the ECU as 1 while live lines write 01, and this value is
            // fixed at 2100rpm.
            Assert.Contains("FREEZESNAP DATA: TEXTID: 0 IDX: 3 CH: N PID: 0C ECU: 1 RESP: 01 VALUE: 2100rpm DESC: Engine speed", freeze);
            Assert.Equal("FREEZESNAP: DONE", freeze[14]);
            // The live RPM varies, so only a four-digit value from 0600 to 0999 is required.
            Assert.Matches(@"^RPM: DATA: 0[6-9]\d\d$", Ask("RPM"));
            Assert.Equal("TEMP: DATA: NOTSUPPORTED", Ask("TEMP?source=oil"));
            // Oil temperature is not offered, so "any" reports coolant.
            Assert.Matches(@"^TEMP: DATA: \d+ SOURCE: COOLANT$", Ask("TEMP?source=any"));
            Assert.Equal("OBDSUP: DATA: ECU: 01 RESP: 01 VALUE: EOBD", Ask("OBDSUP?ecu=1"));
            Assert.Equal("STOPLIVE: ACCEPTED", Ask("STOPLIVE"));
            Assert.Equal("MODE: COMM", Ask("MODE"));
        }

        [Fact]
        public void OxygenSensorsAreLocatedAndRead()
        {
            Steps.ToLive();
            Assert.Equal("O2SLOC: DATA: B1: VS-- B2: ---- B3: ---- B4: ----", Ask("O2SLOC"));
            Assert.Matches(@"^O2S: DATA: BANK: 1 SENSOR: 2 VALUE: 0\.(7|69\d*)V STF: 0%$", Ask("O2S?bank=1&sensor=2"));
            Assert.Matches(@"^O2SWR: DATA: BANK: 1 SENSOR: 1 EQ: [\d.]+ VALUE: [\d.]+V$", Ask("O2SWR?bank=1&sensor=1"));
            // Sensor 1 on bank 1 reads through O2SWR, while the plain O2S query fails for it.
            Assert.Equal("O2S: FAILED", Ask("O2S?bank=1&sensor=1"));
        }

        [Fact]
        public void MonitorStatusGivesTheMilAndCodeCount()
        {
            Steps.ToLive();
            // With codes stored, the reply reports two codes and the MIL on; after clearing, the
            // same reply shows zeros and its value ends in 0 instead of 1.
            Assert.Equal("MONITORSTATUS: DATA: ECU: 01 RESP: 01 DTC: 2 MIL: 1 VALUE: 0x76501", Ask("MONITORSTATUS"));
        }

        [Fact]
        public void TestResultsAreListedAndRead()
        {
            Steps.ToComm();
            Assert.Equal("RESCONFIG: ResultItems: 3", Ask("RESCONFIG"));
            // The double spaces after MIN and MAX are part of the reply format.
            Assert.StartsWith("RESULTS: DATA: 150 count TID: 80 CID: 21 MIN: 0  MAX: 100  ECU: 2024 MODE: 6 TEXT: ", Ask("RESULTS?id=3"));
        }

        [Fact]
        public void EcuInformationIsListedAndRead()
        {
            Steps.ToComm();
            Assert.Equal("INFOCONFIG: DATA: 4", Ask("INFOCONFIG"));
            Assert.Equal("INFO: DATA: TEXTID: IDENT_VIN ECU: 01 VALUE: 1BR1N3TRA0S101234 DESC: Vehicle identification number", Ask("INFO?id=4"));
        }

        [Fact]
        public void CommandsOutOfOrderOrWithoutParametersFail()
        {
            Steps.ToHost();
            // Without RUN, both starts fail and the mode stays HOST.
            Assert.Equal("STARTCOMMS: FAILED", Ask("STARTCOMMS"));
            Assert.Equal("STARTLIVE: FAILED", Ask("STARTLIVE"));
            Assert.Equal("MODE: HOST", Ask("MODE"));
            // FAULTCODE with no id reports missing parameters, while an unsupported value such as
            // exhaust reports PARAMERROR.
            Assert.Equal("FAULTCODE: MISSINGPARAMETERS", Ask("FAULTCODE"));
            Assert.Equal("TEMP: PARAMERROR", Ask("TEMP?source=exhaust"));
        }

        [Fact]
        public void StoredPendingAndPermanentCodesAreReadThenCleared()
        {
            Steps.ToComm();
            Assert.Equal("READCODES: ACCEPTED", Ask("READCODES"));
            Steps.Until("CODESTATUS", "CODESTATUS: COMPLETE");
            // Four codes are listed; ids 1 and 4 carry the same code 768 with different suffix
            // marks.
            Assert.Equal("CODECOUNT: DATA: 4", Ask("CODECOUNT"));
            Assert.Equal("FAULTCODE: DATA: ECU: 2024 CODE: 768 PFX: P SFX: FMT: 1 AFS: 0 STS: 00 TEXTID: 0 DESC: Random/multiple cylinder misfire detected", Ask("FAULTCODE?id=1"));
            Assert.Equal("FAULTCODE: DATA: ECU: 2024 CODE: 1056 PFX: P SFX: + FMT: 1 AFS: 0 STS: 00 TEXTID: 0 DESC: Catalyst system efficiency below threshold (bank 1)", Ask("FAULTCODE?id=3"));
            Assert.Equal("FAULTCODE: DATA: ECU: 2024 CODE: 768 PFX: P SFX: # FMT: 1 AFS: 0 STS: 00 TEXTID: 0 DESC: Random/multiple cylinder misfire detected", Ask("FAULTCODE?id=4"));
            // Ids run 1 to 4, so id 5 is refused.
            Assert.Equal("FAULTCODE: PARAMERROR", Ask("FAULTCODE?id=5"));

            Assert.Equal("CLEARCODES: ACCEPTED", Ask("CLEARCODES"));
            Steps.Until("CLEARSTATUS", "CLEARSTATUS: COMPLETE");
            Assert.Equal("READCODES: ACCEPTED", Ask("READCODES"));
            Steps.Until("CODESTATUS", "CODESTATUS: COMPLETE");
            Assert.Equal("CODECOUNT: DATA: 0", Ask("CODECOUNT"));
            Assert.Equal("STARTLIVE: ACCEPTED", Ask("STARTLIVE"));
            // Clearing also removes the freeze frame: zero freeze items, FreezeFrame N, and
            // FREEZESNAP returns only its DONE line.
            Assert.Equal("LIVECONFIG: LiveItems: 21 FreezeItems: 0 FreezeFrame: N ECUMode: M", Ask("LIVECONFIG"));
            Assert.Equal("FREEZESNAP: DONE", Ask("FREEZESNAP?ecu=1"));
            Assert.Equal("MONITORSTATUS: DATA: ECU: 01 RESP: 01 DTC: 0 MIL: 0 VALUE: 0x76500", Ask("MONITORSTATUS"));
        }
    }

    [Collection(nameof(OBDPassThruServerProcess))]
    public class OBDPassThruServerShutdownTests
    {
        [Fact]
        public void ExitClosesTheServer()
        {
            using (var server = new OBDPassThruServerProcess(true))
            {
                // Connects directly rather than through Ask, so the EXIT acknowledgement can be
                // read before the server goes away.
                using (var client = new System.Net.Sockets.TcpClient("127.0.0.1", Port))
                {
                    var reader = new System.IO.StreamReader(client.GetStream());
                    var writer = new System.IO.StreamWriter(client.GetStream()) { AutoFlush = true };
                    writer.Write("EXIT\r\n");
                    Assert.Equal("EXIT received, closing down", reader.ReadLine());
                }
                // Waits up to 10 s for the process to end after it acknowledges EXIT.
                Assert.True(server.Exited(10000));
            }
        }

        [Fact]
        public void WithoutNaTheServerStopsWhenTheLastClientLeaves()
        {
            using (var server = new OBDPassThruServerProcess(false))
            {
                // The server listens before its message loop runs; an exit asked for earlier is lost.
                Thread.Sleep(2000);
                // This connection is the only client; once it closes, a server started without -na
                // shuts itself down.
                Assert.Equal("MODE: INIT", Ask("MODE"));
                Assert.True(server.Exited(10000));
            }
        }
    }
}
