namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Xml.Serialization;

    /// <summary>
    /// Form step that clears fault codes for the systems listed in SystemList, shown through
    /// FaultClearFormControl.
    /// </summary>
    [XmlType]
    public class FaultClearFormNode : FormNode
    {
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
            // SystemList is not copied here, so the clone keeps its own new SystemsString unless
            // the base copies it.
            newFormNode = base.CloneNode(node, newFormNode) as FaultClearFormNode;

            return newFormNode;
        }

        /// <summary>
        /// Wraps base validation failures with the node name. errorMessages stays empty, so the
        /// suffix adds nothing.
        /// </summary>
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
