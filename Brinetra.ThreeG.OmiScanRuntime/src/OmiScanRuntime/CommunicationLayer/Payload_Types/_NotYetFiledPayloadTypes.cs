/*
 * Enumerations and one constant shared by payload types. They cover security option flags, area
 * and brand codes, mux type, limits and statuses for non-continuous tests, data completeness,
 * hardware type, language, and system readiness items with their results.
 */
using System;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// SecurityEnabled (0x300) is the union of NoOBDDTCS (0x100) and ShowHarnessInfo (0x200).
    /// HasFlag(SecurityEnabled) is therefore true only when both of those bits are set, and it
    /// tells nothing beyond them.
    /// </summary>
    [Flags]
    public enum Security
    {
        EOBDSecurityEnabled = 0x0080,
        NoOBDDTCS = 0x0100,
        ShowHarnessInfo = 0x0200,
        SecurityEnabled = 0x300,
        SecureAllApps = 0x0400
    };

    /// <summary>
    /// Only two areas are defined. America uses bit 0x40, and Europe is zero.
    /// </summary>
    public enum AreaCode
    {
        Europe = 0x00,
        America = 0x40
    };

    /// <summary>
    /// Brand codes occupy the top hex digit of a 16-bit value, in steps of 0x1000 from 0x1000 to
    /// 0xD000, which leaves the low 12 bits zero. NotSpecified is 0.
    /// </summary>
    public enum Brand
    {
        NotSpecified = 0x0000,
        GarnoLix = 0x1000,
        Welnelio = 0x2000,
        Bribevo = 0x3000,
        Brivotra = 0x4000,
        LanteLix = 0x5000,
        Continental = 0x6000,
        Mivorio = 0x7000,
        Aldano = 0x8000,
        EasyCheck = 0x9000,
        SellaTor = 0xA000,
        SolraVio = 0xB000,
        RentalUnit = 0xC000,
        Coda = 0xD000
    };

    /// <summary>
    /// Holds a single integer constant, MsgStartPos = 2. Having no access modifier, the class is
    /// internal to its assembly.
    /// </summary>
    static class GlobalConts
    {
        public const int MsgStartPos = 2;
    }

    public enum MuxType
    {
        Inegrated = 0x10,
        None = 0x00
    };

    /// <summary>
    /// Selects which bound of a test limit applies: Maximum is 0 and Minimum is 1.
    /// </summary>
    public enum NonContinousLimit
    {
        Maximum = 0,
        Minimum = 1
    };

    public enum NonContinuousStatus
    {
        Pass = 0,
        Low = 1,
        High = 2
    };

    /// <summary>
    /// Distinguishes a complete data block from one followed by more data and from a block that is
    /// itself the additional data.
    /// </summary>
    public enum OmiScanDataStatus
    {
        DataComplete = 0,
        HasAdditionalData = 1,
        IsAdditionalData = 2
    };

    /// <summary>
    /// Values are not in sequence. OmiCheckII (7) is declared after OmiNspect (14), and the gaps
    /// between them are unused.
    /// </summary>
    public enum OmiscanHardwareType
    {
        NotSpecified = 0,
        OmiScan = 5,
        OmiNspect = 14,
        OmiCheckII = 7
    };

    public enum ScanToolLanguage
    {
        Invalid = 0,
        English = 1,
        French = 2,
        German = 3,
        Dutch = 4,
        Italian = 5,
        Portuguese = 6,
        Spanish = 7,
        Japanese = 8,
        Greek = 9,
        AmericanEnglish = 10,
        AmericanSpanish = 11,
        Turkish = 12,
        Polish = 13,
        Czech = 14,
        Russian = 15,
        Romanian = 16
    };

    public enum SystemReadiness
    {
        Invalid = 0,
        MisfireMonitoring = 1,
        FuelSystem = 2,
        ComprehensiveComponentMonitoring = 3,
        Catalyst = 4,
        HeatedCat = 5,
        EvapSystem = 6,
        SecondaryAirIntake = 7,
        ACRefrigerant = 8,
        O2Sensor = 9,
        HeatedO2Sensor = 10,
        EGRSystem = 11,
        SystemReadinessList = 0xFF // marks the end of the list (value not given by the code)
    };

    /// <summary>
    /// Outcome of a readiness check, from NotSupported (0) up to Complete (3).
    /// </summary>
    public enum SystemReadinessResult
    {
        NotSupported = 0,
        NotComplete = 1,
        Disabled = 2,
        Complete = 3
    };
}
