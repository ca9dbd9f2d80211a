/*
 * Names three statuses, valued 0 to 2 in declared order.
 */
namespace Brinetra.ThreeG.DataTypes.Legislation
{
    public enum FeedbackStatusType
    {
        Started,
        Passed,
        Failed,
    }
}
