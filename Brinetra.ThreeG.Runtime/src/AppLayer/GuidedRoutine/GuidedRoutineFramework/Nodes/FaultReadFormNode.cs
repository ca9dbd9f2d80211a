/*
 * A form step that reads faults for a listed set of systems. It holds a SystemsString shown under
 * its own property-grid category and builds its control by the name "FaultReadFormControl".
 * Cloning copies the base node and then the system list, and Validate rethrows base failures
 * prefixed with the node name.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Windows.Forms.Design;
    using System.Xml.Serialization;
    using Brinetra.ThreeG.Utilities;

    [XmlType]
    public class FaultReadFormNode : FormNode
    {
        /// <summary>
        /// Starts non-null, so CloneNode can read SystemList.Systems even when no list was ever
        /// assigned.
        /// </summary>
        private SystemsString _systemList = new SystemsString();

        public FaultReadFormNode()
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
            IFormControl userControl = CreateFormControl("FaultReadFormControl");
            userControl.InitialiseControl(this, title);

            return userControl;
        }

        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            FaultReadFormNode node = selectedNode as FaultReadFormNode;
            FaultReadFormNode newFormNode = newNode as FaultReadFormNode;
            // SystemList is copied after the base clone so the clone reads the same systems.
            newFormNode = base.CloneNode(node, newFormNode) as FaultReadFormNode;
            newFormNode.SystemList = new SystemsString { Systems = node.SystemList.Systems };

            return newFormNode;
        }

        public override void Validate()
        {
            StringBuilder errorMessages = new StringBuilder();

            try
            {
                base.Validate();

                // This throw is caught by the catch below, which then takes the branch that does
                // not repeat the collected text.
                if (errorMessages.Length > 0)
                {
                    throw new Exception(errorMessages.ToString());
                }
            }
            catch (Exception ex)
            {
                // A base failure "No systems" on node "Read1" comes out as "Error Read1:No systems
                // " with the collected text after it; only the message text survives into the new
                // exception.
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
            // Starts from a fresh node so CloneNode fills an empty copy.
            return CloneNode(this, new FaultReadFormNode());
        }
    }
}
