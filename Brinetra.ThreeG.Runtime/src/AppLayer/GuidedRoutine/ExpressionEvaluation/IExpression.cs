namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.ExpressionEvaluation
{
    /// <summary>
    /// This interface gives the infrastructure for a parse tree
    /// </summary>
    public interface IExpression
    {
        /// <summary>
        /// Expression to be serialized - or programmed
        /// </summary>
        string Expression { get; set; }

        /// <summary>
        /// Evaluates the input expression string
        /// </summary>
        /// <returns>The result of the evaluation</returns>
        object Evaluate();
    }
}
