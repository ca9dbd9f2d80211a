using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    // Form steps whose work is all in their form control (named "<node type>Control" in the
    // settings); routines list them among their nodes.

    [XmlType]
    public class OptionFormNode : InfoFormNode
    {
    }

    [XmlType]
    public class ManualTestFormNode : InfoFormNode
    {
    }

    [XmlType]
    public class VehicleInfoFormNode : InfoFormNode
    {
    }

    [XmlType]
    public class EcuIdentFormNode : InfoFormNode
    {
    }

    [XmlType]
    public class VehicleConfigFormNode : InfoFormNode
    {
    }

    [XmlType]
    public class WebSecurityNode : InfoFormNode
    {
    }

    [XmlType]
    public class TripRecorderFormNode : InfoFormNode
    {
    }

    [XmlType]
    public class TransponderSetupFormNode : InfoFormNode
    {
    }

    [XmlType]
    public class TransponderSetupFormNodeGen2 : InfoFormNode
    {
    }

    [XmlType]
    public class WpfDisplayNode : InfoFormNode
    {
    }
}
