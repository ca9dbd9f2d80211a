using System;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    /// <summary>
    /// The faults a fault code model received, passed on by its FaultsReceivedEvent.
    /// </summary>
    public class FaultCodeEventsArgs : EventArgs
    {
        public Fault[] Faults { get; set; }
    }
}
