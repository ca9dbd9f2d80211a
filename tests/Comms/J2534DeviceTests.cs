/*
 * Opens the device registered by J2534StandIn, reads its firmware, library and API versions, then
 * closes it. It also checks that looking up an unregistered name gives an error and no
 * information.
 */
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Xunit;

namespace Tests.Comms
{
    [Collection("J2534")]
    public class J2534DeviceTests
    {
        [Fact]
        public void OpensTheRegisteredDeviceAndReadsItsVersion()
        {
            J2534Device device = J2534Device.Create(J2534StandIn.Register());
            Assert.Null(device.Open());
            try
            {
                string firmware, dll, api;
                Assert.Null(device.ReadPassThruVersion(out firmware, out dll, out api));
                // The API version matches the 04.04 in the PassThruSupport registry path that
                // J2534StandIn writes under.
                Assert.Equal("04.04", api);
                Assert.False(string.IsNullOrEmpty(firmware));
            }
            finally
            {
                Assert.Null(device.Close());
            }

            Assert.False(device.IsOpen);
        }

        [Fact]
        public void AnUninstalledDeviceIsAnError()
        {
            J2534DeviceInformation info;
            Error error = J2534Information.GetJ2534RegistryInfo("NoSuchPassThru", out info);
            Assert.NotNull(error);
            Assert.Null(info);
        }
    }
}
