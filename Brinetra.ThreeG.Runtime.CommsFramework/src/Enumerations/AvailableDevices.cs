namespace Brinetra.ThreeG.Runtime.CommsFramework.Enumerations
{
    /// <summary>
    /// The communication devices a device factory can hand out.
    /// </summary>
    public enum AvailableDevices
    {
        Unknown,
        J2534Brinetra,
        J2534,
        J2534Drew,
        VCAND32,
        IXXAT,
        RS232,
        BrinetraJ2534,
        DrewVCI2J2534,
        VCD,
        VCI,
        VCAN,
        MVCI,
        CANQuery,
        ContinentalDAD,
        AutoDiagnos
    }
}
