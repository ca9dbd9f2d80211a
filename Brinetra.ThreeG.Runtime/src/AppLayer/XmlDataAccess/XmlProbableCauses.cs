using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// List of all Probable Causes for a specific Fault
    /// </summary>
    [Serializable]
    public class XmlProbableCauses
    {
        /// <summary>
        /// One entry per probableCause element, in file order.
        /// </summary>
        private XmlProbableCause[] _probableCause;


        /// <summary>
        /// List of all probable Causes for a single fault
        /// </summary>
        [XmlElement("probableCause")]
        public XmlProbableCause[] ProbableCause
        {
            get => _probableCause;
            set => _probableCause = value;
        }

        /// <summary>
        /// Default Constructor, required for Serialisation 
        /// </summary>
        public XmlProbableCauses() { }

        /// <summary>
        /// Constructor, which takes already defined XmlProbableCause
        /// </summary>
        /// <param name="ProbCauses"></param>
        public XmlProbableCauses( XmlProbableCause[] ProbCauses )
        {
            // The array is kept by reference, not copied.
            _probableCause = ProbCauses;
        }
    }
}
