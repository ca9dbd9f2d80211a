using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.ExpressionEvaluation;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Branches
{
    /// <summary>
    /// A transition out of a node: the node to go to, and the condition (an expression over the
    /// routine's variables) under which it is taken. An empty condition is always taken.
    /// </summary>
    [XmlType]
    public class Branch : ICloneable
    {
        private Expression _condition = new Expression();

        [XmlAttribute]
        public int NextNodeId { get; set; }

        [XmlElement]
        public Expression Condition
        {
            get { return _condition; }
            set { _condition = value; }
        }

        [XmlIgnore]
        public Node Parent { get; set; }

        public bool IsTaken()
        {
            if (string.IsNullOrEmpty(_condition.TheExpression))
            {
                return true;
            }
            return ExpressionEval.EvaluateBool(Parent.Parent.Variables.Substitute(_condition.TheExpression));
        }

        public void Validate()
        {
            if (!string.IsNullOrEmpty(_condition.TheExpression) && !_condition.TheExpression.Contains("$Sleep"))
            {
                IsTaken();
            }
        }

        public object Clone()
        {
            Branch branch = (Branch)MemberwiseClone();
            branch._condition = _condition.Clone() as Expression;
            return branch;
        }
    }

    public class BranchCollection : List<Branch>
    {
    }
}
