/*
 * Holds one probable cause of a fault: its rank, id, texts and test ids. Because the class
 * implements IXmlSerializable, XmlSerializer calls ReadXml and WriteXml, and those methods choose
 * the attribute names (id, rank, potentialFailure and so on). The [XmlAttribute] markings on the
 * properties therefore do not set the names. XmlProbableCauses holds these objects as its
 * probableCause elements, and XmlFault holds that list.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// XML Definition of a Single Probable Cause
    /// </summary>
    [Serializable]
    public class XmlProbableCause : IXmlSerializable
    {
        /// <summary>
        /// Rank is a byte, so its range is 0 to 255. In ReadXml, Convert.ToByte throws
        /// OverflowException for a value such as "256", and a missing rank attribute gives 0.
        /// </summary>
        private byte _rank;
        private int _causeId;
        private string _potentialFailureText;
        private string _probableCauseTest;
        private string _potentialFailureTestId;
        private string _potentialFailureIfYes;
        private string _potentiallFailureIfNo;

        /// <summary>
        /// Constructor, used to populate a single Fault ProbableCause
        /// </summary>
        public XmlProbableCause( byte Rank, int CauseId, string PotFailureText, string ProbableCauseText, string PotentialTestId,  string PotentialIfYes, string PotentialIfNo )
        {
            // The ProbableCauseText argument is stored in _probableCauseTest and comes back
            // through ProbableCauseTest.
            _rank = Rank;
            _causeId = CauseId;
            _potentialFailureText = PotFailureText;
            _probableCauseTest = ProbableCauseText;
            _potentialFailureTestId = PotentialTestId;
            _potentialFailureIfYes = PotentialIfYes;
            _potentiallFailureIfNo = PotentialIfNo;
        }

        /// <summary>
        /// Blank Constructor required for deserialising from XML file
        /// </summary>
        public XmlProbableCause()  { }
 

        /// <summary>
        /// Probable Cause Rank
        /// </summary>
        [XmlAttribute]
        public byte Rank
        {
            get => _rank;
            set => _rank = value;
        }

        /// <summary>
        /// Probable Cause Id
        /// </summary>
        [XmlAttribute]
        public int CauseId
        {
            get => _causeId;
            set => _causeId = value;
        }

        /// <summary>
        /// Potential Failure Text ID
        /// </summary>
        [XmlAttribute]
        public string PotentialFailureText
        {
            get => _potentialFailureText;
            set => _potentialFailureText = value;
        }

        /// <summary>
        /// Probable Cause Test id
        /// </summary>
        [XmlAttribute]
        public string ProbableCauseTest
        {
            get => _probableCauseTest;
            set => _probableCauseTest = value;
        }

        /// <summary>
        /// Potential Failure If No
        /// </summary>
        [XmlAttribute]
        public string PotentiallFailureIfNo
        {
            get => _potentiallFailureIfNo;
            set => _potentiallFailureIfNo = value;
        }

        /// <summary>
        /// Potential Failure Test Id
        /// </summary>
        [XmlAttribute]
        public string PotentialFailureTestId
        {
            get => _potentialFailureTestId;
            set => _potentialFailureTestId = value;
        }

        /// <summary>
        /// Potential Failure if Yes
        /// </summary>
        [XmlAttribute]
        public string PotentialFailureIfYes
        {
            get => _potentialFailureIfYes;
            set => _potentialFailureIfYes = value;
        }


        #region IXmlSerializable Members

        /// <summary>
        /// GetSchema returns null because no schema is supplied for this type.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read XML Data
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {
            // Attributes are looked up by name. A missing id gives null, which Convert.ToInt32
            // turns into 0. A missing string attribute leaves its field null.
            _causeId = Convert.ToInt32(reader.GetAttribute("id"));
            _rank = Convert.ToByte(reader.GetAttribute("rank"));
            _potentialFailureText = reader.GetAttribute("potentialFailure");
            _probableCauseTest = reader.GetAttribute("probableCauseTest");
            // The XML name potentialCauseTestId differs from the property name
            // PotentialFailureTestId. WriteXml uses the same XML name, so a write followed by a
            // read keeps the value.
            _potentialFailureTestId = reader.GetAttribute("potentialCauseTestId");
            _potentialFailureIfYes = reader.GetAttribute("potentialFailureIfYes");
            _potentiallFailureIfNo = reader.GetAttribute( "potentialFailureIfNo" );

            // This moves the reader past the current element so the serializer can go on to the
            // next probableCause sibling.
            reader.Read();
        }

        /// <summary>
        /// Write XML Data
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            // Only attributes are written here, because the serializer writes the element's start
            // and end itself. These names must stay the same as the ones ReadXml reads, or saved
            // files will not load back into the same fields.
            writer.WriteAttributeString("id", _causeId.ToString());
            writer.WriteAttributeString("rank", _rank.ToString());
            writer.WriteAttributeString("potentialFailure", _potentialFailureText);
            writer.WriteAttributeString("probableCauseTest", _probableCauseTest);
            writer.WriteAttributeString("potentialCauseTestId",_potentialFailureTestId);
            writer.WriteAttributeString("potentialFailureIfYes", _potentialFailureIfYes);
            writer.WriteAttributeString("potentialFailureIfNo", _potentiallFailureIfNo);
        }
        #endregion
    }
}
