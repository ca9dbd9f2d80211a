using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Protocols
{
    /// <summary>
    /// The KWP2000 K-line protocol under the name its derived protocols use.
    /// </summary>
    public class KW2000Protocol : Kwp2000OnIso9141Protocol
    {
        public KW2000Protocol(Configuration config, PhysicalLayerSettings physicalLayerConfiguration)
            : base(config, physicalLayerConfiguration)
        {
        }
    }
}
