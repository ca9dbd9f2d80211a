/*
 * Opens a J2534 device from the registry entry that J2534StandIn writes, opens an ISO15765 channel
 * on it, sends a two-byte request and checks the answer's first bytes and its length.
 * EcuSystemTests shares CanConfig.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;
using Xunit;

namespace Tests.Comms
{
    [Collection("J2534")]
    public class J2534ChannelTests
    {
        /// <summary>
        /// One CurrentDefault section holds a 500000 data rate and the 0x7E0 and 0x7E8 addresses,
        /// all as strings.
        /// </summary>
        internal static Configuration CanConfig(string physicalLayer)
        {
            return new Configuration(new Dictionary<string, Dictionary<string, string>>
            {
                { "CurrentDefault", new Dictionary<string, string> { { "PhysicalLayer", physicalLayer }, { "DataRate", "500000" }, { "EcuAddress", "0x7E0" }, { "TesterAddress", "0x7E8" } } }
            });
        }

        [Fact]
        public void AChannelSendsARequestAndReadsTheEcusAnswer()
        {
            J2534Device device = J2534Device.Create(J2534StandIn.Register());
            Assert.Null(device.Open());
            try
            {
                Configuration config = CanConfig("ISO15765");
                // Protocol gets the same configuration as the channel, plus physical-layer
                // settings created by name.
                J2534Channel channel = new J2534Channel(device, new Protocol(config, PhysicalLayerSettings.Create("ISO15765")), config);
                Assert.Null(channel.Open());
                Assert.Equal(PhysicalLayer.ISO15765, channel.PhysicalLayer);

                Message answer;
                Assert.Null(channel.Send(new Message(new byte[] { 0x09, 0x02 })));
                Assert.Null(channel.Receive(out answer));
                // Only the first three bytes are compared, while the whole answer must be 20 bytes
                // long.
                Assert.Equal(new byte[] { 0x49, 0x02, 0x01 }, new List<byte>(answer.Data).GetRange(0, 3).ToArray());
                Assert.Equal(20, answer.Length);
                Assert.Null(channel.Close());
            }
            finally
            {
                // Closing the device in finally releases it even if the channel checks fail.
                device.Close();
            }
        }
    }
}
