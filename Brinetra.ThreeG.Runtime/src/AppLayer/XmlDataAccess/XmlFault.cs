using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// Single Fault
    /// </summary>
    [Serializable]
    public class XmlFault
    {
        /// <summary>
        /// RawFaultCode is the key GetDtc matches on, and DisplayCode is what the full list shows
        /// in hex.
        /// </summary>
        private int _rawFaultCode;
        private int _displayCode;
        private string _displayString;
        private XmlProbableCauses _probableCauses;

        /// <summary>
        /// Constructor to populate Xml Fault
        /// </summary>
        /// <param name="rawFaultCode">Raw Fault Code (Hex value)</param>
        /// <param name="displayCode">Displayed Fault Code</param>
        /// <param name="displayString">Description</param>
        public XmlFault(int rawFaultCode, int displayCode, string displayString, XmlProbableCauses probCauses)
        {
            _rawFaultCode = rawFaultCode;
            _displayCode = displayCode;
            _displayString = displayString;
            _probableCauses = probCauses;
        }

        /// <summary>
        /// Additional Constructor, accepting freeze frame and probable cause ids
        /// </summary>
        /// <param name="rawFaultCode">Raw Fault Code (Hex value)</param>
        /// <param name="displayCode">Displayed Fault Code</param>
        /// <param name="displayString">Description</param>
        public XmlFault(int rawFaultCode, int displayCode, string displayString, string freezeframeId, string probableCauseId)
        {
            // freezeframeId and probableCauseId are not stored, so ProbableCauses stays null with
            // this constructor.
            _rawFaultCode = rawFaultCode;
            _displayCode = displayCode;
            _displayString = displayString;
        }

        /// <summary>
        /// Default Constructor, ensures XML is saved correctly
        /// </summary>
        public XmlFault() { }


        /// <summary>
        /// List of Probable Causes
        /// </summary>
        [XmlElement("probableCauses")]
        public XmlProbableCauses ProbableCauses
        {
            // Serialized as a child element, unlike the other members, which are attributes.
            get => _probableCauses;
            set => _probableCauses = value;
        }

        /// <summary>
        /// Raw Fault Code 
        /// Sent in the messages as Hex code, and does not correspond to the display code
        /// </summary>
        [XmlAttribute("rawFaultCode")]
        public int RawFaultCode
        {
            get => _rawFaultCode;
            set => _rawFaultCode = value;
        }

        /// <summary>
        /// Displayed Fault Code
        /// </summary>
        [XmlAttribute("displayCode")]
        public int DisplayCode
        {
            get => _displayCode;
            set => _displayCode = value;
        }

        /// <summary>
        /// Fault Description
        /// </summary>
        [XmlAttribute("displayString")]
        public string DisplayString
        {
            get => _displayString;
            set => _displayString = value;
        }
    }
}
