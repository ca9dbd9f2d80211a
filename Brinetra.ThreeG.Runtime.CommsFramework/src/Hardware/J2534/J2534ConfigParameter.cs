/*
 * Maps names to the numeric ids handed to the pass-thru library. Config parameter names resolve
 * against J2534ConfigParameter by member name, ioctl ids are cast to int for PassThruIoctl, and
 * protocol names are parsed into J2534ProtocolId when a channel connects. Because these lookups go
 * by member name, renaming a member breaks any configuration or protocol name that spells it.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534
{
    /// <summary>
    /// SET_CONFIG/GET_CONFIG parameter ids by name: J2534 04.04, J2534-2, and the vendor
    /// parameters of the Brinetra interface (from 0x10000).
    /// </summary>
    public enum J2534ConfigParameter : uint
    {
        DATA_RATE = 0x01,
        LOOPBACK = 0x03,
        NODE_ADDRESS = 0x04,
        NETWORK_LINE = 0x05,
        /// <summary>
        /// P1_MIN through TWUP form the contiguous run 0x06 to 0x15, which SetTimings selects with
        /// a range test. Any member given a value inside that run would be sent as a timing too.
        /// </summary>
        P1_MIN = 0x06,
        P1_MAX = 0x07,
        P2_MIN = 0x08,
        P2_MAX = 0x09,
        P3_MIN = 0x0A,
        P3_MAX = 0x0B,
        P4_MIN = 0x0C,
        P4_MAX = 0x0D,
        W1 = 0x0E,
        W2 = 0x0F,
        W3 = 0x10,
        W4 = 0x11,
        W5 = 0x12,
        TIDLE = 0x13,
        TINIL = 0x14,
        TWUP = 0x15,
        PARITY = 0x16,
        BIT_SAMPLE_POINT = 0x17,
        SYNC_JUMP_WIDTH = 0x18,
        /// <summary>
        /// W0 lies outside that run, so SetTimings names it separately. PARITY, BIT_SAMPLE_POINT
        /// and SYNC_JUMP_WIDTH sit between the two and are not treated as timings there.
        /// </summary>
        W0 = 0x19,
        T1_MAX = 0x1A,
        T2_MAX = 0x1B,
        T4_MAX = 0x1C,
        T5_MAX = 0x1D,
        ISO15765_BS = 0x1E,
        ISO15765_STMIN = 0x1F,
        DATA_BITS = 0x20,
        FIVE_BAUD_MOD = 0x21,
        BS_TX = 0x22,
        STMIN_TX = 0x23,
        T3_MAX = 0x24,
        ISO15765_WFT_MAX = 0x25,
        CAN_MIXED_FORMAT = 0x8000,
        J1962_PINS = 0x8001,
        SW_CAN_HS_DATA_RATE = 0x8010,
        SW_CAN_SPEEDCHANGE_ENABLE = 0x8011,
        SW_CAN_RES_SWITCH = 0x8012,
        UEB_T0_MIN = 0x8028,
        UEB_T1_MAX = 0x8029,
        UEB_T2_MAX = 0x802A,
        UEB_T3_MAX = 0x802B,
        UEB_T4_MIN = 0x802C,
        UEB_T5_MAX = 0x802D,
        UEB_T6_MAX = 0x802E,
        UEB_T7_MIN = 0x802F,
        UEB_T7_MAX = 0x8030,
        UEB_T9_MIN = 0x8031,
        TP2_0_T_BR_INT = 0x8033,
        TP2_0_T_E = 0x8034,
        TP2_0_MNTC = 0x8035,
        TP2_0_T_CTA = 0x8036,
        TP2_0_MNCT = 0x8037,
        TP2_0_MNTB = 0x8038,
        TP2_0_MNT = 0x8039,
        TP2_0_T_WAIT = 0x803A,
        TP2_0_T1 = 0x803B,
        TP2_0_T3 = 0x803C,
        TP2_0_IDENTIFIER = 0x803D,
        TP2_0_RXIDPASSIVE = 0x803E,
        /// <summary>
        /// These ids reach the library as SCONFIG.Parameter only when a DeviceConfig names them,
        /// such as "TP2_0_BLOCK_INDICATION" from the vendor device class.
        /// </summary>
        TP2_0_ACK_DELAY = 0x10000,
        TP2_0_BLOCK_INDICATION = 0x10001,
        FAST_COMMS_MODE = 0x10002
    }

    /// <summary>
    /// PassThruIoctl ids of J2534 04.04.
    /// </summary>
    public enum J2534Ioctl
    {
        /// <summary>
        /// Cast to int for PassThruIoctl. ConfigIoctl also uses the member name as the function
        /// label in its error text.
        /// </summary>
        GET_CONFIG = 0x01,
        SET_CONFIG = 0x02,
        READ_VBATT = 0x03,
        FIVE_BAUD_INIT = 0x04,
        FAST_INIT = 0x05,
        CLEAR_TX_BUFFER = 0x07,
        CLEAR_RX_BUFFER = 0x08,
        CLEAR_PERIODIC_MSGS = 0x09,
        CLEAR_MSG_FILTERS = 0x0A,
        CLEAR_FUNCT_MSG_LOOKUP_TABLE = 0x0B,
        ADD_TO_FUNCT_MSG_LOOKUP_TABLE = 0x0C,
        DELETE_FROM_FUNCT_MSG_LOOKUP_TABLE = 0x0D,
        READ_PROG_VOLTAGE = 0x0E
    }

    /// <summary>
    /// Protocol ids of J2534 04.04.
    /// </summary>
    public enum J2534ProtocolId : uint
    {
        /// <summary>
        /// GetProtocolId parses channel.Protocol.Name into this enum ignoring case, so "iso15765"
        /// gives 0x06. A name that matches no member throws, and ConnectChannel turns that into a
        /// configuration error.
        /// </summary>
        J1850VPW = 0x01,
        J1850PWM = 0x02,
        ISO9141 = 0x03,
        ISO14230 = 0x04,
        CAN = 0x05,
        ISO15765 = 0x06,
        SCI_A_ENGINE = 0x07,
        SCI_A_TRANS = 0x08,
        SCI_B_ENGINE = 0x09,
        SCI_B_TRANS = 0x0A
    }
}
