using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Utilities.Configuration;
using Xunit;

namespace Tests.Comms
{
    /// <summary>
    /// The EOBD system as the database names it (service class EOBDServices) against the J2534
    /// stand-in's engine ECU; each test opens the device anew, a new ignition cycle of the car.
    /// </summary>
    [Collection("J2534")]
    public class EOBDServicesTests
    {
        /// <summary>
        /// The default is CAN (ISO15765) with one ECU answering at 0x7E8. Per-ECU results below are
        /// keyed by that same address.
        /// </summary>
        private static void WithEobdSystem(Action<Service> job) => WithEobdSystem(J2534ChannelTests.CanConfig("ISO15765"), 0x7E8, job);

        private static void WithEobdSystem(Configuration config, int ecu, Action<Service> job) => WithEobdSystem(config, ecu, new AssemblyClassData("Brinetra.ThreeG.Runtime.CommsFramework.dll", "Brinetra.ThreeG.Runtime.CommsFramework.Services", "EOBDServices"), job);

        private static void WithEobdSystem(Configuration config, int ecu, AssemblyClassData serviceClass, Action<Service> job)
        {
            J2534StandIn.Register();
            ConfigurationSettings.AppSettings["PassThruName"] = J2534StandIn.Name;
            config["Device"] = "J2534";
            IEcuSystem system;
            // The service class is keyed by the same system name as the configuration passed to
            // CreateEcu.
            var services = new Dictionary<string, List<AssemblyClassData>>
            {
                { "SYSTEM_EOBD", new List<AssemblyClassData> { serviceClass } }
            };
            try
            {
                // Each call returns null on success. AvailableECUs must hold exactly the expected
                // address, which is 0 on K-line.
                Assert.Null(SystemFactory.Instance.CreateEcu(new Dictionary<string, Configuration> { { "SYSTEM_EOBD", config } }, services, true, out system));
                byte[][] keyBytes;
                Assert.Null(system.Services.StartComms(out keyBytes));
                Assert.Equal(new[] { ecu }, system.Services.AvailableECUs);
                job(system.Services);
                Assert.Null(system.Close());
            }
            finally
            {
                // This runs even when an assertion fails, so the next test can open the device
                // anew.
                DeviceFactory.Instance.ClearDownDevices();
            }
        }

        private static Configuration KLineConfig()
        {
            Configuration config = J2534ChannelTests.CanConfig("ISO9141");
            // K-line uses ISO 9141 at 10400 baud with five-baud initialisation.
            config["DataRate"] = "10400";
            config["WakeUpMode"] = "FiveBaudInit";
            return config;
        }

        /// <summary>
        /// Returns just the code strings, in the order the ECU reported them. In OBD-II the mode
        /// byte picks the kind: 0x03 stored, 0x07 pending, 0x0A permanent.
        /// </summary>
        private static string[] Codes(Service services, byte mode)
        {
            Fault[] faults;
            Assert.Null(services.ReadFaults(out faults, new byte[] { mode }));
            return faults.Select(f => f.Code).ToArray();
        }

        [Fact]
        public void CodesAreReadByKindAndAClearRemovesThemAndTheFreezeFrame()
        {
            WithEobdSystem(services =>
            {
                Assert.Equal(new[] { "P0300", "P0171" }, Codes(services, 0x03));
                Assert.Equal(new[] { "P0420" }, Codes(services, 0x07));
                Assert.Equal(new[] { "P0300" }, Codes(services, 0x0A));

                List<LiveDataItem> frozen = null;
                // First asks which mode 0x02 items the ECU supports; the list is filled through
                // ref. Only then can their freeze frame values be read.
                Assert.Null(services.ObtainSupportedLiveDataItems(0x02, ref frozen, EOBDUIDContainer.GetEOBDDataItems(0x02), null));
                Assert.Null(services.ReadFreezeFrameDataItems(ref frozen));
                Assert.Equal(2100, frozen.Single(i => i.Mnemonic == "EOBD_ENGINE_RPM").ScaledValue);

                int count;
                // After the clear, stored and pending codes are gone and the supported freeze
                // frame list comes back empty. Reading that empty list still succeeds.
                Assert.Null(services.ClearFaults(out count));
                Assert.Empty(Codes(services, 0x03));
                Assert.Empty(Codes(services, 0x07));
                Assert.Null(services.ObtainSupportedLiveDataItems(0x02, ref frozen, EOBDUIDContainer.GetEOBDDataItems(0x02), null));
                Assert.Empty(frozen);
                Assert.Null(services.ReadFreezeFrameDataItems(ref frozen));
            });
        }

        [Fact]
        public void SupportedLiveItemsAreChosenAndReadScaled()
        {
            WithEobdSystem(services =>
            {
                var perEcu = new Dictionary<int, List<LiveDataItem>>();
                // Results are keyed by the responding ECU's address. Items the ECU does not report
                // as supported, such as fuel pressure, are left out.
                Assert.Null(services.ObtainSupportedAllLiveDataItems(0x01, EOBDUIDContainer.GetEOBDDataItems(0x01), null, ref perEcu));
                List<LiveDataItem> items = perEcu[0x7E8];
                Assert.Contains(items, i => i.Mnemonic == "EOBD_ENGINE_RPM");
                Assert.DoesNotContain(items, i => i.Mnemonic == "EOBD_FUEL_PRESSURE");

                double rpm;
                // The scaled value comes back through out, here engine speed in revolutions per
                // minute.
                Assert.Null(services.ReadDataItem(items.Single(i => i.Mnemonic == "EOBD_ENGINE_RPM"), out rpm));
                Assert.InRange(rpm, 755, 805);

                LiveDataUpdateEventArgs update = null;
                // The handler keeps the last event arguments. ReadDataItems raises the event and
                // also stores each item's scaled value, as the intake air temperature check shows.
                services.LiveDataUpdateEvent += (sender, e) => update = e;
                Assert.Null(services.ReadDataItems(items, true));
                Assert.True(update.ValidData);
                Assert.Equal(25, items.Single(i => i.Mnemonic == "EOBD_INTAKE_AIR_TEMP").ScaledValue);
            });
        }

        [Fact]
        public void VehicleInformationAndMonitorResultsAreRead()
        {
            WithEobdSystem(services =>
            {
                string vin;
                Assert.Null(services.ReadVIN(out vin));
                Assert.Equal("1BR1N3TRA0S101234", vin);

                var tests = new Dictionary<int, Dictionary<int, TestItem>>();
                // A catalyst monitor item with test identifier 0x21. Its request is mode 0x06
                // followed by that identifier.
                var all = new List<TestItem> { new EOBDTestItem(17, 0x21, new Message(new byte[] { 0x06, 0x21 }), "", "CATALYST_MONITOR_BANK_1", "", "", SystemTestStatus.NotExecuted) };
                Assert.Null(services.ObtainAllSupportedTestItems(all, ref tests));
                // Supported test items are keyed first by ECU address, then by test identifier.
                EOBDTestItem catalyst = (EOBDTestItem)tests[0x7E8][0x21];
                Assert.Null(services.RequestTestResults(catalyst));
                // The test value 0x96 lies above the maximum limit 0x64.
                Assert.Equal(0x96, catalyst.EOBDTestResults.Single().TestValue);
                Assert.Equal(0x64, catalyst.EOBDTestResults.Single().MaxTestLimit);

                // It starts true, so the assertion shows the call set it false: not all monitors
                // are complete.
                bool complete = true;
                Assert.Null(services.ObtainMonitoringStatus(ref complete));
                Assert.False(complete);
            });
        }

        [Fact]
        public void OnKLineTheVinAndTheOxygenSensorTestsAreRead()
        {
            WithEobdSystem(KLineConfig(), 0, services =>
            {
                string vin;
                Assert.Null(services.ReadVIN(out vin));
                Assert.Equal("1BR1N3TRA0S101234", vin);

                var sensors = new Dictionary<int, string>();
                // Sensors are keyed by sensor number and the first is used. Its tests are keyed by
                // test identifier, here 1, the rich-to-lean threshold voltage requested with mode
                // 0x05.
                Assert.Null(services.ObtainSupportedO2Sensors(ref sensors));
                var tests = new Dictionary<int, TestItem>();
                var all = new List<TestItem> { new EOBDTestItem(1, 0x01, new Message(new byte[] { 0x05, 0x01 }), "", "RICH_TO_LEAN_SENSOR_THRESHOLD_VOLTAGE_CONSTANT", "", "", SystemTestStatus.NotExecuted) };
                Assert.Null(services.ObtainSupportedO2SensorTestItems((byte)sensors.Keys.First(), all, ref tests));
                Assert.Null(services.RequestO2SensorTestResults(0x01, tests[1]));
                Assert.Equal(0x5A, ((EOBDTestItem)tests[1]).EOBDTestResults.Single().TestValue);
            });
        }

        /// <summary>
        /// SAE2190Services that keeps each request it sends and shows the ECUs it found.
        /// </summary>
        public class SAE2190Probe : SAE2190Services
        {
            /// <summary>
            /// Each request as BitConverter.ToString writes it, such as 05-00-01, in the order
            /// sent.
            /// </summary>
            public readonly List<string> Requests = new List<string>();

            public SAE2190Probe(Channel channel, FaultCodeDecoder faults, Configuration configuration)
                : base(channel, faults, configuration)
            {
            }

            public override Transaction DoServiceTransaction(Message requestMsg, Transaction.MoreToReadDelegate moreToRead, int dataStartPosition)
            {
                // The request is logged before the base call, so it is kept even if the
                // transaction fails.
                Requests.Add(BitConverter.ToString(requestMsg.Data));
                return base.DoServiceTransaction(requestMsg, moreToRead, dataStartPosition);
            }

            /// <summary>
            /// Exposes the base class's per-address ECU records; on K-line the only key is 0.
            /// </summary>
            public EOBDEcu Ecu(int address) => _eobdEcus[address];
        }

        private static void WithSAE2190System(Action<SAE2190Probe> job)
        {
            // The + joins the nested class name to its outer class in the type name. The cast
            // relies on the system's service object being this probe.
            WithEobdSystem(KLineConfig(), 0, new AssemblyClassData("Tests.dll", "Tests.Comms", "EOBDServicesTests+SAE2190Probe"), services => job((SAE2190Probe)services));
        }

        [Fact]
        public void SAE2190DiscoveryFindsTheEcuAndItsOxygenSensorTests()
        {
            WithSAE2190System(services =>
            {
                Assert.NotNull(services.Ecu(0).SupportedPowertrainDiagnosticData);
                // Discovery sent the mode 0x05 request 05-00-01 and found six oxygen sensor
                // monitoring tests, numbered 1 to 6.
                Assert.Contains("05-00-01", services.Requests);
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, services.Ecu(0).SupportedO2SensorMonitoringTests.Select(t => (int)t));
            });
        }

        [Fact]
        public void SAE2190MemoryWriteSendsTheAddressAndTheData()
        {
            WithSAE2190System(services =>
            {
                services.WriteMemory(0x012345, new byte[] { 0xAA, 0xBB });
                // The request is service 0x3D, then the address 0x012345 as three bytes with the
                // high byte first, the data length 2 and the data.
                Assert.Equal("3D-01-23-45-02-AA-BB", services.Requests.Last());
            });
        }

        [Fact]
        public void SAE2190FaultsReadAfterAClearAreNone()
        {
            WithSAE2190System(services =>
            {
                Fault[] faults;
                Assert.Null(services.ReadFaults(out faults));
                Assert.Contains(faults, f => f.Code == "P0300");
                int count;
                Assert.Null(services.ClearFaults(out count));
                // After ClearFaults the same read still succeeds but gives an empty array.
                Assert.Null(services.ReadFaults(out faults));
                Assert.Empty(faults);
            });
        }
    }
}
