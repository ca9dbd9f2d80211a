/*
 * Names four service areas, valued 0 to 3 in declared order.
 */
namespace Brinetra.ThreeG.DataTypes.Legislation
{
    public enum FeedbackServiceType
    {
        Entitlements,
        Diagnostics,
        ECUProgramming,
        Security,
    }
}
