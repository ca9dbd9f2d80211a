/*
 * Loads and caches a map from ECU address to upper-case mnemonic. The map comes from an XML file
 * whose location is an app setting appended to the common application data folder. The first
 * GetAutodetectEcusList call reads the file, and later calls return the same dictionary instance.
 * A missing setting or missing file gives an empty map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Configuration;

namespace Brinetra.ThreeG.Runtime.UIModelLayer.HealthCheck
{
    public static class AutodetectEcuFileReader
    {
        private static bool _autodetectEcusLoaded;

        public static Dictionary<string, string> GetAutodetectEcusList()
        {
            // The flag is set even when the result is empty, so a missing file is not looked for
            // again.
            if (!_autodetectEcusLoaded)
            {
                _autodetectEcus = GetAutodetectEcusAndAddressesList("AutodetectEcusFileLocation");
                _autodetectEcusLoaded = true;
            }
            return _autodetectEcus;
        }

        private static Dictionary<string, string> _autodetectEcus = new Dictionary<string, string>();

        private static Dictionary<string, string> GetAutodetectEcusAndAddressesList(string fileLocation)
        {
            if (ConfigurationSettings.AppSettings.ContainsKey(fileLocation))
            {
                // The folder and the setting are joined by plain concatenation, with no separator
                // added here.
                return ReadXmlAutodetectEcus(
                    FolderPath.CommonApplicationData + ConfigurationSettings.AppSettings[fileLocation]);
            }
            return new Dictionary<string, string>();
        }

        private static Dictionary<string, string> ReadXmlAutodetectEcus(string fileName)
        {
            var autodetectEcuList = new Dictionary<string, string>();

            if (File.Exists(fileName))
            {
                try
                {
                    var readerSettings = new XmlReaderSettings();
                    readerSettings.ConformanceLevel = ConformanceLevel.Document;
                    readerSettings.IgnoreWhitespace = true;
                    readerSettings.IgnoreComments = true;
                    using (var reader = XmlReader.Create(fileName, readerSettings))
                    {
                        while (reader.ReadToFollowing("AutodetectEcu"))
                        {
                            // A repeated Address throws, as does a missing Address or Mnemonic.
                            // For example, if the third element repeats the first address, the
                            // catch below returns the first two entries.
                            autodetectEcuList.Add(reader.GetAttribute("Address"),reader.GetAttribute("Mnemonic").ToUpper());
                        }
                    }
                }
                catch (Exception)
                {
                    // Returns whatever was added before the failure instead of propagating the
                    // exception.
                    return autodetectEcuList;
                }
            }
            return autodetectEcuList;
        }
    }
}
