using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.FlashIQ;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataSetAnalysis
{
    public class DataSetAnalyser
    {

        #region Constants

        /// <summary>
        /// Number of trailing VIN characters compared numerically in range checks.
        /// </summary>
        private const int VinNumberSize = 5;
        /// <summary>
        /// Mask position holding this character matches any VIN character.
        /// </summary>
        private const string VinMaskIgnoreCharcter = "*";

        #endregion

        public enum DataSetListProperties
        {
            ECUType,
            PartNumber,
            HardwareNumber,
            FileType,
            Manufacturer,
            ModelCode,
            Model,
            Market,
            VIN,
            Engine,
            EngineSize,
            EnginePowerRating,
            FuelType,
            Aspiration,
            TransmissionType,
            EMC,
            Emissions,
            ChassisNumber,
            ModelYear,
            Date,
            Legislation,
            ReleaseStatus,
            Supersession,
            UpdateorReplace
        };

        #region Variables

        private DataSets _dataSets;
        private bool _xmlDeserialized;

        private DataSetsDataSetItem _selectedItem;
        #endregion

        #region properties
        /// <summary>
        /// Gets or Sets the DataSets instance of the XXX Application
        /// </summary>
        public DataSets DataSets
        {
            get { return _dataSets; }
            set { _dataSets = value; }
        }

        /// <summary>
        /// Gets or Sets the Value whether the XML file is read
        /// </summary>
        public bool XmlDeserialized
        {
            get { return _xmlDeserialized; }
            set { _xmlDeserialized = value; }
        }

        /// <summary>
        /// Gets or Sets the selected data set item
        /// </summary>
        public DataSetsDataSetItem SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }

        #endregion

        #region Constructor

        public DataSetAnalyser()
        {
        }

        #endregion Constructor/Destructor

        #region Public Methods

        /// <summary>
        /// This method is used to deserialise the xml file, it stores the valid data as an object 
        /// in memory for later use. The Xml is read using a StreamReader object and the stream passed
        /// to the DataSet Serializer. This creates a DataSets object which has a one to many relationship
        /// to DataSetItem
        /// </summary>
        /// <param name="xmlFileName"></param>
        public void Deserialize(string xmlFileName)
        {

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DataSets));

                // The reader is a field, so it still holds the last stream if a later call fails
                // before reassigning it.
                sr = new StreamReader(xmlFileName);
                this.DataSets = (DataSets)serializer.Deserialize(sr);
                _xmlDeserialized = true;
            }
            catch
            {
                // On failure DataSets keeps its previous value; check XmlDeserialized before
                // searching.
                XmlDeserialized = false;
            }
            finally
            {
                if(sr != null)  sr.Close();
            }

           
            return;
        }

        /// <summary>
        /// An item matches only if every search entry matches; an empty search dictionary matches
        /// nothing. Results are keyed by the item's Order, and two matches sharing an Order abort
        /// the search with false.
        /// </summary>
        public bool GetDataItem(Dictionary<DataSetListProperties, string> searchItems, out Dictionary<int, string> fileNames)
        {
            fileNames = new Dictionary<int, string>();

            int found, missing;
            // Throws if Deserialize has not set DataSets.
            foreach (DataSetsDataSetItem dataset in this._dataSets.DataSetItem)
            {
                found = 0;
                missing = 0;
                foreach (KeyValuePair<DataSetListProperties, string> item in searchItems)
                {
                    if (IsPresent(item.Key.ToString(), item.Value, dataset))
                        found++;
                    else
                        missing++;
                }
                if (found > 0 && missing == 0) //potential hit, returns a list of files in order as requested
                {
                    try
                    {
                        fileNames.Add((int)dataset.Order, dataset.FileName);
                    }
                    catch (ArgumentException)
                    {
                        return false; //should not be duplicates as it is a primary key 
                    }
                }
            }

            if (fileNames.Count > 0)
            {

                return true;
            }

            return false;
        }

        /// <summary>
        /// This method is used to validate the xml file against its XSD schema The XSD schema is populated as an object and then used in the XML 
        /// Reader as an input to the underlying xsd typed dataset object.  A handler records any validation failure.
        /// This method is called before the XML file is deserialised
        /// </summary>
        /// <param name="xmlFileName"></param>
        public Boolean ValidateXmlDoc(String xmlFileName, String xsdFileName)
        {

            isValid = true;

            try
            {
                // XmlTextReader used to pass an xml stream object
                // Note that there should not be a conflict with the underlying xsd schema object generated by the Deserializer
                Reader = new XmlTextReader(xmlFileName);
                // Disables external entity and DTD resolution while reading the file.
                Reader.XmlResolver = null;

                // The schema is passed a StreamReader object
                StreamReader stream = new StreamReader(xsdFileName);

                // The schema object is created
                XmlSchema sc = new XmlSchema();
                // Schema parse problems go to the same handler and mark the document invalid.
                sc = XmlSchema.Read(stream, ReaderSettings_ValidationEventHandler);


                // a XmlReaderSettings object is created
                XmlReaderSettings settings = new XmlReaderSettings();

                // This object is specified as being of type schema
                settings.ValidationType = ValidationType.Schema;
                // The schema object is added to this readersetting object
                settings.Schemas.Add(sc);
                // an eventhandler is specified for any readersetting validation violations
                settings.ValidationEventHandler += new ValidationEventHandler(ReaderSettings_ValidationEventHandler);

                // this reader settings object is passed to the XmlReader object, that wraps the original stream Reader object
                XmlReader readerXsd = XmlReader.Create(Reader, settings);

                //Read xml data to the xml schema
                while (readerXsd.Read())
                {
                }
                readerXsd.Close();
                stream.Close();
            }
            catch
            {
                // Any exception, such as a missing file, counts as invalid; streams opened before
                // it are not closed.
                isValid = false;
            }

            return isValid;
        }

        #endregion

        #region handlers

        /// <summary>
        /// This method handles the validation violations
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ReaderSettings_ValidationEventHandler(object sender, ValidationEventArgs args)
        {
            // Any warning or error raised during validation fails the whole document.
            isValid = false;

            string detail = "Line: " + Reader.LineNumber +
                          " - Position: " + Reader.LinePosition +
                          " - " + args.Message;
        }

        /// <summary>
        /// Checks whether the named property of the data set item matches the search value
        /// </summary>
        /// <param name="search"></param>
        /// <param name="searchValue"></param>
        /// <param name="dataSetItem"></param>
        private bool IsPresent(string search, string searchValue, DataSetsDataSetItem dataSetItem)
        {
            bool areMatching = false;
            bool vinFromTo = false;
            bool vinMask = false;

            switch (search)
            {
                case "ECUType":
                    if (dataSetItem.ECUType != null &&
                        dataSetItem.ECUType == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;
                case "PartNumber":
                    if (dataSetItem.PartNumber != null &&
                            dataSetItem.PartNumber == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "HardwareNumber":
                    if (dataSetItem.HardwareNumber != null &&
                            dataSetItem.HardwareNumber == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "FileType":
                    if (dataSetItem.FileType != null &&
                            dataSetItem.FileType == searchValue)
                    {
                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "Manufacturer":
                    if (dataSetItem.Manufacturer != null &&
                            dataSetItem.Manufacturer == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "ModelCode":
                    if (dataSetItem.ModelCode != null &&
                            dataSetItem.ModelCode == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "Model":
                    if (dataSetItem.Model != null &&
                            dataSetItem.Model == searchValue)
                    {
                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "Market":
                    if (dataSetItem.Market != null && dataSetItem.Market == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "Engine":
                    if (dataSetItem.Engine != null && dataSetItem.Engine == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "EngineSize":
                    if (dataSetItem.EngineSize != null && dataSetItem.EngineSize == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "EnginePowerRating":
                    if (dataSetItem.EnginePowerRating != null && dataSetItem.EnginePowerRating == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "FuelType":
                    if (dataSetItem.FuelType != null && dataSetItem.FuelType == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "Aspiration":
                    if (dataSetItem.Aspiration != null && dataSetItem.Aspiration == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "TransmissionType":
                    if (dataSetItem.TransmissionType != null && dataSetItem.TransmissionType == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "EMC":
                    // Numeric fields convert the search text and let a FormatException or
                    // OverflowException escape to the caller instead of returning false.
                    if (dataSetItem.EMC == Convert.ToUInt32(searchValue))
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "Emissions":
                    if (dataSetItem.Emissions == Convert.ToUInt32(searchValue))
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "ChassisNumber":
                    if (dataSetItem.ChassisNumber == Convert.ToUInt32(searchValue))
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "ModelYear":
                    if (dataSetItem.ModelYear == Convert.ToByte(searchValue))
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                // Empty DateFrom matches any date; empty DateTo means open-ended from DateFrom
                // inclusive, and a closed range includes both ends. A
                // null DateFrom or DateTo converts to DateTime.MinValue.
                case "Date":
                    DateTime searchDate = new DateTime();
                    DateTime dataSetDateFrom = new DateTime();
                    DateTime dataSetDateTo = new DateTime();
                    try
                    {
                        searchDate = Convert.ToDateTime(searchValue);
                    }
                    catch (FormatException)
                    {
                        return false; //should not be possible
                    }
                    //Deals with operations that require between statements later on in method
                    if (dataSetItem.DateFrom != null && dataSetItem.DateFrom.Length == 0)
                    {
                        return true;
                    }
                    else
                    {

                        try
                        {
                            dataSetDateFrom = Convert.ToDateTime(dataSetItem.DateFrom);
                        }
                        catch (FormatException)
                        {
                            return false;
                        }
                        if (dataSetItem.DateTo != null && dataSetItem.DateTo.Length == 0)
                        {
                            if (searchDate.CompareTo(dataSetDateFrom) >= 0) //searchDate >= dateFrom..means date does not need to be in anyway set up in reverse
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {


                            try
                            {
                                dataSetDateTo = Convert.ToDateTime(dataSetItem.DateTo);
                            }
                            catch (FormatException)
                            {
                                return false;
                            }
                            if (searchDate.CompareTo(dataSetDateFrom) >= 0 && searchDate.CompareTo(dataSetDateTo) <= 0) //searchDate > dateFrom..means date does not need to be in anyway set up in reverse
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }

                case "Comments":
                    if (dataSetItem.Comments != null && dataSetItem.Comments == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                // A VIN matches only if both the numeric range and the mask match; an item with no
                // range or no mask never matches a VIN search.
                case "VIN":
                    if (CheckVinRange(searchValue, dataSetItem))
                    {
                        vinFromTo = true;
                    }
                    if (CheckVinMask(searchValue, dataSetItem))
                    {
                        vinMask = true;
                    }
                    if (vinFromTo && vinMask)
                    {
                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "Legislation":
                    if (dataSetItem.Legislation != null && dataSetItem.Legislation == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;
                case "ReleaseStatus":
                    if (dataSetItem.ReleaseStatus != null && dataSetItem.ReleaseStatus == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;
                case "Supersession":
                    if (dataSetItem.Supersession != null && dataSetItem.Supersession == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;

                case "UpdateorReplace":
                    if (dataSetItem.UpdateorReplace != null && dataSetItem.UpdateorReplace == searchValue)
                    {

                        areMatching = true;
                    }
                    else areMatching = false;
                    break;
                default:
                    areMatching = false;
                    break;

            }

            return areMatching;
        }

        /// <summary>
        /// Checks whether the numeric end of the VIN lies within the VIN range of the data set item
        /// </summary>
        /// <param name="searchVin"></param>
        /// <param name="dataSetItem"></param>
        /// <returns></returns>
        private bool CheckVinRange(string searchVin, DataSetsDataSetItem dataSetItem)
        {
            uint vinNumeric = 0;
            uint vinNumericFrom = 0;
            uint vinNumericTo = 0;

            if (!StripVinNo(searchVin, VinNumberSize, out vinNumeric))
            {
                return false;
            }

            // An empty VINTo means no upper bound.
            if (dataSetItem.VINFrom != null && dataSetItem.VINFrom.Length > 0) //does the dataset item have a stated range
            {
                if (!StripVinNo(dataSetItem.VINFrom, VinNumberSize, out vinNumericFrom))
                {
                    return false;
                }
                else
                {
                    if (dataSetItem.VINTo != null && dataSetItem.VINTo.Length > 0)
                    {
                        if (!StripVinNo(dataSetItem.VINTo, VinNumberSize, out vinNumericTo))
                        {
                            return false;
                        }
                        // Compares only the last five characters: VIN ending "01234" lies within
                        // "00100" to "05000".
                        if (vinNumeric >= vinNumericFrom && vinNumeric <= vinNumericTo)
                        {
                            return true;
                        }
                        else return false;
                    }
                    else
                    {
                        if (vinNumeric >= vinNumericFrom)
                        {
                            return true;
                        }
                        else return false;
                    }
                }
            }
            return false;
        }
        private bool CheckVinMask(string searchVin, DataSetsDataSetItem dataSetItem)
        {
            bool match = true;

            if (dataSetItem.VINMask == null || dataSetItem.VINMask.Length == 0) //no searchable values in the mask
            {
                return false;
            }
            // Comparison is per character and case-sensitive.
            if (searchVin.Length == dataSetItem.VINMask.Length) //they have to be same size
            {
                for (int i = 0; i < searchVin.Length; i++)
                {
                    if (dataSetItem.VINMask.Substring(i, 1) != VinMaskIgnoreCharcter && dataSetItem.VINMask.Substring(i, 1) != searchVin.Substring(i, 1))
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            return match;
        }
        /// <summary>
        /// Simple method to strip the end of the vin and convert to Uint for easy numeric comparissons for a VIN Range check
        /// </summary>
        /// <param name="fullVin"></param>
        /// <param name="vinSize"></param>
        /// <param name="vinNumeric"></param>
        /// <returns></returns>
        private bool StripVinNo(string fullVin, int vinSize, out uint vinNumeric)
        {
            bool converted = false;
            vinNumeric = 0;
            

            if (fullVin == null || fullVin.Length == 0 || fullVin.Length < vinSize)
            {
                converted = false;
            }
            else
            {
                try
                {
                    // The tail must be digits that fit a uint; letters there make the conversion
                    // fail and the check return false.
                    vinNumeric = Convert.ToUInt32(fullVin.Substring(fullVin.Length - vinSize, vinSize));
                    converted = true;
                }
                catch(Exception)
                {
                    converted = false;
                }
            }
            
            return converted;
        }
        #endregion

        #region Variables

        private XmlTextReader Reader;
        private bool isValid;

        private StreamReader sr;

        #endregion
    }

}
