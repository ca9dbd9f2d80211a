using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    /// <summary>
    /// This class holds the host company details
    /// </summary>
    public class ConfigCompanyDetails : IXmlSerializable
    {
        /// <summary>
        /// Never set in the shown code, so SaveRequired stays false unless something else changes
        /// it.
        /// </summary>
        private bool _changed;
        private string _name = string.Empty;
        private string _address = string.Empty;
        private string _telephone = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigCompanyDetails()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="address"></param>
        /// <param name="telephone"></param>
        public ConfigCompanyDetails(string name, string address, string telephone)
        {
            _name = name;
            _address = address;
            _telephone = telephone;
        }

        /// <summary>
        /// Name of the host company
        /// </summary>
        [XmlAttribute("Name")]
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        /// <summary>
        /// Address of the host company
        /// </summary>
        [XmlAttribute("Address")]
        public string Address
        {
            set { _address = value; }
            get { return _address; }
        }

        /// <summary>
        /// Telephone number of the host company
        /// </summary>
        [XmlAttribute("Telephone")]
        public string Telephone
        {
            set { _telephone = value; }
            get { return _telephone; }
        }

        /// <summary>
        /// Is a save required
        /// </summary>
        public bool SaveRequired
        {
            get { return _changed; }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Get the schema
        /// </summary>
        /// <returns>always returns null</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read the XML
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {
            // GetAttribute returns null for a missing attribute, so these fields can become null
            // after reading even though they start empty.
            _name = reader.GetAttribute("Name");
            _address = reader.GetAttribute("Address");
            _telephone = reader.GetAttribute("Telephone");
            // Moves the reader past this element. Without this, the caller's deserializer would
            // stay on the same element.
            reader.Read();
        }

        /// <summary>
        /// Write the contents of this class to XML
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            // Written as attributes of the element the serializer has already opened. A null value
            // leaves the attribute out, so it reads back as null.
            writer.WriteAttributeString("Name", _name);
            writer.WriteAttributeString("Address", _address);
            writer.WriteAttributeString("Telephone", _telephone);
        }

        #endregion
    }
}
