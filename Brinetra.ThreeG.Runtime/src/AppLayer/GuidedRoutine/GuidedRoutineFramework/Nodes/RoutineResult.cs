using System;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// One result a routine run by a RunRoutineNode can report, as listed in its RoutineDetail.
    /// </summary>
    [Serializable]
    public class RoutineResult
    {
        [XmlAttribute]
        public string ResultId { get; set; }

        [XmlAttribute]
        public string ResultDescription { get; set; }
    }
}
