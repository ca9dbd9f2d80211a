/*
 * A J2534 channel whose Receive returns whatever message and error the overridable ReceiveTest
 * supplies.
 */
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.Wrappers
{
    public class ChannelTest : J2534Channel
    {
        public ChannelTest(Device device, Protocol protocol, Configuration config)
            : base(device, protocol, config)
        {
            // Also stores the configuration in the inherited _config field.
            _config = config;
        }

        public override Error Receive(out Message response)
        {
            var channelReceiveWrapper = ReceiveTest();

            // Unpacks the wrapper: the message goes out through response, and the error is the
            // return value.
            response = channelReceiveWrapper.MessageContainer;
            return channelReceiveWrapper.ErrorContainer;
        }



        public virtual ChannelReceiveWrapper ReceiveTest()
        {
           // Default result is null for both, so Receive reports a null error and a null message.
           return new ChannelReceiveWrapper() { ErrorContainer = null, MessageContainer = null };
        }



    }
}
