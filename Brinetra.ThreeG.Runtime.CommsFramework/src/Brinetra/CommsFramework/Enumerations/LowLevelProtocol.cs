namespace Brinetra.CommsFramework.Enumerations
{
    /// <summary>
    /// The valid corresponding Low-Level protocols that can current be used.
    /// </summary>
    /// <remarks>
    /// Low-Level protocols are used for diagnostics (like CAN), higher-level protocols like UDS and KWP utilise the lower-level protocols for communication across the network.
    /// </remarks>
    public enum LowLevelProtocol
    {
        /// <summary>
        /// International Organisation for Standardisation - 15765
        /// </summary>
        /// <remarks>
        /// This protocol defines a transport layer on top of high-speed CAN, which supports sending of up to 4095 bytes.
        /// </remarks>
        /// <seealso href="https://en.wikipedia.org/wiki/ISO_15765-2"/>
        ISO15765,

        /// <summary>
        /// Controller Area Network
        /// </summary>
        /// <seealso href="https://en.wikipedia.org/wiki/Controller_Area_Network"/>
        CAN,

        /// <summary>
        /// International Organisation for Standardisation - 9141
        /// </summary>
        /// <seealso href="https://en.wikipedia.org/wiki/ISO_9141"/>
        ISO9141,

        /// <summary>
        /// These three members have no explicit values, so they take 3, 4 and 5 in order; inserting
        /// a member above them shifts their values.
        /// </summary>
        J1850PWM,

        J1850VPW,

        SCI
    }
}
