using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// A form that shows its sub-heading and note and leaves through its branches when the user
    /// goes on; the base of the forms that do some work before they are left.
    /// </summary>
    [XmlType]
    public class InfoFormNode : FormNode
    {
        public override IFormControl CreateUserControl(string title)
        {
            IFormControl control = CreateFormControl(GetType().Name + "Control");
            control.InitialiseControl(this, title);
            return control;
        }

        public override object Clone()
        {
            return CloneNode(this, (Node)System.Activator.CreateInstance(GetType()));
        }
    }
}
