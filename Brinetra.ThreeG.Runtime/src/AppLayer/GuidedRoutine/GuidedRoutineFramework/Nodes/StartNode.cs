using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// The first node of every routine (Id 0), shown as the welcome form.
    /// </summary>
    [XmlType]
    public class StartNode : InfoFormNode
    {
        public StartNode()
        {
            Id = 0;
        }
    }
}
