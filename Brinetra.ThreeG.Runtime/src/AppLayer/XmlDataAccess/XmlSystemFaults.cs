using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// List of all faults for a specific ECU/ECU System
    /// </summary>
    [Serializable]
    public class XmlSystemFaults
    {
        /// <summary>
        /// Each Faults element is one group of faults for this system.
        /// </summary>
        private XmlFaults[] _faults;
        private string _systemName;

        /// <summary>
        /// List of all faults for an ECU
        /// </summary>
        [XmlElement("Faults")]
        public XmlFaults[] Faults
        {
            get => _faults;
            set => _faults = value;
        }

        /// <summary>
        /// Mnemonic name of an ECU
        /// </summary>
        [XmlAttribute("systemName")]
        public string SystemName
        {
            // GetDtc copies this into DtcSystem for the matching fault.
            get => _systemName;
            set => _systemName = value;
        }

        /// <summary>
        /// Overloaded Constructor, takes name and faults as a parameter
        /// </summary>
        /// <param name="systemName">ECU Name</param>
        /// <param name="faults">Faults for this ECU</param>
        public XmlSystemFaults( string systemName, XmlFaults[] faults )
        {
            _systemName = systemName;
            _faults = faults;
        }

        /// <summary>
        /// Basic Constructor, ensures XML is serialized correctly
        /// </summary>
        public XmlSystemFaults() { }
    }
}
