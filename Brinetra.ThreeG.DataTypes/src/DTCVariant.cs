namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// Numeric values may be stored, so existing values must not change.
    /// </summary>
    public enum DTCVariant
    {
        DTC_FaultCode = 0x00,
        DTC_Pending = 0x01,
        DTC_FreezeFrame = 0x02,   
        DTC_Unknown = 0X03,
        // The names the fault code models use for the same variants.
        NORMAL = DTC_FaultCode,
        PENDING = DTC_Pending,
        FREEZE = DTC_FreezeFrame
    }
}
