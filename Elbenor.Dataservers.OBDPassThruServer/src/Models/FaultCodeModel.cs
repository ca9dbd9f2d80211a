using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.Models
{
    /// <summary>
    /// The fault code model the commands share (ModelManager's), reached statically by READCODES.
    /// </summary>
    public static class FaultCodeModel
    {
        public static Fault[] Faults
        {
            get { return OBDPassThruCommand.SharedModels.FaultCodeModel.Faults; }
        }

        public static Error ReadFaults(params object[] faultParams)
        {
            return OBDPassThruCommand.SharedModels.FaultCodeModel.ReadFaults(faultParams);
        }
    }
}
