/*
 * A form step that holds the list of data-entry fields and builds its control under the name
 * "DataEntryFormNodeControl". Setting Parent passes the routine's Variables to that list, which
 * hands them to each field, so patterns and mask lengths can read variables. Cloning copies the
 * base node, then adds a clone of every field.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using System.Diagnostics;    
    using System.Xml.Serialization;

    [XmlType]
    [DebuggerDisplay("DataEntryFormNode")]
    public class DataEntryFormNode : FormNode
    {
        /// <summary>
        /// A list assigned through the setter gets no Variables until Parent is set again.
        /// </summary>
        private DataEntryElements _dataEntryElements = new DataEntryElements();

        public DataEntryFormNode()
            : base()
        {
        }

        [XmlArray]
        public DataEntryElements DataEntryElements
        {
            get { return _dataEntryElements; }
            set { _dataEntryElements = value; }
        }

        public override IFormControl CreateUserControl(string title)
        {
            IFormControl userControl = CreateFormControl("DataEntryFormNodeControl");
            userControl.InitialiseControl(this, title);

            return userControl;
        }

        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            DataEntryFormNode node = selectedNode as DataEntryFormNode;
            DataEntryFormNode newDataEntryNode = newNode as DataEntryFormNode;

            newDataEntryNode = base.CloneNode(node, newDataEntryNode) as DataEntryFormNode;

            // Each field is copied into the copy's own collection, which already holds the
            // parent's Variables, so editing the copy leaves the source step unchanged.
            foreach (DataEntryElement element in node.DataEntryElements)
            {
                newDataEntryNode.DataEntryElements.Add(element.Clone() as DataEntryElement);
            }

            return newDataEntryNode;
        }

        [XmlIgnore]
        public override GuidedRoutine Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
                // A null parent leaves the fields with whatever Variables they already had.
                if (value != null)
                {
                    _dataEntryElements.Variables = value.Variables;
                }
            }
        }

        public override object Clone()
        {
            // A fresh node is passed so the copy's field list starts empty before CloneNode adds
            // the cloned fields.
            return CloneNode(this, new DataEntryFormNode());
        }
    }
}
