namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534
{
    /// <summary>
    /// Enumeration holding the voltages that could be applied to GPIO_1 which is used for programming an ECU.
    /// </summary>
    public enum J2534ProgrammingVoltage : uint
    {
        /// <summary>
        /// Voltages are in millivolts, so 5000 is 5 V and 20000 is 20 V.
        /// </summary>
        min_voltage = 5000,
        /// <summary>
        /// Assuming a device can supply up to 20v.
        /// </summary>
        max_voltage = 20000,
        /// <summary>
        /// The two top uint values are reserved markers for a short to ground and for voltage off,
        /// well above any real voltage.
        /// </summary>
        short_to_ground = 0xfffffffe,
        voltage_off = 0xffffffff
    }
}
