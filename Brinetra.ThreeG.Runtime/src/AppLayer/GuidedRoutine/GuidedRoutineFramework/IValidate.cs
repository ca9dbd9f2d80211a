namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    /// <summary>
    /// Defines requried functionality for Guided Routine Validation
    /// </summary>
    public interface IValidate
    {
        /// <summary>
        /// Takes no arguments and returns nothing, so failure has to be reported by other means,
        /// such as an exception or state.
        /// </summary>
        void Validate();
    }
}
