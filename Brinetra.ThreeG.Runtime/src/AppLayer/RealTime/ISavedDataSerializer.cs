using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// Defines behaviour for a live data crumb file serializer.
    /// </summary>
    public interface ISavedDataSerializer
    {
        /// <summary>
        /// Serializes the specified live data session.
        /// </summary>
        /// <param name="file">The file to use in serialization.</param>
        /// <param name="data">The data to serialize.</param>
        /// <param name="sampleCount">The sample count.</param>
        void Serialize(SavedDataFile file, Dictionary<System.Guid, Dictionary<int, double>> data, int sampleCount);

        /// <summary>
        /// Deserializes the specified data into a live data session.
        /// </summary>
        /// <param name="file">The file to use in serialization.</param>
        /// <param name="sampleCount">The sample count.</param>
        /// <returns>A Dictionary keyed on <c>Guid</c> containing the deserialized live data.</returns>
        Dictionary<System.Guid, Dictionary<int, double>> Deserialize(SavedDataFile file, out int sampleCount);
    }
}
