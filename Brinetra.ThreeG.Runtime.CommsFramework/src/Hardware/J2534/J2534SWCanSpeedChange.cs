using System;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534
{
    /// <summary>
    /// Enumaration holding values used for Switch Controlled CAN Speed Change (additional speeds available on Draft 0404).
    /// </summary>
    [Flags]
    public enum J2534SWCanSpeedChange : uint
    {
        /// <summary>
        /// Enable is 1; with Flags, Disable at 0 means no bits are set.
        /// </summary>
        Disable = 0,
        Enable
    }
}
