/*
 * Reads the VCI's WiPort settings through a DeviceHandler, changes the SSID and channel, and
 * checks that a second handler reads the changed values back. The first handler is disposed before
 * the second is made.
 */
using Brinetra.ThreeG.DataTypes.WiPort;
using Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.J2534.Brinetra.PassThru;
using Brinetra.ThreeG.Utilities.Configuration;
using Xunit;

namespace Tests.Comms
{
    [Collection("J2534")]
    public class WiPortTests
    {
        [Fact]
        public void TheVcisWifiSettingsAreReadAndWrittenThroughTheDeviceHandler()
        {
            J2534StandIn.Register();
            ConfigurationSettings.AppSettings["PassThruName"] = J2534StandIn.Name;
            IWiPortConfig config;
            using (DeviceHandler handler = new DeviceHandler())
            {
                Assert.Null(handler.GetWiPortConfig(out config));
                Assert.Equal("SIMVCI", config.SSID);
                Assert.Equal(NetworkTypes.Infrastructure, config.NetworkType);
                config.SSID = "WORKSHOP";
                config.Channel = 11;
                // The write's result is not asserted; the read through the second handler shows
                // whether it took effect.
                handler.SetWiPortConfig(config);
            }

            using (DeviceHandler handler = new DeviceHandler())
            {
                Assert.Null(handler.GetWiPortConfig(out config));
                Assert.True(handler.IsOpen);
            }

            // config now holds what the second handler read, not the object edited above.
            Assert.Equal("WORKSHOP", config.SSID);
            Assert.Equal(11, config.Channel);
        }
    }
}
