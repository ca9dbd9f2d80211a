using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// LiveData Monitor Types for Associated Checks
    /// </summary>
    [XmlType]
    public enum LiveDataMonitorType
    {
        /// <summary>
        /// XmlType enum serialized by name; renaming breaks stored routine XML.
        /// </summary>
        Check,
        Info
    }
}
