/*
 * Holds an ordered list of assignments for a guided routine node and ties their variable lookup to
 * the parent routine's variable collection. The Parent setter and the Assignments setter both hand
 * the parent's Variables to the list, so the parent must be set before a new list is assigned.
 * Validate checks every variable name, then the base node, then each expression; Evaluate runs the
 * assignments one by one in list order.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Phrases;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    [DebuggerDisplay("AssignmentNode")]
    public class AssignmentNode : InfoFormNode, IValidate
    {
        // ReSharper disable InconsistentNaming
        private Assignments _assignments = new Assignments();
        private DisplayString _startMessage = new DisplayString();
        // ReSharper restore InconsistentNaming

        public AssignmentNode()
        {
            _startMessage.PhraseMnemonic = "";
        }


        /// <summary>
        /// Gets or sets the parent node
        /// </summary>
        /// <value>The parent node.</value>
        [XmlIgnore]
        public override GuidedRoutine Parent
        {
            get { return base.Parent; }
            set
            {
                base.Parent = value;
                // preload variables
                if (value != null)
                {
                    // Reassigning Parent rewires the existing list; a null parent leaves the
                    // previous variables in place.
                    _assignments.Variables = value.Variables;
                }
            }
        }

        /// <summary>
        /// Gets or sets the assignments.
        /// </summary>
        [XmlArray]
        public Assignments Assignments
        {
            get { return _assignments; }
            // Reads Parent.Variables, so setting this while Parent is null throws a
            // NullReferenceException.
            set { _assignments = value; _assignments.Variables = Parent.Variables; }
        }

        public void ValidateAssignment()
        {
            // Assignment node
            foreach (Assignment assignment in _assignments)
            {
                LoggerSingleton.Instance.DebugFormat("Validating assignment: {0} = {1}",
                        assignment.VariableName,
                        assignment.Expression.TheExpression);
                assignment.Validate();
            }
        }


        /// <summary>
        /// Evaluate the assignment on the guided routine;
        /// </summary>
        public void Evaluate()
        {
            foreach (Assignment assignment in _assignments)
            {
                LoggerSingleton.Instance.DebugFormat("Evaluate assignment: {0} = {1}",
                        assignment.VariableName,
                        assignment.Expression.TheExpression);

                // An exception from one assignment stops the loop, so later assignments in the
                // list are not evaluated.
                assignment.Evaluate();
            }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            string tempString = "";

            foreach (Assignment assignment in _assignments)
            {
                tempString += assignment.ToString() + "\n";
            }

            // For two assignments the result is the base text, a newline, then two
            // "VariableName:=expression" lines, each ending in a newline.
            return base.ToString() + "\n" + tempString;
        }

        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            AssignmentNode source = selectedNode as AssignmentNode;
            AssignmentNode target = newNode as AssignmentNode;
            target = base.CloneNode(source, target) as AssignmentNode;
            // Goes through the Assignments setter, which reads target.Parent.Variables, so the
            // target needs a parent at this point.
            target.Assignments = source.Assignments.Clone() as Assignments;

            return target;
        }

        [XmlElement]
        [Category("FormInfo (a) SubHeading")]
        public override DisplayString SubHeadingText
        {
            get { return _startMessage; }
            set { _startMessage = value; }
        }

        public override IFormControl CreateUserControl(string title)
        {
            // The control is created from the name "AssignmentControlForm" and then initialised
            // with this node and the title.
            IFormControl form = CreateFormControl("AssignmentControlForm");
            form.InitialiseControl(this, title);
            return form;
        }

        public override void Validate()
        {
            try
            {
                // check for null variables
                foreach (Assignment assignment in (_assignments))
                {
                    // Checked for every assignment before any expression is validated, so a
                    // missing name fails without running expression validation.
                    if (assignment.VariableName == null || assignment.VariableName.Length == 0)
                    {
                        throw new Exception("Variable Name has not been set for assignment");
                    }
                }

                base.Validate();
                ValidateAssignment();
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception carrying the node Id and the
                // original message; the original exception is not attached as the inner exception.
                throw new Exception(string.Format("Error validating Assignment {0}:{1}", Id, e.Message));
            }
        }

        public override object Clone()
        {
            return CloneNode(this, new AssignmentNode());
        }
    }
}
