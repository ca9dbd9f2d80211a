using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// Defines behaviour for a live item group crumb file makers.
    /// </summary>
    public interface IGroupDataSerializer
    {
        /// <summary>
        /// Serializes the group data.
        /// </summary>
        /// <param name="file">The file to serialize to.</param>
        /// <param name="groupUid">The selected group unique ID.</param>
        /// <param name="mnemonic">The the selected ECU mnemonic.</param>
        /// <param name="liveItems">The live item unique IDs of the selected items.</param>
        void Serialize(SavedGroupFile file, Guid groupUid, string mnemonic, List<Guid> liveItems);

        /// <summary>
        /// Deserializes the group data.
        /// </summary>
        /// <param name="file">The file to use in the deserialize operation.</param>
        /// <param name="groupUid">The selected group unique ID.</param>
        /// <param name="mnemonic">The the selected ECU mnemonic.</param>
        /// <returns>The live item UIDs in the selected group.</returns>
        List<Guid> Deserialize(SavedGroupFile file, out Guid groupUid, out string mnemonic);
    }
}
