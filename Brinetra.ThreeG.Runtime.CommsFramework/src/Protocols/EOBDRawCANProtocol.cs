/*
 * Passes messages through unchanged in both directions and exposes one CAN pass filter, built in
 * the constructor and returned by GetFilters.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Protocols
{
    internal class EOBDRawCANProtocol : Protocol
    {
        private List<Filter> _filters;

        public EOBDRawCANProtocol(Configuration config, PhysicalLayerSettings physicalLayerSettings)
            : base(config, physicalLayerSettings)
        {
            _filters = new List<Filter>() { new CanFilter(new byte[] { 0xFF, 0xFF, 0xFF, 0 }, new byte[] { 0x18, 0xDA, 0xF1, 0 }, FilterType.Pass) };
            // The one filter in the list gets identifier 1 after it is built.
            _filters[0].FilterId = 1;
        }

        public override Message WrapMessage(Message request)
        {
            return request;
        }

        public override Message UnwrapMessage(Message response)
        {
            return response;
        }
        /// <summary>
        /// Returns the field itself, so any caller that edits this list edits this instance's
        /// filters.
        /// </summary>
        public override List<Filter> GetFilters()
        {
            return _filters;
        }

    }
}
