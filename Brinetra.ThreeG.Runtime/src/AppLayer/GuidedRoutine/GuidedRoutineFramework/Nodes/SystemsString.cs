using System.ComponentModel;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// The ECU systems a fault node works on, as a comma-separated list of system mnemonics.
    /// </summary>
    [XmlType]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SystemsString
    {
        [XmlAttribute]
        public string Systems { get; set; }

        public override string ToString()
        {
            return Systems ?? string.Empty;
        }
    }
}
