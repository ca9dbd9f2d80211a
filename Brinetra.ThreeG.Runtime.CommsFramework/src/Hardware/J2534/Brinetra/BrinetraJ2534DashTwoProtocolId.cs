/*
 * Public protocol ID set holding the dash-one values plus DCL 0xC2 and BLINK 0xC3, then _PS IDs
 * from 0x8000, channel IDs from 0x9000 and analog input IDs from 0xC000.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Brinetra
{
    public enum BrinetraJ2534DashTwoProtocolId
    {
        J1850VPW = 0x01,
        J1850PWM,
        ISO9141,
        ISO14230,
        CAN,
        ISO15765,
        SCI_A_ENGINE,
        SCI_A_TRANS,
        SCI_B_ENGINE,
        SCI_B_TRANS,
        KW71 = 0xab,
        LUCAS_AS,
        WABCOC,
        LUCAS_AIR_SUS,
        BECM,
        DS2 = 0xb2,
        TRWAirbag,
        RC5Airbag,
        PGMFIImmobiliser,
        HEVAC,
        PDCK_bus,
        ROSCO,
        IXVIVANFast,
        KW2000Star,
        KW81,
        KW82,
        SW_CAN,
        FT_CAN,
        SW_ISO15765,
        FT_ISO15765,
        RTMD,
        DCL,
        BLINK,

        /// <summary>
        /// Runs on implicitly from 0x8000: ISO15765_PS is 0x8005, SW_ISO15765_PS 0x8007 and
        /// FT_ISO15765_PS ends the run at 0x8010.
        /// </summary>
        J1850VPW_PS = 0x8000,
        J1850PWM_PS,
        ISO9141_PS,
        ISO14230_PS,
        CAN_PS,
        ISO15765_PS,

        J2610_PS,
        SW_ISO15765_PS,
        SW_CAN_PS,
        GM_UART_PS, 	    //14229EXT
        UART_ECHO_BYTE_PS, 	//14229EXT
        HONDA_DIAG_H_PS, 	//14229EXT
        J1939_PS, 	        //14229EXT
        J1708_PS, 	        //14229EXT
        TP2_0_PS, 	        //14229EXT
        FT_CAN_PS,
        FT_ISO15765_PS,

        /// <summary>
        /// KW71_PS and DS2_PS equal their unsuffixed IDs plus 0x8000; the implicit members after
        /// them reach KW82_PS at 0x80BC, RTMD_PS is set to 0x80BF and DCL_PS follows at 0x80C0.
        /// </summary>
        KW71_PS = 0x80AB,
        LUCAS_AS_PS,
        WABCOC_PS,
        LUCAS_AIR_SUS_PS,
        BECM_PS,
        DS2_PS = 0x80B2,
        TRWAirbag_PS,
        RC5Airbag_PS,
        PGMFIImmobiliser_PS,
        HEVAC_PS,
        PDCK_bus_PS,
        ROSCO_PS,
        IXVIVANFast_PS,
        KW2000Star_PS,
        KW81_PS,
        KW82_PS,
        RTMD_PS = 0x80BF,
        DCL_PS,
        BLINK_PS = 0x80C3,

        /// <summary>
        /// Every CH1 value is explicit, each 0x80 apart from CAN_CH1 at 0x9000 to J2610_CH1 at
        /// 0x9400, so adding a member does not shift them.
        /// </summary>
        CAN_CH1 = 0x9000,
        J1850VPW_CH1 = 0x9080,
        J1850PWM_CH1 = 0x9100,
        ISO9141_CH1 = 0x9180,
        ISO14230_CH1 = 0x9200,
        ISO15765_CH1 = 0x9280,

        SW_CAN_CAN_CH1 = 0x9300,
        SW_CAN_ISO15765_CH1 = 0x9380,

        J2610_CH1 = 0x9400,
        TP2_0 = 0xA001,
        TP2_0_CH1 = 0xA002,

        ANALOG_IN_CH1 = 0xC000,
        ANALOG_IN_CH2 = 0xC001,
        ANALOG_IN_CH3 = 0xC002,
        ANALOG_IN_CH4 = 0xC003
    };
}
