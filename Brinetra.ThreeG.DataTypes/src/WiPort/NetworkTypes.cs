/*
 * Infrastructure is 0, the default; AdHoc follows as 1.
 */
namespace Brinetra.ThreeG.DataTypes.WiPort
{
    public enum NetworkTypes
    {
        Infrastructure = 0,
        AdHoc
    }
}
