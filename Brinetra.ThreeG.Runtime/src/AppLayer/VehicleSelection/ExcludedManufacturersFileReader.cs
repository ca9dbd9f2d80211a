/*
 * Loads lists of manufacturer names to leave out of vehicle selection from an XML file, whose path
 * comes from an app setting, and caches them in static fields. The public getters check a loaded
 * flag and only re-read the file when that flag is unset. For the main list they also re-read when
 * the location code the cache was built for differs. One cached list serves both the location-free
 * and the location-specific getters. GetExcludedList returns an empty list when the setting is
 * missing, and the XML readers catch every exception and return whatever names they had collected
 * by then.
 */
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    /// <summary>
    /// Static, so each cached list below is shared by every caller in the process.
    /// </summary>
    public static class ExcludedManufacturersFileReader
    {

        /// <summary>
        /// An app-setting key, not a path; its value is appended to the common application data
        /// folder to form the file name.
        /// </summary>
        private const string _ExcludedManufacurersFileLocation = "ExcludedManufacturersFileLocation";

        /// <summary>
        /// App-setting key for the health-check file, resolved the same way as the key above.
        /// </summary>
        private const string _excludedHealthCheckManufacturersFileLocation = "ExcludedHealthCheckManufacturersFileLocation";

        

        /// <summary>
        /// Holds the result of whichever manufacturer getter ran last.
        /// </summary>
        private static List<string> _excludedManufacturers = new List<string>();
        private static bool _manufacturersLoaded = false;
        /// <summary>
        /// Records which location the cached list was built for; null means the global names only.
        /// </summary>
        private static string _loadedLocationCode = null;

        /// <summary>
        /// Health-check list, cached separately from the main list and never rebuilt once loaded.
        /// </summary>
        private static List<string> _excludedHealthCheckManufacturers = new List<string>();
        private static bool _healthCheckManufacturersLoaded = false;


        public static List<string> GetExcludedManufacturersList()
        {
            // Rebuilds when nothing is loaded yet or the cache holds a location-specific list. For
            // example, after a call with locationCode "A" the stored code is "A", so this call
            // re-reads the global names only.
            if (!_manufacturersLoaded || _loadedLocationCode != null)
            {
                _excludedManufacturers =
                    GetExcludedList(_ExcludedManufacurersFileLocation);
                _loadedLocationCode = null;
                _manufacturersLoaded = true;
            }
            return _excludedManufacturers;
        }

        public static List<string> GetExcludedManufacturersList(string locationCode)
        {
            // Passing null matches the state left by the parameterless overload, so the global
            // list is returned without a re-read. Any other code that differs from the cached one
            // triggers a reload.
            if (!_manufacturersLoaded || _loadedLocationCode != locationCode)
            {
                _excludedManufacturers =
                    GetExcludedList(_ExcludedManufacurersFileLocation, locationCode);
                _loadedLocationCode = locationCode;
                _manufacturersLoaded = true;
            }
            return _excludedManufacturers;
        }

     
        public static List<string> GetExcludedHealthCheckManufacturersList()
        {
            // Read at most once per process, even when the result is empty; later edits to the
            // file are not picked up.
            if (!_healthCheckManufacturersLoaded)
            {
                _excludedHealthCheckManufacturers =
                    GetExcludedList(_excludedHealthCheckManufacturersFileLocation);
                _healthCheckManufacturersLoaded = true;
            }
            return _excludedHealthCheckManufacturers;
        }


        private static List<string> GetExcludedList(string fileLocation)
        {
            // A missing setting yields an empty list and no file is touched. The setting value is
            // concatenated straight onto the folder path, so any separator must come from one of
            // the two parts.
            if (ConfigurationSettings.AppSettings.ContainsKey(fileLocation))
            {
                return ReadXmlExcludedManufacturers(FolderPath.CommonApplicationData +
                    ConfigurationSettings.AppSettings[fileLocation]);
            }
            else return new List<string>(0);
        }

        private static List<string> GetExcludedList(string fileLocation, string locationCode)
        {
            if (ConfigurationSettings.AppSettings.ContainsKey(fileLocation))
            {
                string fileName = FolderPath.CommonApplicationData +
                    ConfigurationSettings.AppSettings[fileLocation];
                // Global names come first, then the names under this location's element, so a name
                // listed in both places appears twice.
                List<string> returnedList = ReadXmlExcludedManufacturers(fileName);
                returnedList.AddRange(ReadXmlExcludedManufacturersByLocation(fileName, locationCode));
                return returnedList;
            }
            else return new List<string>(0);
        }

        private static List<string> ReadXmlExcludedManufacturers(string fileName)
        {

            List<string> returnedList = new List<string>();

            try
            {
                // A missing file falls through to the final return of the empty list.
                if (File.Exists(fileName))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.ConformanceLevel = ConformanceLevel.Document;
                    settings.IgnoreWhitespace = true;
                    settings.IgnoreComments = true;

                    using (XmlReader xreader = XmlReader.Create(fileName, settings))
                    {

                        // move cursor to each Manufacturer element.
                        while (xreader.ReadToFollowing("Manufacturer"))
                        {
                            // The name is lower-cased but not trimmed. An element without Name
                            // makes ToLower throw, and the catch then returns the names read so
                            // far.
                            returnedList.Add(xreader.GetAttribute("Name").ToLower());
                        }
                        xreader.Close();

                        return returnedList;
                    }
                }
            }
            catch (Exception)
            {
                return returnedList;
            }
            return returnedList;
        }

        private static List<string> ReadXmlExcludedManufacturersByLocation(string fileName, string locationCode)
        {

            List<string> returnedList = new List<string>();

            try
            {
                if (File.Exists(fileName))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.ConformanceLevel = ConformanceLevel.Document;
                    settings.IgnoreWhitespace = true;
                    settings.IgnoreComments = true;

                    using (XmlReader xreader = XmlReader.Create(fileName, settings))
                    {

                        // Looks for an element named after the location code itself beneath the
                        // first ExcludeByLocation element. If either element is absent, nothing is
                        // added.
                        if (xreader.ReadToFollowing("ExcludeByLocation") && xreader.ReadToDescendant(locationCode))
                        {
                            // ReadSubtree limits the search to that location's element, so
                            // ManufacturerName entries belonging to other locations are not
                            // collected.
                            XmlReader subtree = xreader.ReadSubtree();
                            while ((subtree.ReadToFollowing("ManufacturerName")))
                            {
                                // These names are trimmed as well as lower-cased, unlike the
                                // global ones.
                                returnedList.Add(subtree.GetAttribute("Name").ToLower().Trim());
                            }
                            subtree.Close();
                        }
                        xreader.Close(); 

                        return returnedList;
                    }
                }
            }
            catch (Exception)
            {
                return returnedList;
            }
            return returnedList;
        }


        /// <summary>
        /// Read the XML file which specifies the manufacturers per location
        /// (IncludeByLocation / ManufacturerToInclude elements).
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="locationCode"></param>
        /// <returns></returns>
        private static List<string> ReadXmlIncludedManufacturersByLocation(string fileName, string locationCode)
        {

            // Unlike the other readers, this one has no File.Exists check; a missing file throws
            // inside the try and yields an empty list.
            List<string> returnedList = new List<string>();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            try
            {

                using (XmlReader xreader = XmlReader.Create(fileName, settings))
                {

                    xreader.ReadToFollowing("IncludeByLocation");
                    while ((xreader.ReadToFollowing("ManufacturerToInclude")))
                    {
                        string manufacturer = xreader.GetAttribute("Name").ToLower().Trim();
                        // Skips entries whose Name is empty after trimming.
                        if (string.IsNullOrEmpty(manufacturer)) { continue; }

                        string locations = xreader.GetAttribute("Locations");
                        // An entry with no Locations attribute is skipped, not kept for every
                        // location.
                        if (string.IsNullOrEmpty(locations)) { continue; }

                        string[] locationList = locations.Split(',');

                        // A manufacturer is kept only when locationCode matches none of its
                        // comma-separated Locations, compared case-insensitively after trimming.
                        // For example, Locations="A, B" with locationCode "b" drops it.
                        bool addManufacturer = true;
                        for (int i = 0; i < locationList.Length; i++)
                        {
                            if (String.Compare(locationCode, locationList[i].Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                addManufacturer = false;
                                break;
                            }
                        }

                        if (addManufacturer)
                        {
                            returnedList.Add(manufacturer);
                        }

                    }
                    xreader.Close();

                    return returnedList;
                }
            }
            catch (Exception)
            {
                return returnedList;
            }
            return returnedList;
        }
    }
}
