using System;
using System.Xml.Linq;

namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    /// <summary>
    /// A job sheet vehicle. Unlike Person, every value is written as an attribute of a single
    /// "Vehicle" element.
    /// </summary>
    public class Vehicle
    {
        private int _id;
        private string _manufacturer = "";
        private string _model = "";
        private string _engineType = "";
        private Guid _vehicleGUID;
        private string _vin = "";
        private string _registrationNumber = "";
        private int _registrationYear;

        /// <summary>
        /// Integer. 
        ///     The unique system ID for the Vehicle.
        ///     Allocated and maintained by the interface.
        ///     This ID must remain unchanged between interface communication sessions.
        ///     The interface can create an ID or store and use one created by a third party application.
        /// </summary>
        public int _ID
        {
            set { _id = value; }
            get { return _id; }
        }

        /// <summary>
        /// String. The Vehicle manufacturer name, e.g. ‘Ford’.
        /// </summary>
        public string _Manufacturer
        {
            set { _manufacturer = value; }
            get { return _manufacturer; }
        }
        
        /// <summary>
        /// String. The Vehicle model name e.g. ‘Mondeo’.
        /// </summary>
        public string _Model
        {
            set { _model = value; }
            get { return _model; }
        }
        
        /// <summary>
        /// String. ‘Special’.
        /// The interface client does not use this at the moment and will ignore it.
        /// </summary>
        public string _EngineType
        {
            set { _engineType = value; }
            get { return _engineType; }
        }
        
        /// <summary>
        /// String. Mandatory but cannot be created by the interface client because it relates to the currently enabled database.
        /// A unique reference ID for the Vehicle in the current 3G database. 
        /// An example GUID is “1CB08CED-DA44-4351-B544-4161743532F4”. 
        /// This data type assists database versioning so that different vehicle databases with different levels of updates may be produced.
        /// </summary>
        public Guid _VehicleGUID
        {
            set { _vehicleGUID = value; }
            get { return _vehicleGUID; }
        }
        
        /// <summary>
        /// String. The VIN (Vehicle Identification Number) of the Vehicle.
        /// </summary>
        public string _VIN
        {
            set { _vin = value; }
            get { return _vin; }
        }
        
        /// <summary>
        /// String. The Vehicle registration number. 
        /// For example ‘SH51ABC’.
        /// </summary>
        public string _RegistrationNumber
        {
            set { _registrationNumber = value; }
            get { return _registrationNumber; }
        }

        /// <summary>
        /// Integer. The Vehicle registration year.
        /// </summary>
        public int _RegistrationYear
        {
            set { _registrationYear = value; }
            get { return _registrationYear; }
        }

        /// <summary>
        /// Builds the vehicle XML. Unset numbers are written as "0" and an unset GUID as the
        /// all-zero GUID, because the fields are value types with no default other than zero.
        /// </summary>
        public System.Xml.Linq.XElement GetXmlData()
        {
            XElement xmlAcf = new XElement("Vehicle");

            xmlAcf.Add(new XAttribute("id", _ID));
            xmlAcf.Add(new XAttribute("manufacturer", _Manufacturer));
            xmlAcf.Add(new XAttribute("model", _Model));
            xmlAcf.Add(new XAttribute("enginetype", _EngineType));
            // The GUID is written through its default string form, so readers of this XML should
            // expect the hyphenated layout without braces.
            xmlAcf.Add(new XAttribute("vehicleguid", _VehicleGUID));
            xmlAcf.Add(new XAttribute("vin", _VIN));
            xmlAcf.Add(new XAttribute("registrationnumber", _RegistrationNumber));
            xmlAcf.Add(new XAttribute("registrationyear", _RegistrationYear));

            return xmlAcf;
        }
    }
}
