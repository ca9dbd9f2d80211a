using System;

namespace Brinetra.ThreeG.DataTypes.Autodetect
{
    /// <summary>
    /// Each layer uses its own bit so a set of layers can be combined and tested with bitwise
    /// operators.
    /// </summary>
    [Flags]
    public enum AutodetectPhysicalLayer
    {
        None            = 0x0000,
        CAN             = 0x0001,   // Restrict to standard 11-bit CAN
        ISO15765        = 0x0002,   // CAN running Diagnostic Services (11 or 29 Bit)
        FTCAN           = 0x0004,
        FTISO15765      = 0x0008,
        SWCAN           = 0x0010,
        SWISO15765      = 0x0020,
        ISO14230        = 0x0040,   // KWP2000
        ISO9141         = 0x0080,
        J1850PWM        = 0x0100,   // Pulse-width modulation
        J1850VPW        = 0x0200,   // Variable pulse-width
        SCI             = 0x0400,   // Serial communication interface
        // Names the callers use: new values first, then names for values above.
        KLINE = ISO14230 | ISO9141
    }
}
