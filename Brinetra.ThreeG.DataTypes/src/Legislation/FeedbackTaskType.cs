/*
 * Names task kinds; Unset is 0, the enum's default value.
 */
namespace Brinetra.ThreeG.DataTypes.Legislation
{
    public enum FeedbackTaskType
    {
        Unset,
        Login,
        FlashProgramming,
        DatasetAnalysis,
        ECUReplacement,
        KeyProgramming,
    }
}
