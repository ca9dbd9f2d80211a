/*
 * An information-form step, built on InfoFormNode, whose control is created by the name
 * "FileDownloadNodeControl". It adds no fields, so cloning is the base copy, and Validate only
 * rewraps base failures with the node name.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using Brinetra.ThreeG.Utilities;
    using System;
    using System.Text;
    using System.Xml.Serialization;

    [XmlType]
    public class FileDownloadNode : InfoFormNode
    {
        public FileDownloadNode() :
            base()
        {
        }

        public override IFormControl CreateUserControl(string title)
        {
            IFormControl userControl = CreateFormControl("FileDownloadNodeControl");
            userControl.InitialiseControl(this, title);

            return userControl;
        }

        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            FileDownloadNode node = selectedNode as FileDownloadNode;
            FileDownloadNode newFileDownloadNode = newNode as FileDownloadNode;
            // No fields of its own to copy, so the base copy is the whole clone.
            newFileDownloadNode = base.CloneNode(node, newFileDownloadNode) as FileDownloadNode;

            return newFileDownloadNode;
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
                // A base failure "Bad file" on node "Get" becomes "Error Get:Bad file " plus the
                // collected text; when the caught message is the collected text itself, it is not
                // repeated.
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
            // A fresh node is the target of CloneNode.
            return CloneNode(this, new FileDownloadNode());
        }
    }
}
