namespace Brinetra.ThreeG.DataTypes.WiPort
{
    /// <summary>
    /// Underscore prefix because names cannot start with a digit; values run 0 to 7.
    /// </summary>
    public enum TxDataRates
    {
        _1Mbps = 0,
        _2Mbps,
        _5_5Mbps,
        _11Mbps,
        _18Mbps,
        _24Mbps,
        _36Mbps,
        _54Mbps
    }
}
