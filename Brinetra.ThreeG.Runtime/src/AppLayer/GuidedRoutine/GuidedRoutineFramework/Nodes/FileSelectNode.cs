/*
 * A form step that lets the user pick a file. It carries a default selection, a start directory
 * and a full-path setting, all hidden and read-only in the property grid but stored as XML
 * attributes, plus the chosen path in SelectedPath. Its control is created by the name
 * "FileSelectNodeControl". Cloning is the base copy only, and Validate prefixes base failures with
 * the node name.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Brinetra.ThreeG.Utilities;

    [XmlType]
    public class FileSelectNode : FormNode
    {
        /// <summary>
        /// The default file selection type.
        /// </summary>
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string FileSelection { get; set; }

        /// <summary>
        /// Start directory when browsing for files.
        /// </summary>
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string StartDirectory { get; set; }

        /// <summary>
        /// Flag to indicate whether the result should be the full path or relative path.
        /// </summary>
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string SelectFullPath { get; set; }

        /// <summary>
        /// The path of the selected file.
        /// </summary>
        public string SelectedPath { get; set; }

        private object _errorObject = new object();

        private List<string> _fileSelectParametersNames = new List<string>();

        public FileSelectNode()
            : base()
        {
        }

        public override IFormControl CreateUserControl(string title)
        {
            IFormControl userControl = CreateFormControl("FileSelectNodeControl");
            userControl.InitialiseControl(this, title);
            return userControl;
        }

        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            FileSelectNode node = selectedNode as FileSelectNode;
            FileSelectNode newFileSelectNode = newNode as FileSelectNode;
            // CloneNode sets none of the selection, directory or path properties itself.
            newFileSelectNode = base.CloneNode(node, newFileSelectNode) as FileSelectNode;

            return newFileSelectNode;
        }

        public override void Validate()
        {
            StringBuilder errorMessages = new StringBuilder();

            // Both the base check and the collected-text test sit inside this try, so either
            // failure reaches the single catch below.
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
                // A base failure "No directory" on node "Pick" becomes "Error Pick:No directory "
                // with the collected text after it; when the caught message is that text itself,
                // only the prefixed message is thrown.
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
            // Clone hands CloneNode a fresh node, so the copy starts with all four properties
            // unset.
            return CloneNode(this, new FileSelectNode());
        }
    }
}
