using System.Collections.Generic;

namespace Brinetra.ThreeG.DataTypes.EOBD
{
    /// <summary>
    /// Ties an EOBD item to a PID: the item is offered only when that PID is supported (or, for
    /// NotSupported, only when it is not).
    /// </summary>
    public class PIDReliance
    {
        public PIDReliance(PIDLogic logic, ParameterID pid)
        {
            Logic = logic;
            PID = pid;
        }

        public PIDLogic Logic { get; private set; }
        public ParameterID PID { get; private set; }

        /// <summary>
        /// Whether the item is offered by a control unit that supports these PIDs.
        /// </summary>
        public bool IsMet(ICollection<ParameterID> supportedPids)
        {
            return supportedPids.Contains(PID) == (Logic == PIDLogic.Supported);
        }
    }
}
