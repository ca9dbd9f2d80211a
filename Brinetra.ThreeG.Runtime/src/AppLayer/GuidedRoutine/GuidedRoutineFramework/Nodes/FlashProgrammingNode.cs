/*
 * A form step that names its target through EcuMnemonic, an XML attribute that stays editable in
 * the property grid, and builds its control by the name "FlashProgrammingNodeControl". CloneNode
 * adds nothing to the base copy, and Validate rewraps base failures with the node name.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using Brinetra.ThreeG.Utilities;
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Xml.Serialization;

    [XmlType]
    public class FlashProgrammingNode : FormNode
    {
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public string EcuMnemonic
        {
            get { return _ecuMnemonic; }
            set { _ecuMnemonic = value; }
        }
        /// <summary>
        /// Starts as an empty string, so a node read from XML without this attribute still has a
        /// non-null EcuMnemonic.
        /// </summary>
        private string _ecuMnemonic = string.Empty;

        public FlashProgrammingNode()
            : base()
        {

        }

        public override IFormControl CreateUserControl(string title)
        {
            IFormControl userControl = CreateFormControl("FlashProgrammingNodeControl");
            userControl.InitialiseControl(this, title);
            return userControl;
        }

        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            FlashProgrammingNode node = selectedNode as FlashProgrammingNode;
            FlashProgrammingNode newFlashProgrammingNode = newNode as FlashProgrammingNode;
            // EcuMnemonic is not set here; the clone is the base copy alone.
            newFlashProgrammingNode = base.CloneNode(node, newFlashProgrammingNode) as FlashProgrammingNode;

            return newFlashProgrammingNode;
        }

        public override void Validate()
        {
            StringBuilder errorMessages = new StringBuilder();

            try
            {
                base.Validate();

                if (errorMessages.Length > 0)
                {
                    throw new Exception(errorMessages.ToString());
                }
            }
            catch (Exception ex)
            {
                // A base failure "No target" on node "Flash1" becomes "Error Flash1:No target "
                // plus the collected text; a message equal to that text is not repeated.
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
            // A fresh node is the target, so its EcuMnemonic starts empty before CloneNode runs.
            return CloneNode(this, new FlashProgrammingNode());
        }
    }
}
