using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// List of all faults (No info about the ECU / ECU System)
    /// </summary>
    [Serializable]
    public class XmlFaults
    {
        /// <summary>
        /// The Fault elements of one Faults group, in file order, which is also the order they
        /// appear in the full list.
        /// </summary>
        private XmlFault[] _fault;

        /// <summary>
        /// List of all Fault from the Fault Explorer File
        /// </summary>
        [XmlElement("Fault")]
        public XmlFault[] Fault
        {
            get => _fault;
            set => _fault = value;
        }

        /// <summary>
        /// Constructor, which takes already defined Xml Fault
        /// </summary>
        /// <param name="fault"></param>
        public XmlFaults( XmlFault[] fault )
        {
            // The array is kept by reference, not copied.
            _fault = fault;
        }

        /// <summary>
        /// Basic Constructor, ensures XML is serialized correctly
        /// </summary>
        public XmlFaults() { }
    }
}
