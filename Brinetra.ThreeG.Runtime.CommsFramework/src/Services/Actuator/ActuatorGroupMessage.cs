/*
 * Holds one group request: its text, the pre-send delay in milliseconds, and its message.
 */
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Actuator
{
    public class ActuatorGroupMessage
    {
        public string Text { get; set; }
        public int RequestDelay { get; set; }
        public Message RequestMessage { get; set; }
    }
}
