using System;
using System.Xml.Serialization;


namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// Type of display to render
    /// </summary>
    [XmlType]
    public enum LiveDataDisplayType
    {
        /// <summary>
        /// XmlType enum: XmlSerializer writes member names, so renaming breaks routine XML that is
        /// already stored.
        /// </summary>
        Digital,
        Analogue
    }
}
