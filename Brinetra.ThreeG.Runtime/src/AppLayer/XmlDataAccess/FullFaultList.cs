using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// List of all the Faults
    /// </summary>
    [XmlRoot(Namespace = "http://www.brinetra.com"), Serializable]
    public class FullFaultList
    {
        /// <summary>
        /// Shared by every instance and replaced on each load, so the file read last is what all
        /// instances see.
        /// </summary>
        public static FullFaultList _qbFullList;
        /// <summary>
        /// Static, so building any instance with another location changes the file that every
        /// instance reads next.
        /// </summary>
        private static string _newFaultsFile;
        private XmlSystemFaults[] _systemFaults;

        /// <summary>
        /// List of systems within vehicle
        /// </summary>
        [XmlElement("System")]
        public XmlSystemFaults[] SystemFaults { get => _systemFaults; set => _systemFaults = value; }

        private IDBData database = DBData.Instance;

        /// <summary>
        /// Populates the list of faults for the specific system
        /// </summary>
        public FullFaultList( XmlSystemFaults[] systemFaults  )
        {
            // First set the location of the fault files
            _newFaultsFile = FolderPath.GetCurrentDirectory() + @"\Data\" + @"FaultExplorerFiles\Faults.xml";

            // Populates the ECU faults
            _systemFaults = systemFaults;
        }

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public FullFaultList()
        {
            // The path is built from the current directory, so the file is found only when that
            // directory holds the Data folder.
            _newFaultsFile = Brinetra.ThreeG.Utilities.FolderPath.GetCurrentDirectory() + @"\Data\" + @"FaultExplorerFiles\Faults.xml";
        }

        /// <summary>
        /// Constructor to specify non-default xml directory
        /// </summary>
        /// <param name="XmlLocation"></param>
        public FullFaultList(string XmlLocation)
        {
            // Only the file name is appended, so XmlLocation is given without a trailing
            // separator: "C:\Faults" gives "C:\Faults\Faults.xml".
            _newFaultsFile = XmlLocation + @"\Faults.xml";
        }

		/// <summary>
		/// Obtains the full fault list for an ECU
		/// </summary>
		/// <param name="ecuId">ECU Id</param>
		/// <returns>A list of DTCData</returns>
		public List<DTCData> ObtainFullFaultListXml( Guid ecuId )
        {
            string ecuName = database.GetECU( ecuId ).NameText.Text ;

            // The file is read again on every call. It must exist, because a missing file leaves
            // the shared list null before the loop below uses it.
            List<DTCData> dtcFaultList = new List<DTCData>();

            // Deserialize Fault File
            DeserializeFaultXml();

            // cycle through systems
            foreach (XmlSystemFaults system in _qbFullList.SystemFaults){
                // add all faults
                foreach (XmlFaults faults in system.Faults) {
                    // Each fault becomes one entry. DisplayCode is written as hex padded to four
                    // digits, so 300 becomes "0x012C", while the signature keeps RawFaultCode in
                    // decimal.
                    foreach (XmlFault fault in faults.Fault) {
                        // Transform the data
                        DTCData dtcData = new DTCData();
                        // NOTE THIS IS A HEX VALUE!
                        dtcData.DtcDisplay = string.Format("0x{0:X4}", fault.DisplayCode);
                        dtcData.DtcSignature = fault.RawFaultCode.ToString();
                        dtcData.DtcText.Text = fault.DisplayString;
                        dtcFaultList.Add( dtcData );
                    }
                }
            }
            return dtcFaultList;
        }

        /// <summary>
        /// Obtains a single fault for an ECU
        /// </summary>
        /// <param name="ecuId">ECU Id</param>
        /// <param name="alertCode">Fault code to look for</param>
        /// <returns>The matching DTCData, or null</returns>
        public DTCData GetDtc ( System.Guid ecuId, int alertCode )
        {
            string ecuName = database.GetECU( ecuId ).NameText.Text;

            DTCData dtcData = null;

            // Only the first fault with a matching raw code is used. The flag carries that match
            // out of all three loops.
            bool found = false;

            // Deserialize fault file if not already done
            if (_qbFullList == null || _qbFullList.SystemFaults == null) {
                // Loads only when nothing is cached yet, so a file changed after the first load is
                // not seen here. ObtainFullFaultListXml reloads it each time.
                DeserializeFaultXml();
            }

            // cycle through systems
            foreach (XmlSystemFaults system in _qbFullList.SystemFaults) {
                // add all faults
                foreach (XmlFaults faults in system.Faults) {
                    foreach (XmlFault fault in faults.Fault) {
                        if (alertCode == fault.RawFaultCode) {
                            dtcData = new DTCData();
                            // Unlike the full list, the display value here is the raw code in
                            // decimal, not the hex DisplayCode.
                            dtcData.DtcDisplay = fault.RawFaultCode.ToString();
                            dtcData.DtcSignature = fault.RawFaultCode.ToString();
                            dtcData.DtcText.Text = fault.DisplayString;
                            dtcData.DtcSystem = system.SystemName;

                            // Found valid faultcode, break out of loop
                            found = true;
                            break;
                        }
                    }
                    // Valid faultcode found, break out of loop
                    if( found ) { break; }
                }
                // Valid faultcode found, break out of loop
                if( found ) { break;}
            }
            // Null when no system holds a fault with this raw code.
            return dtcData;
        }

        private void DeserializeFaultXml()
        {
            // Cleared first so that a missing file leaves null rather than an earlier file's
            // contents.
            _qbFullList = null;
            if (File.Exists(_newFaultsFile)) {
                XmlSerializer deserializer = new XmlSerializer(typeof(FullFaultList));
                // The reader is closed only after a successful deserialize. If the XML is
                // malformed, the exception leaves it open.
                StreamReader reader = new StreamReader(_newFaultsFile);
                string faultsFile = _newFaultsFile;
                try {
                    _qbFullList = (FullFaultList)deserializer.Deserialize(reader);
                } finally {
                    _newFaultsFile = faultsFile;
                }
                reader.Close();
            }
        }
    }
}
