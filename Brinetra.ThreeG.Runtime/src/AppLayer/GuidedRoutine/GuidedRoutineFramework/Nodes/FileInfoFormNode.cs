/*
 * An information-form step that records a file name and location, both hidden from the property
 * grid and read-only there, and builds its control by the name "FileInfoNodeControl".
 * GetGuidedRoutinesImagesPath turns the configured images path into a usable folder path. Cloning
 * adds nothing to the base copy, and validation failures are rethrown with the node name in front.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Xml.Serialization;
    using Brinetra.ThreeG.Utilities;

    [XmlType]
    public class FileInfoFormNode : InfoFormNode
    {
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string FileName { get; set; }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string FileLocation { get; set; }

        public FileInfoFormNode()
            : base()
        {                   
        }

        public override IFormControl CreateUserControl(string title)
        {
            IFormControl userControl = CreateFormControl("FileInfoNodeControl");
            userControl.InitialiseControl(this, title);

            return userControl;
        }

        public string GetGuidedRoutinesImagesPath()
        {
            string guidedRoutinesImagesPath = GuidedRoutineFrameworkConfig.GuidedRoutinesImagesPath();

            // The token test is case-sensitive, so a lowercase token takes the relative branch
            // instead.
            if (guidedRoutinesImagesPath.Contains("%COMMONAPPDATA%"))
            {
                // The token is replaced by the machine-wide application-data folder wherever it
                // occurs; the rest of the configured path stays as written.
                guidedRoutinesImagesPath = guidedRoutinesImagesPath.Replace("%COMMONAPPDATA%",
                                                                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            }
            else
            {
                // Without the token the configured path gets ".\" in front, so a setting "Images"
                // becomes ".\Images", resolved against the current working directory; the setting
                // is read again here rather than reusing the local.
                guidedRoutinesImagesPath = @".\" + GuidedRoutineFrameworkConfig.GuidedRoutinesImagesPath();
            }

            return guidedRoutinesImagesPath;
        }

        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            FileInfoFormNode fileInfoNode = selectedNode as FileInfoFormNode;
            FileInfoFormNode newFileInfoNode = newNode as FileInfoFormNode;
            // FileName and FileLocation are not set here; CloneNode adds nothing to the base copy.
            newFileInfoNode = base.CloneNode(fileInfoNode, newFileInfoNode) as FileInfoFormNode;

            return newFileInfoNode;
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
                // Base failures keep their text behind an "Error {node}:" prefix, with the
                // collected text appended unless it is the message itself; the original exception
                // object is not attached.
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
            return CloneNode(this, new FileInfoFormNode());
        }
    }
}
