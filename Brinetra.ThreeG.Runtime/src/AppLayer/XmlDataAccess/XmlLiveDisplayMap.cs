using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// Single Live Data Display Map
    /// </summary>
    [Serializable]
    public class XmlLiveDisplayMap : IXmlSerializable
    {
        /// <summary>
        /// Serialized by ReadXml and WriteXml, so FkId is stored as "FK_LiveItemMap" and
        /// DisplayText as "Text".
        /// </summary>
        private int _fkId;
        private string _mnemonic;
        private double _minValue;
        private double _maxValue;
        private int _mapValue;
        private int _displayOrder;
        private string _displayText;

        /// <summary>
        /// Constructor
        /// </summary>
        public XmlLiveDisplayMap()
        {
        }

        /// <summary>
        /// Constructor, populates item
        /// </summary>
        /// <param name="fkId"></param>
        /// <param name="mnemonic"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="mapValue"></param>
        /// <param name="order"></param>
        /// <param name="text"></param>
        public XmlLiveDisplayMap(int fkId, string mnemonic, double minValue, double maxValue, int mapValue, int order, string text)
        {
            // Constructor argument order differs from the assignment order. order maps to
            // DisplayOrder, and text maps to DisplayText.
            _fkId = fkId;
            _mnemonic = mnemonic;
            _minValue = minValue;
            _mapValue = mapValue;
            _maxValue = maxValue;
            _displayOrder = order;
            _displayText = text;
        }

        /// <summary>
        /// Foreign Key Id
        /// </summary>
        [XmlAttribute]
        public int FkId
        {
            get => _fkId;
            set => _fkId = value;
        }

        /// <summary>
        /// Mnemonic Name
        /// </summary>
        [XmlAttribute]
        public string Mnemonic
        {
            get => _mnemonic;
            set => _mnemonic = value;
        }

        /// <summary>
        /// Min Value for the String
        /// </summary>
        [XmlAttribute]
        public double MinValue
        {
            get => _minValue;
            set => _minValue = value;
        }

        /// <summary>
        /// Max Value for string
        /// </summary>
        [XmlAttribute]
        public double MaxValue
        {
            get => _maxValue;
            set => _maxValue = value;
        }

        /// <summary>
        /// Numeric Value to display
        /// </summary>
        [XmlAttribute]
        public int MapValue
        {
            get => _mapValue;
            set => _mapValue = value;
        }

        /// <summary>
        /// What order to display this Mapping
        /// </summary>
        [XmlAttribute]
        public int DisplayOrder
        {
            get => _displayOrder;
            set => _displayOrder = value;
        }

        /// <summary>
        /// String Value
        /// </summary>
        [XmlAttribute]
        public string DisplayText
        {
            get => _displayText;
            set => _displayText = value;
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Nothing to do here
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Populates Data in this class from Xml data
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {
            _mnemonic = reader.GetAttribute("Mnemonic");
            _fkId = Convert.ToInt32(reader.GetAttribute("FK_LiveItemMap"));
            // WriteXml stores limits with the invariant culture. Values written earlier under the
            // current culture, like "1,5", are still read through the current culture.
            _minValue = ParseLimit(reader.GetAttribute("MinValue"));
            _maxValue = ParseLimit(reader.GetAttribute("MaxValue"));
            _mapValue = Convert.ToInt32(reader.GetAttribute("MapValue"));
            _displayOrder = Convert.ToInt32(reader.GetAttribute("DisplayOrder"));
            _displayText = reader.GetAttribute("Text");

            // Moves past this element so the next DisplayMapping is read. This expects an empty
            // element.
            reader.Read();
        }

        /// <summary>
        /// Writes Xml Didsplay mapping
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            // These names must stay equal to those in ReadXml for written files to load back.
            writer.WriteAttributeString("FK_LiveItemMap", FkId.ToString());
            writer.WriteAttributeString("Mnemonic", Mnemonic);
            writer.WriteAttributeString("MinValue", MinValue.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MaxValue", MaxValue.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MapValue", MapValue.ToString());
            writer.WriteAttributeString("DisplayOrder", DisplayOrder.ToString());
            writer.WriteAttributeString("Text", DisplayText);
        }

        /// <summary>
        /// Parses a limit written with the invariant culture, or else with the current culture
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static double ParseLimit(string text)
        {
            double value;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return Convert.ToDouble(text);
        }
        #endregion
    }
}
