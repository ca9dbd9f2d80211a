/*
 * A form step that clears faults for a listed set of systems. It keeps a SystemsString under its
 * own property-grid category, builds its control by the name "FaultClearFormControl", and its
 * clone takes the base node copy plus the system list. Validate runs the base check and rethrows
 * any failure with the node name in front.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Xml.Serialization;

    [XmlType]
    public class FaultClearFormNode : FormNode
    {
        /// <summary>
        /// Starts non-null so CloneNode can read SystemList.Systems from a source that never had a
        /// list assigned.
        /// </summary>
        private SystemsString _systemList = new SystemsString();

        public FaultClearFormNode()
            : base()
        {
        }

        [Category("FormInfo (b) SystemsString")]
        public SystemsString SystemList
        {
            get { return _systemList; }
            set { _systemList = value; }
        }

        public override IFormControl CreateUserControl(string title)
        {
            IFormControl userControl = CreateFormControl("FaultClearFormControl");
            userControl.InitialiseControl(this, title);

            return userControl;
        }

        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            FaultClearFormNode node = selectedNode as FaultClearFormNode;
            FaultClearFormNode newFormNode = newNode as FaultClearFormNode;
            // SystemList is copied after the base clone so the clone clears the same systems.
            newFormNode = base.CloneNode(node, newFormNode) as FaultClearFormNode;
            newFormNode.SystemList = new SystemsString { Systems = node.SystemList.Systems };

            return newFormNode;
        }

        public override void Validate()
        {
            StringBuilder errorMessages = new StringBuilder();

            try
            {
                base.Validate();

                // Anything thrown here, this throw included, lands in the catch below, which adds
                // the node-name prefix.
                if (errorMessages.Length > 0)
                {
                    throw new Exception(errorMessages.ToString());
                }
            }
            catch (Exception ex)
            {
                // Comparing the message with the collected text keeps that text from appearing
                // twice; a base failure "Missing title" on node "Step1" becomes "Error
                // Step1:Missing title ". Only the message text is carried into the new exception.
                if (ex.Message != errorMessages.ToString())
                {
                    throw new Exception(string.Format("Error {0}:{1} ", this.NodeName, ex.Message) + errorMessages.ToString());
                }
                else
                {
                    throw new Exception(string.Format("Error {0}:{1} ", this.NodeName, ex.Message));
                }
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override object Clone()
        {
            return CloneNode(this, new FaultClearFormNode());
        }
    }
}
