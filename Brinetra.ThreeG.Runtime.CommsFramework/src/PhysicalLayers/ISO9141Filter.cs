using Brinetra.ThreeG.Runtime.CommsFramework.Filters;

namespace Brinetra.ThreeG.Runtime.CommsFramework.PhysicalLayers
{
    /// <summary>
    /// The K-line pass filter: a one-byte zero mask lets every message through.
    /// </summary>
    public class ISO9141Filter : Filter
    {
        public ISO9141Filter()
            : base(new byte[] { 0 }, new byte[] { 0 }, null, FilterType.Pass)
        {
        }
    }
}
