namespace Brinetra.ThreeG.DataTypes.EOBD
{
    /// <summary>
    /// Mode $01/$02 : Parameter ID (PID). The supported-PID lists hold any PID; the named ones
    /// are those the reliance map refers to.
    /// </summary>
    public enum ParameterID : byte
    {
        LocationOfOxygenSensors_0x13 = 0x13,
        LocationOfOxygenSensors_0x1D = 0x1D
    }

    /// <summary>
    /// Mode $05 : oxygen sensor Test ID.
    /// </summary>
    public enum TestID : byte
    {
    }

    /// <summary>
    /// Mode $06 : On-board monitor ID.
    /// </summary>
    public enum OBDMonitorID : byte
    {
    }
}
