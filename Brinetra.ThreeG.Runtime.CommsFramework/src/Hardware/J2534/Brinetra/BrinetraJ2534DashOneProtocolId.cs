/*
 * Internal protocol IDs in three runs: 0x01–0x0A, 0xAB–0xAF from KW71, and 0xB2–0xC1 from DS2 to
 * RTMD.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Brinetra
{

    internal enum BrinetraJ2534DashOneProtocolId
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
        /// <summary>
        /// The explicit value breaks the run; LUCAS_AS through BECM continue as 0xAC–0xAF.
        /// </summary>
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
        RTMD
    };
}
