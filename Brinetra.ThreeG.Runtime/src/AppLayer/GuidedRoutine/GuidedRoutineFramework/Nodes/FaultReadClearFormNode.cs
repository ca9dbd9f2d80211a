/*
 * A form step for reading and clearing fault codes that adds no settings of its own. It builds its
 * control by the name "FaultReadClearNodeControl", clones through the base node copy alone, and
 * wraps base validation failures with its node name.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using System;
    using System.Windows.Forms.Design;
    using System.Xml.Serialization;
    using Brinetra.ThreeG.Utilities;

    /// <summary>
    /// This class represents the Fault Code Read and Clear form node.
    /// </summary>
    [XmlType]
    public class FaultReadClearFormNode : FormNode
    {
        #region Public Constructors

        public FaultReadClearFormNode()
            : base()
        {
        }

        public override IFormControl CreateUserControl(string title)
        {
            IFormControl userControl = CreateFormControl("FaultReadClearNodeControl");
            userControl.InitialiseControl(this, title);

            return userControl;
        }


        #endregion


        /// <summary>
        /// Clone.
        /// </summary>
        /// <param name="selectedNode">Node.</param>
        /// <param name="newNode">Node</param>
        /// <returns>FormNode</returns>
        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            FaultReadClearFormNode node = selectedNode as FaultReadClearFormNode;
            FaultReadClearFormNode newFormNode = newNode as FaultReadClearFormNode;
            // Only base fields are copied; the as-cast yields null if the base returns a node of
            // another type.
            newFormNode = base.CloneNode(node, newFormNode) as FaultReadClearFormNode;
            return newFormNode;
        }

        /// <summary>
        /// Validate the node before executing.
        /// </summary>
        public override void Validate()
        {
            System.Text.StringBuilder errorMessages = new System.Text.StringBuilder();

            try
            {
                base.Validate();

                // A throw here is caught by the catch below just like a base failure, so both
                // leave with the same prefix.
                if (errorMessages.Length > 0)
                {
                    throw new Exception(errorMessages.ToString());
                }
            }
            catch (Exception ex)
            {
                // When the message is the collected text itself it is not appended again;
                // otherwise a node named "Check" whose base check fails with "No title" reports
                // "Error Check:No title " followed by the collected text.
                if (ex.Message != errorMessages.ToString())
                {
                    throw new System.Exception(string.Format("Error {0}:{1} ", this.NodeName, ex.Message) + errorMessages.ToString());
                }
                else
                {
                    throw new System.Exception(string.Format("Error {0}:{1} ", this.NodeName, ex.Message));
                }
            }
        }

        #region Public Methods
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion


        public override object Clone()
        {
            // A fresh node is the target, so the copy shares no state with this one beyond what
            // the base clone copies.
            return CloneNode(this, new FaultReadClearFormNode());
        }
    }
}
