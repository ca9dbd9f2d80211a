/*
 * Tests the TorveDor server as an external process, over TCP and MQTT. BrokerSetUp starts the
 * broker once for the "TorveDor" collection and stops it after every test in that collection has
 * run. RunningTorveDor starts one server with -na and delivers two work orders, T100 petrol and
 * T200 diesel, over MQTT until the server lists both. The job tests then send text commands and
 * compare reply lines. The shutdown tests start their own servers; sharing the collection keeps
 * them from running at the same time as the job tests.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Xunit;

namespace Tests.TorveDor
{
    /// <summary>
    /// Its constructor sets up the broker and Dispose stops it, so the broker's lifetime is the
    /// collection's.
    /// </summary>
    public sealed class BrokerSetUp : IDisposable
    {
        public BrokerSetUp() => TorveDorServer.SetUpBroker();

        public void Dispose() => TorveDorServer.StopBroker();
    }

    /// <summary>
    /// Classes marked with Collection("TorveDor") share one BrokerSetUp, and xunit does not run
    /// them in parallel with each other.
    /// </summary>
    [CollectionDefinition("TorveDor")]
    public class TorveDorCollection : ICollectionFixture<BrokerSetUp> { }

    /// <summary>One running TorveDor (-na) with two work orders delivered by the broker.</summary>
    public sealed class RunningTorveDor : IDisposable
    {
        /// <summary>
        /// Doubled braces are literal braces for string.Format; {0} is the test number and {1} the
        /// fuel type.
        /// </summary>
        const string Order = "{{\"siteNumber\":\"1234\",\"testNumber\":\"{0}\",\"workOrderState\":\"NEW\",\"vehicle\":{{\"make\":\"FORD\",\"model\":\"FOCUS\",\"vrm\":\"AB12CDE\",\"vin\":\"WF0XXXGCDX1234567\",\"firstRegistrationDate\":\"2015-03-01\",\"vehicleClass\":\"4\",\"fuelType\":\"{1}\"}}}}";
        readonly TorveDorServer _server;

        /// <summary>
        /// The broker parameter is never read; requesting it makes this fixture depend on the
        /// collection's broker.
        /// </summary>
        public RunningTorveDor(BrokerSetUp broker)
        {
            _server = new TorveDorServer(true);
            // Waits up to 100 times at 200 ms (about 20 s) for the server to report ONLINE.
            // Nothing is asserted here, so a server that never comes online fails the tests later
            // instead.
            for (int i = 0; i < 100 && TorveDorServer.Ask("STATE") != "STATE: DATA: ONLINE"; i++)
                Thread.Sleep(200);
            // Re-delivers both orders every 500 ms, up to 20 rounds, until the configuration reply
            // lists exactly "T100|T200". This way an order published before the server was
            // listening is sent again.
            for (int i = 0; i < 20 && TorveDorServer.Ask("WORKORDERCONFIG") != "WORKORDERCONFIG: DATA: T100|T200"; i++)
            {
                Deliver("T100", "PETROL");
                Deliver("T200", "DIESEL");
                Thread.Sleep(500);
            }
        }

        static void Deliver(string testNumber, string fuel)
        {
            // The order is written to a file and published with -f on the topic for site 1234, the
            // same site number as in the order text.
            string file = System.IO.Path.Combine(TorveDorServer.BrokerDir, testNumber + ".json");
            System.IO.File.WriteAllText(file, string.Format(Order, testNumber, fuel));
            TorveDorServer.Mqtt("mosquitto_pub", "-t ixlaren/in/1234 -f " + file);
        }

        public void Dispose() => _server.Dispose();
    }

    [Collection("TorveDor")]
    public class TorveDorJobTests : IClassFixture<RunningTorveDor>
    {
        /// <summary>
        /// Every accepted command's reply is the command name followed by this text.
        /// </summary>
        const string Accepted = ": DATA: WORKORDERSTATUS: NEW RESULT: ACCEPTED";

        /// <summary>
        /// The fixture is taken only so xunit builds it before these tests run.
        /// </summary>
        public TorveDorJobTests(RunningTorveDor server) { }

        [Theory]
        [InlineData("CONNECTAPI", "CONNECTAPI: DATA: CONNECTED")]
        [InlineData("STATE", "STATE: DATA: ONLINE")]
        [InlineData("SERVERVERSION", "SERVERVERSION: DATA: 1.0.0.0")]
        [InlineData("SERVERDESCRIPTION", "SERVERDESCRIPTION: DATA: TorveDor IXLAREN work order dataserver")]
        [InlineData("GETLASTERROR", "GETLASTERROR: DATA: DEVICE_OK")]
        public void StatusCommandsAnswer(string command, string reply)
        {
            // Each status command answers two lines: "NAME: OK", then its data line.
            Assert.Equal(new[] { command + ": OK", reply }, TorveDorServer.Send(2, command));
        }

        [Fact]
        public void WorkOrderConfigListsDeliveredOrdersOfTheFuelType()
        {
            // Of the two delivered orders, only T200 is DIESEL.
            Assert.Equal("WORKORDERCONFIG: DATA: T200", TorveDorServer.Ask("WORKORDERCONFIG?WORKORDERTYPE=DIESEL"));
        }

        [Fact]
        public void GetWorkOrderReturnsTheDeliveredOrder()
        {
            Assert.Equal("GETWORKORDER: DATA: WORKORDERSTATUS: NEW SITENUMBER: 1234 MAKE: FORD MODEL: FOCUS VRM: AB12CDE VIN: WF0XXXGCDX1234567 FUELTYPE: PETROL FIRSTREGISTRATIONDATE: 2015-03-01 CLASS: 4 TESTNUMBER: T100",
                TorveDorServer.Ask("GETWORKORDER?TESTNUMBER=T100"));
        }

        [Theory]
        [InlineData("EMISSIONSTESTRESULT?TESTNUMBER=T100&FUELTYPE=PETROL&STARTDATETIME=2024-05-01T10:00&MAKE=FORD&MODEL=FOCUS&VRM=AB12CDE&LIMITSUSED=DEFAULT&OVERALLTESTRESULT=PASSED")]
        [InlineData("PETROLTESTRESULT?TESTNUMBER=T100&TESTTYPE=NON_CAT&SFICOVALUE=0.1&SFICOTESTRESULT=PASS")]
        [InlineData("SMOKETESTRESULT?TESTNUMBER=T200&OPACITYMAXLIMIT=1.5&MEANVALUE=0.5&ZERODRIFT=0.0&CORRECTEDVALUE=0.5&TESTRESULT=PASS&TESTTYPE=TURBO")]
        [InlineData("SMOKEFASTEST?TESTNUMBER=T200&FASID=1&FASVALUE=0.4&FASRPM=4000")]
        [InlineData("HEADLAMPTESTRESULT?TESTNUMBER=T100&OVERALLTESTRESULT=PASS&NSHIGHRESULT=PASS&NSLOWRESULT=PASS&NSLEFTRESULT=PASS&NSRIGHTRESULT=PASS&OSHIGHRESULT=PASS&OSLOWRESULT=FAIL&OSLEFTRESULT=PASS&OSRIGHTRESULT=PASS")]
        public void TestResultsAreRecordedAgainstTheOrder(string command)
        {
            // The reply echoes the command name, which is the text before '?'.
            string name = command.Split('?')[0];
            Assert.Equal(name + Accepted, TorveDorServer.Ask(command));
        }

        [Fact]
        public void PublishWorkOrderSendsItWithItsResultsOnTheOutTopic()
        {
            // With -C 1 the subscriber exits after one message, and with -W 20 it exits after 20
            // s, so ReadToEnd below always returns.
            var start = new ProcessStartInfo("mosquitto_sub", $"-h 127.0.0.1 -p 8883 --cafile {TorveDorServer.BrokerDir}/ca.pem --cert {TorveDorServer.BrokerDir}/client.pem --key {TorveDorServer.BrokerDir}/client.key -i torvedor-test -t ixlaren/out/1234 -C 1 -W 20")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (var subscriber = Process.Start(start))
            {
                // Gives the subscriber time to subscribe; a message published before it subscribes
                // would not reach it.
                Thread.Sleep(1000);
                // Records an overall FAIL on T200, so the published order must carry that result.
                TorveDorServer.Ask("HEADLAMPTESTRESULT?TESTNUMBER=T200&OVERALLTESTRESULT=FAIL&NSHIGHRESULT=PASS&NSLOWRESULT=PASS&NSLEFTRESULT=PASS&NSRIGHTRESULT=PASS&OSHIGHRESULT=PASS&OSLOWRESULT=FAIL&OSLEFTRESULT=PASS&OSRIGHTRESULT=PASS");
                Assert.Equal("PUBLISHWORKORDER" + Accepted, TorveDorServer.Ask("PUBLISHWORKORDER?TESTNUMBER=T200"));
                string published = subscriber.StandardOutput.ReadToEnd();
                Assert.Contains("\"testNumber\": \"T200\"", published);
                Assert.Contains("\"overallTestResult\": \"FAIL\"", published);
            }
        }

        [Theory]
        [InlineData("RESETPETROLTEST?TESTNUMBER=T100", "RESETPETROLTEST" + Accepted)]
        [InlineData("RESETSMOKETEST?TESTNUMBER=T200", "RESETSMOKETEST" + Accepted)]
        [InlineData("RESETHEADLAMPTEST?TESTNUMBER=T100", "RESETHEADLAMPTEST" + Accepted)]
        [InlineData("RESETHEADLAMPTEST?TESTNUMBER=T999", "RESETHEADLAMPTEST: DATA: WORKORDERSTATUS: NOTFOUND RESULT: FAILED")]
        public void ResetsClearTheOrdersResults(string command, string reply)
        {
            // T999 was never delivered, so its reset is answered with NOTFOUND and FAILED.
            Assert.Equal(reply, TorveDorServer.Ask(command));
        }

        [Fact]
        public void RepeatAnswersAndEndFindsNothingLeftRepeating()
        {
            // IXLAREN commands answer once and complete, so the repeat is over by the time END arrives.
            Assert.Equal(new[] { "STATE: OK", "STATE: DATA: ONLINE", "STATE: END: FAILED" },
                TorveDorServer.Send(3, "REPEAT 500 STATE", "END STATE"));
        }

        [Theory]
        [InlineData("FROBNICATE", "FROBNICATE: UNKNOWN", 1)]
        [InlineData("GETWORKORDER", "GETWORKORDER: MISSINGPARAMETERS", 2)]
        [InlineData("WORKORDERCONFIG?WORKORDERTYPE=LPG", "WORKORDERCONFIG: PARAMERROR", 2)]
        public void BadCommandsAreRefused(string command, string reply, int lines)
        {
            // Only the last of the expected lines is compared; an unknown command answers with one
            // line, the others with two.
            Assert.Equal(reply, TorveDorServer.Send(lines, command)[lines - 1]);
        }
    }

    [Collection("TorveDor")]
    public class TorveDorShutdownTests
    {
        [Fact]
        public void ExitClosesTheServer()
        {
            using (var server = new TorveDorServer(true))
            using (var client = new System.Net.Sockets.TcpClient("127.0.0.1", TorveDorServer.Port))
            {
                // Program listens before it enters its message loop; an EXIT in that first instant
                // calls Application.Exit before Application.Run, which then never ends. A command's
                // answer waits for the work-order pool, which is built just before Application.Run.
                TorveDorServer.Ask("STATE");
                Thread.Sleep(500);
                var stream = client.GetStream();
                // Six bytes is the full length of "EXIT\r\n".
                stream.Write(System.Text.Encoding.ASCII.GetBytes("EXIT\r\n"), 0, 6);
                Assert.Equal("EXIT received, closing down", new System.IO.StreamReader(stream).ReadLine());
                // Waits up to 15 s for the server process to end.
                Assert.True(server.Exited(15000));
            }
        }

        [Fact]
        public void ServerWithoutNaShutsDownOnceTheLastClientLeaves()
        {
            // Without -na the server is expected to end by itself once Ask's single connection
            // closes.
            using (var server = new TorveDorServer(false))
            {
                Assert.Equal("CONNECTAPI: DATA: CONNECTED", TorveDorServer.Ask("CONNECTAPI"));
                Assert.True(server.Exited(15000));
            }
        }
    }
}
