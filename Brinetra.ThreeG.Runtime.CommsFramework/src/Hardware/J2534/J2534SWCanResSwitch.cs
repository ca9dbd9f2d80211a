using System;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534
{
    /// <summary>
    /// Enumaration holding values used for Switch Controlled CAN Resistance Switching
    /// </summary>
    [Flags]
    public enum J2534SWCanResSwitch : uint
    {
        /// <summary>
        /// Despite the Flags attribute, Auto is 2 and Connect is 1, so these act as plain values,
        /// and Disconnect as 0 cannot be tested as a flag.
        /// </summary>
        Disconnect = 0,
        Connect,
        Auto
    }
}
