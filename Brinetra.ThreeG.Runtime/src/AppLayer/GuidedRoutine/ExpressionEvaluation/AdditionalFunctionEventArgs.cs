using System;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.ExpressionEvaluation
{
    /// <summary>
    /// A call to a function the evaluator does not know: a handler that knows it sets ReturnValue.
    /// </summary>
    public class AdditionalFunctionEventArgs : EventArgs
    {
        public AdditionalFunctionEventArgs(string name, object[] parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public string Name { get; private set; }

        public object[] Parameters { get; private set; }

        public object ReturnValue { get; set; }
    }
}
