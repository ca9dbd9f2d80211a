namespace Brinetra.ThreeG.DataTypes.WiPort
{
    /// <summary>
    /// Rate prefix because names cannot start with a digit; values run 0 to 7.
    /// </summary>
    public enum TxDataRates
    {
        Rate1Mbps = 0,
        Rate2Mbps,
        Rate5pt5Mbps,
        Rate11Mbps,
        Rate18Mbps,
        Rate24Mbps,
        Rate36Mbps,
        Rate54Mbps
    }
}
