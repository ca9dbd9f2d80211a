using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// Defines a single Real-Time Group Item
    /// </summary>
    public class RealTimeGroupItem : IXmlSerializable
    {
        /// <summary>
        /// Serialized by ReadXml and WriteXml, with Uid stored under "UID".
        /// </summary>
        private string _mnemonic;
        private Guid _uid;

        /// <summary>
        /// Standard Constructor, required for XML Serializations
        /// </summary>
        public RealTimeGroupItem() { }

        /// <summary>
        /// User Defines Constructor, populates a single Real-Time instance
        /// </summary>
        /// <param name="menemonic"></param>
        /// <param name="id"></param>
        public RealTimeGroupItem( string menemonic, Guid id )
        {
            _mnemonic = menemonic;
            _uid = id;
        }

        /// <summary>
        /// Mnemonic name for this item
        /// </summary>
        [XmlAttribute]
        public string Mnemonic
        {
            get => _mnemonic;
            set => _mnemonic = value;
        }

        /// <summary>
        /// Unique Id for this item (corresponds to a single LDI)
        /// </summary>
        [XmlAttribute]
        public Guid Uid
        {
            get => _uid;
            set => _uid = value;
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read XML Data
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml( XmlReader reader )
        {
            _mnemonic = reader.GetAttribute( "Mnemonic" );
            // A missing UID passes null to the Guid constructor, which throws. Malformed text
            // throws FormatException.
            _uid = new Guid( reader.GetAttribute( "UID" ) );
            reader.Read();
        }

        /// <summary>
        /// Write XML Data
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml( XmlWriter writer )
        {
            // Attribute names must match ReadXml.
            writer.WriteAttributeString( "UID", _uid.ToString() );
            writer.WriteAttributeString( "Mnemonic", _mnemonic );
        }
        #endregion
    }
}
