using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// The last node of every routine (Id Int32.MaxValue, where a failed step also jumps), shown as the closing form.
    /// </summary>
    [XmlType]
    public class StopNode : InfoFormNode
    {
        public StopNode()
        {
            Id = int.MaxValue;
        }
    }
}
