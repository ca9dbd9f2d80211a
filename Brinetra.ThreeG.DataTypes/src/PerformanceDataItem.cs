namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// One in-use performance value of a control unit (SAE J2190 mode $22 data identifiers in the
    /// performance group): the request that reads it, where it sits in the response and, once
    /// read, its value.
    /// </summary>
    public class PerformanceDataItem : LiveDataItem
    {
    }
}
