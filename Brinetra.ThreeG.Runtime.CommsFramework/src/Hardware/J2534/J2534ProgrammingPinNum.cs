namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534
{
    /// <summary>
    /// Enumeration holding the GPI Pins a device could use for programming voltages.
    /// </summary>
    public enum J2534ProgrammingPinNum : uint
    {
        /// <summary>
        /// Only pin 15 is for ground; the other pins take a voltage.
        /// </summary>
        pin_0_vlt_only = 0,
        pin_6_vlt_only = 6,
        pin_9_vlt_only = 9,
        pin_11_vlt_only = 11,
        pin_12_vlt_only = 12,
        pin_13_vlt_only = 13,
        pin_14_vlt_only = 14,
        pin_15_gnd_only = 15
    }
}
