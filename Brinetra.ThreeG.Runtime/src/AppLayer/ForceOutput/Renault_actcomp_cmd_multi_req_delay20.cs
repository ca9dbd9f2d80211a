/*
 * Runs the same request sequence as its base class but waits at least 20000 milliseconds between
 * sends, because it overrides delayTime after the base constructor.
 */
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    class Renault_actcomp_cmd_multi_req_delay20 : Renault_actcomp_cmd_multi_req
    {
        public Renault_actcomp_cmd_multi_req_delay20(ForceDataItem fdi)
            : base(fdi)
        {
            delayTime = 20000;
        }
    }
}
