/*
 * Drives the Kvaser wrapper through one channel's whole life and checks every status code:
 * initialise, open channel 0, set bus parameters, go on bus, write a frame, read it back, go off
 * bus, close.
 */
using CommTool.Kvaser;
using Xunit;

namespace Tests.CommTool
{
    public class KvaserAPITests
    {
        [Fact]
        public void FrameWrittenOnTheBusIsReadBackAndClosedChannelFails()
        {
            Assert.Equal(0, KvaserAPI.Init());
            int hnd = KvaserAPI.canOpenChannel(0, 0);
            Assert.True(hnd >= 0);
            Assert.Equal(0, KvaserAPI.canSetBusParams(hnd, -2));
            Assert.Equal(0, KvaserAPI.canBusOn(hnd));
            // The frame is written with length 3, so the read below must report dlc 3 and 0x0C as
            // the third byte.
            Assert.Equal(0, KvaserAPI.canWrite(hnd, 0x7E0, new byte[] { 2, 1, 0x0C }, 3, 2));
            long id = 0, time = 0;
            int dlc = 0, flag = 0;
            byte[] msg = new byte[8];
            Assert.Equal(0, KvaserAPI.canRead(hnd, ref id, msg, ref dlc, ref flag, ref time));
            Assert.Equal(0x7E0, id);
            Assert.Equal(3, dlc);
            Assert.Equal(0x0C, msg[2]);
            // The only written frame has been read, so a second read is expected to return -2.
            Assert.Equal(-2, KvaserAPI.canRead(hnd, ref id, msg, ref dlc, ref flag, ref time));
            Assert.Equal(0, KvaserAPI.canBusOff(hnd));
            Assert.Equal(0, KvaserAPI.canClose(hnd));
            // The handle is closed, so writing through it must fail with a negative status.
            Assert.True(KvaserAPI.canWrite(hnd, 0x7E0, msg, 1, 2) < 0);
        }
    }
}
