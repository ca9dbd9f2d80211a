/*
 * Three addressing choices; Default is zero, so unset fields read as Default.
 */
namespace Brinetra.ThreeG.DataTypes
{
    public enum MessageAddressingType
    {
        Default,
        Functional,
        Physical
    }
}
