/*
 * Pairs an error with a received message so a receive call can return both as one object.
 */
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Errors;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.Wrappers
{
    public class ChannelReceiveWrapper
    {
        public Error ErrorContainer { set; get; }

        public Message MessageContainer { set; get; }

    }
}
