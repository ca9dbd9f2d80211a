/*
 * Builds an ECU system through SystemFactory from an ENGINE configuration and a service class
 * loaded by name, then starts communication and reads identifiers through it. The PassThruName app
 * setting names the device that J2534StandIn registers, and the factory reports J2534 as the
 * device in use. A second test shows that an unknown service class makes the factory return an
 * error and no system. Both tests clear down devices so that the next test in the J2534 collection
 * starts with no device open.
 */
using System.Collections.Generic;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Utilities.Configuration;
using Xunit;

namespace Tests.Comms
{
    /// <summary>
    /// Tests in the J2534 collection run one at a time because they share the registry entry and
    /// the PassThruName setting.
    /// </summary>
    [Collection("J2534")]
    public class EcuSystemTests
    {
        /// <summary>
        /// Maps ENGINE to one service class, taken by name from the Services namespace of the
        /// CommsFramework assembly.
        /// </summary>
        private static Dictionary<string, List<AssemblyClassData>> Services(string className)
        {
            return new Dictionary<string, List<AssemblyClassData>>
            {
                { "ENGINE", new List<AssemblyClassData> { new AssemblyClassData("Brinetra.ThreeG.Runtime.CommsFramework.dll", "Brinetra.ThreeG.Runtime.CommsFramework.Services", className) } }
            };
        }

        private static Dictionary<string, Configuration> Configurations()
        {
            // Reuses the channel test's CAN settings and adds Device=J2534 to choose the hardware.
            Configuration config = J2534ChannelTests.CanConfig("ISO15765");
            config["Device"] = "J2534";
            return new Dictionary<string, Configuration> { { "ENGINE", config } };
        }

        [Fact]
        public void AnEcuSystemIsBuiltAndRunsADiagnosticService()
        {
            J2534StandIn.Register();
            ConfigurationSettings.AppSettings["PassThruName"] = J2534StandIn.Name;
            IEcuSystem system;
            // A null result means no error; system is only set up after success.
            Assert.Null(SystemFactory.Instance.CreateEcu(Configurations(), Services("ISO142xxBaseServices"), true, out system));
            try
            {
                Assert.Equal(AvailableDevices.J2534, SystemFactory.Instance.DeviceInUse);
                // The factory opens the channel; communication is started by its callers.
                Assert.False(system.IsCommsRunning);
                byte[][] keyBytes;
                Assert.Null(system.Services.StartComms(out keyBytes));
                Assert.True(system.IsCommsRunning);

                byte[] data;
                // The text is read from offset 2, so two bytes of the reply come before the 17
                // characters.
                Assert.Null(system.Services.ReadData((ushort)0xF190, 17, out data));
                Assert.Equal("1BR1N3TRA0S101234", Encoding.ASCII.GetString(data, 2, 17));
                // The test expects an error for an identifier the ECU does not answer.
                Assert.NotNull(system.Services.ReadData((ushort)0x1234, 2, out data));
                Assert.Null(system.Close());
            }
            finally
            {
                // Runs even when an assertion fails, so no device stays open for later tests.
                Assert.Null(DeviceFactory.Instance.ClearDownDevices());
            }
        }

        [Fact]
        public void AnEcuSystemWithoutAServiceClassIsAnError()
        {
            IEcuSystem system;
            Assert.NotNull(SystemFactory.Instance.CreateEcu(Configurations(), Services("NoSuchServices"), false, out system));
            Assert.Null(system);
            DeviceFactory.Instance.ClearDownDevices();
        }
    }
}
