namespace Brinetra.ThreeG.Runtime.CommsFramework.Enumerations
{
    /// <summary>
    /// Physical layers a channel can be connected on; the names match the "PhysicalLayer"
    /// configuration values and the J2534 protocol names.
    /// </summary>
    public enum PhysicalLayer
    {
        None,
        J1850VPW,
        J1850PWM,
        ISO9141,
        ISO14230,
        CAN,
        ISO15765,
        SW_CAN,
        FT_CAN,
        SW_ISO15765,
        FT_ISO15765,
        KLINE,
        UART_ECHO_BYTE,
        REQUIRED_CAN500,
        OPTIONAL_CAN125
    }

    /// <summary>
    /// K-line addressing modes, as the format byte's top two bits (physical 10, functional 11).
    /// </summary>
    public enum Addressing : byte
    {
        None = 0,
        Physical = 2,
        Functional = 3
    }

    /// <summary>
    /// How the ECU is woken up before communication starts.
    /// </summary>
    public enum WakeUpType
    {
        None,
        FastInit,
        FiveBaudInit,
        Svc
    }
}
