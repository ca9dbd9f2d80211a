namespace Brinetra.ThreeG.DataTypes.EOBD
{
    /// <summary>
    /// Mode $09 : vehicle information type. The supported lists hold any type; the named ones are
    /// those the EOBD ident items read.
    /// </summary>
    public enum InfoType : byte
    {
        VIN_0x02 = 0x02,
        CalibrationID_0x04 = 0x04,
        CalibrationVerificationNumber_0x06 = 0x06,
        ECUName_0x0A = 0x0A
    }
}
