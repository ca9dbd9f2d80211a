/*
 * Enumerations for fault data: the vehicle communication protocol, the kind of DTC being reported,
 * and the data format codes that IFaultFormatParser.CanParse and Parse receive.
 */
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// Numbering runs from 0x00 to 0x10 but skips 0x0c, and Unknown sits apart at 0xff.
    /// </summary>
    public enum CommsType
    {
        None = 0x0,
        VPW = 0x01,
        PWM = 0x02,
        CAN = 0x03,
        SlowWakeUp = 0x04,
        FastWakeUp = 0x05,
        IAW = 0x06,
        Bosch = 0x07,
        Ren = 0x08,
        IXVIVANBaud5 = 0x09,
        IXVIVANDs2 = 0x0a,
        Ps2 = 0x0b,
        Fenix = 0x0d,
        MagnettiMarelli = 0x0e,
        Lucas = 0x0f,
        Vas = 0x10,
        Unknown = 0xff
    }

    /// <summary>
    /// Values 0 to 4 cover plain faults, pending, freeze frame, environmental conditions and active
    /// or previous.
    /// </summary>
    public enum OmiScanDTCType
    {
        DTC_FaultCode = 0,
        DTC_Pending = 1,
        DTC_FreezeFrame = 2,
        DTC_EnvironmentalCon = 3,
        DTC_ActivePrevious = 4
    }

    /// <summary>
    /// Backed by byte, so each format fits in one byte. Values run from 0 to 20 with no gaps.
    /// </summary>
    public enum OmiScanDataFormat : byte
    {
        UNDEFINED = 0,
        BYTE = 1,
        WORD = 2,
        DTC = 3,
        LONG = 4,
        ASCII_STRING = 5,
        IXVIVAN_FORMAT = 6,
        FREEZE_FRAME_DTC = 7,
        PENDING_FAULTS_DTC = 8,
        PENDING_FAULTS_WORD = 9,
        KOEO = 10,
        KOER = 11,
        FREEZE_FRAME_WORD = 12,
        FIVE_CHAR = 13,
        VEHICLE_DTC = 14,
        EOBD_DTC = 15,
        EOBD_FREEZE_FRAME = 16,
        EOBD_PENDING = 17,
        GM_DTC = 18,
        DTC_FMI = 19,
        Active_Previous_EOBD_DTC = 20
    }
}
