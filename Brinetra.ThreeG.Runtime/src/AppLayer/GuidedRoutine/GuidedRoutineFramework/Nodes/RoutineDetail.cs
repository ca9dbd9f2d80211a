/*
 * A plain data holder for one routine's settings and results, read from and written to XML by
 * XmlSerializer, with each scalar property as an attribute and the results as a nested list.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    [Serializable]
    public class RoutineDetail
    {
        /// <summary>
        /// Both timers start at zero and keep that value when the XML has no matching attribute,
        /// because deserialization leaves unset members at their initial values.
        /// </summary>
        private int _routineTimer;
        private int _resultsIntervalTimer;
        /// <summary>
        /// Strings start empty rather than null, so a missing attribute reads back as an empty
        /// string and a fresh object serializes with empty attributes instead of omitting them.
        /// </summary>
        private string _routineDescription = "";
        private string _routineExplanation = "";
        private string _routineId = "";
        private string _extraData = "";
        /// <summary>
        /// Defaults to true, so XML without this attribute deserializes as true.
        /// </summary>
        private bool _stopSentOnCancel = true;
        private RoutineResult[] _routineResults;

        /// <summary>
        /// ReadOnly and Browsable(false) keep the property out of property-grid editing and do not
        /// change the XML output.
        /// </summary>
        [XmlAttribute]
        [ReadOnly(true)]
        [Browsable(false)]
        public string RoutineDescription
        {
            get { return _routineDescription; }
            set { _routineDescription = value; }
        }
        [XmlAttribute]
        [ReadOnly(true)]
        [Browsable(false)]
        public string RoutineExplanation
        {
            get { return _routineExplanation; }
            set { _routineExplanation = value; }
        }
        [XmlAttribute]
        [ReadOnly(true)]
        [Category("BaseInformation")]
        [Browsable(false)]
        public string RoutineId
        {
            get { return _routineId; }
            set { _routineId = value; }
        }
        [XmlAttribute]
        [ReadOnly(true)]
        [Category("BaseInformation")]
        [Browsable(false)]
        public string ExtraData
        {
            get { return _extraData; }
            set { _extraData = value; }
        }
        [XmlAttribute]
        [ReadOnly(true)]
        [Category("BaseInformation")]
        [Browsable(false)]
        public int RoutineTimer
        {
            get { return _routineTimer; }
            set { _routineTimer = value; }
        }
        [XmlAttribute]
        [ReadOnly(true)]
        [Category("BaseInformation")]
        [Browsable(false)]
        public int ResultsIntervalTimer
        {
            get { return _resultsIntervalTimer; }
            set { _resultsIntervalTimer = value; }
        }
        [XmlAttribute]
        [ReadOnly(true)]
        [Category("BaseInformation")]
        [Browsable(false)]
        public bool StopSentOnCancel
        {
            get { return _stopSentOnCancel; }
            set { _stopSentOnCancel = value; }
        }
        /// <summary>
        /// Written as a child element named RoutineResult holding one RoutineResult element per
        /// result. It stays null when the XML has no such element.
        /// </summary>
        [XmlArray("RoutineResult")]
        [ReadOnly(true)]
        [Category("BaseInformation")]
        [Browsable(false)]
        public RoutineResult[] RoutineResults
        {
            get { return _routineResults; }
            // Stores the array reference it is given, so later changes to that array show through
            // this property.
            set { _routineResults = value; }
        }
    }
}
