/*
 * Loads, once per process, a map from product codes to customer codes out of an XML file at common
 * application data plus the CableMappingFileLocation setting. GetCableMappings and GetCableList
 * share one loaded flag, so whichever is called first reads the file for both. The flag is set
 * even when the setting or file is missing, so the load is never retried. Both methods return the
 * shared collections themselves.
 */
using System.Collections.Generic;

using System.Xml;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Configuration;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    public static class CableMappingFileReader
    {
                
        /// <summary>
        /// Product code to customer code; _cableList holds the same product codes in the order they
        /// were added.
        /// </summary>
        private static Dictionary<string, string> _cableMappings = new Dictionary<string, string>();
        private static List<string> _cableList = new List<string>();
        private static bool _mappingsLoaded = false;

        public static Dictionary<string, string> GetCableMappings()
        {
            if (_mappingsLoaded == false)
            {
                if (ConfigurationSettings.AppSettings.ContainsKey("CableMappingFileLocation"))
                {

                    // The path is plain string concatenation, with no separator added.
                    ReadXMLCableMappings(FolderPath.CommonApplicationData + ConfigurationSettings.AppSettings["CableMappingFileLocation"]);
                }
                _mappingsLoaded = true;
            }
            return _cableMappings;
        }

        public static List<string> GetCableList()
        {
            if (_mappingsLoaded == false)
            {
                if (ConfigurationSettings.AppSettings.ContainsKey("CableMappingFileLocation"))
                {
                    ReadXMLCableMappings(FolderPath.CommonApplicationData + ConfigurationSettings.AppSettings["CableMappingFileLocation"]);
                }
                _mappingsLoaded = true;
            }
            return _cableList;
        }

        private static void ReadXMLCableMappings(string cableXmlFilename)
        {
            if (System.IO.File.Exists(cableXmlFilename))
            {
                XmlTextReader xmlReader = new XmlTextReader(cableXmlFilename);
                // With no resolver, external resources referenced by the file are not fetched.
                xmlReader.XmlResolver = null;
                string productCode = "";
                string customerCode = "";
                string currentElement = "";

                // Any read or parse error stops the load silently, keeping the pairs added before
                // it.
                try
                { 
                    while (xmlReader.Read())
                    {
                        switch (xmlReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                // Only non-empty elements update the current element, so text is
                                // attributed to the last element that can hold content.
                                if (xmlReader.IsEmptyElement == false)
                                {
                                    currentElement = xmlReader.Name;                            
                                }
                                break;
                            case XmlNodeType.Text:
                                switch (currentElement)
                                {
                                    case "OmiscanProductCode":
                                        productCode = xmlReader.Value;
                                        break;

                                    case "CustomerProductCode":
                                        customerCode = xmlReader.Value;
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                string xmlNodeName = xmlReader.Name;
                                switch (xmlNodeName)
                                {
                                    // At the end of each CableMapping the last seen codes are
                                    // stored; a repeated product code keeps its first customer
                                    // code.
                                    case "CableMapping":
                                        if (_cableMappings.ContainsKey(productCode) == false)
                                        {
                                            _cableMappings.Add(productCode, customerCode);
                                            _cableList.Add(productCode);
                                        }
                                        break;
                                }
                                break;
                        }
                    }

                }

                catch { }
            }
        }
    }
}
