/*
 * A CAN filter that also carries a protocol hash and folds it into the base filter's hash code.
 */
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.CommsFramework.Errors;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Filters
{
    public class VCAND32Filter : CanFilter
    {
        private int _protocolHash;

        /// <summary>
        /// Defaults the filter type to Pass.
        /// </summary>
        public VCAND32Filter(byte[] maskFilter, byte[] patternFilter, int protocolHash)
            : this(maskFilter, patternFilter, protocolHash, FilterType.Pass)
        {
        }

        public VCAND32Filter(byte[] maskFilter, byte[] patternFilter, int protocolHash, FilterType filterType) : base(maskFilter, patternFilter, filterType)
        {
            _protocolHash = protocolHash;
        }

    
        public override int GetHashCode()
        {
            // XOR mixes in the protocol hash: base 0x0F with hash 0x03 gives 0x0C, and a hash of 0
            // leaves the base value unchanged.
            return base.GetHashCode() ^ _protocolHash;
        }

      
    }
}
