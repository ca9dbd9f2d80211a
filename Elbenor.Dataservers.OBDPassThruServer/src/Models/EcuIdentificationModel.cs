/*
 * A static facade over the ECU identification model held in OBDPassThruCommand.SharedModels. Each
 * member reads that property at every call and forwards to its EcuIdentificationModel, so callers
 * reach whichever shared instance is current. This class keeps no state of its own.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.Models
{
    /// <summary>
    /// The ECU identification model the commands share (ModelManager's), reached statically by
    /// INFOCONFIG and INFO.
    /// </summary>
    public static class EcuIdentificationModel
    {
        public static List<EcuIdentItem> EcuIdentList
        {
            get { return OBDPassThruCommand.SharedModels.EcuIdentificationModel.EcuIdentList; }
        }

        public static Dictionary<string, string> IdentDisplayDict
        {
            get { return OBDPassThruCommand.SharedModels.EcuIdentificationModel.IdentDisplayDict; }
        }

        public static Error ObtainEcuIdentList(out bool identItems)
        {
            return OBDPassThruCommand.SharedModels.EcuIdentificationModel.ObtainEcuIdentList(out identItems);
        }

        public static Error ReadEcuIdentInfo()
        {
            return OBDPassThruCommand.SharedModels.EcuIdentificationModel.ReadEcuIdentInfo();
        }
    }
}
