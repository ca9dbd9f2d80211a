/*
 * Two authentication modes; None is 0, so it is the default.
 */
namespace Brinetra.ThreeG.DataTypes.WiPort
{
    public enum AuthenicationTypes
    {
        None = 0,
        Shared
    }
}
