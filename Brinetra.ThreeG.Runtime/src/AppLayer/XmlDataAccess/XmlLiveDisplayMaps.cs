using System;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// List of Live Display Maps
    /// </summary>
    [Serializable]
    public class XmlLiveDisplayMaps
    {
        /// <summary>
        /// One entry per DisplayMapping element, in file order.
        /// </summary>
        private XmlLiveDisplayMap[] _displayMap;

        /// <summary>
        /// List of Display Maps
        /// </summary>
        [XmlElement("DisplayMapping")]
        public XmlLiveDisplayMap[] DisplayMap
        {
            get => _displayMap;
            set => _displayMap = value;
        }

        /// <summary>
        /// Required Empty Constructor
        /// </summary>
        public XmlLiveDisplayMaps() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="DisplayMappings">Display Mappings to add to the list</param>
        public XmlLiveDisplayMaps( XmlLiveDisplayMap[] DisplayMappings )
        {
            // The array is kept by reference, not copied.
            _displayMap = DisplayMappings;
        }
    }
}
