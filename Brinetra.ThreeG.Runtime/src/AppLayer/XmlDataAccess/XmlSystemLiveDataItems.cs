/*
 * Groups the live data items that belong to one system. The system mnemonic is written as the
 * System attribute, and each XmlLiveDataItem is written as a LiveDataItem child element.
 */
using System;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// System Live data items
    /// </summary>
    [Serializable]
    public class XmlSystemLiveDataItems
    {
        private XmlLiveDataItem[] _liveDataItems;
        private string _systemMnemonic;


        public XmlSystemLiveDataItems() { }

        /// <summary>
        /// The array reference is stored as given, so later changes to that array show through
        /// LiveDataItems.
        /// </summary>
        public XmlSystemLiveDataItems(XmlLiveDataItem[] liveDataItems, string system)
        {
            this._liveDataItems = liveDataItems;
            this._systemMnemonic = system;
        }

        [XmlAttribute("System")]
        public string SystemMnemonic
        {
            get => _systemMnemonic;
            set => _systemMnemonic = value;
        }

        /// <summary>
        /// List of Live Data Items
        /// </summary>
        [XmlElement("LiveDataItem")]
        public XmlLiveDataItem[] LiveDataItems
        {
            get => _liveDataItems;
            set => _liveDataItems = value;
        }


    }
}
