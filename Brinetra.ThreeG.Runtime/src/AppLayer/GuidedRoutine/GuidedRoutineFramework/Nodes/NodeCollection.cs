using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// The nodes of a routine; sorted by Id so that GuidedRoutine.FindNode can search it.
    /// </summary>
    public class NodeCollection : List<Node>
    {
    }
}
