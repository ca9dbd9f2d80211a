/*
 * Four power steps valued 0 to 3; the leading underscore makes each name legal.
 */
namespace Brinetra.ThreeG.DataTypes.WiPort
{
    public enum TxPowerLevels
    {
        _0dBm = 0,
        _6dBm,
        _12dBm,
        _18dBm
    }
}
