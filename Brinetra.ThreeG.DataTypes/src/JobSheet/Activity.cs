/*
 * Builds an "Activity" XML element for one job-sheet activity record from its settable properties.
 * GetXmlData writes the identifying fields and the formatted date as attributes. The result goes
 * in last, either as a child element parsed by LoadElement or as a plain "result" attribute,
 * depending on the activity kind.
 */
using System;
using System.Xml.Linq;
using Brinetra.ThreeG.Utilities;


namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    public class Activity
    {
        private string _ecuDescription = string.Empty;
        private string activityIDDescription = string.Empty;
        private string _activityResult = string.Empty;
        private int _id;
        private int _vehicleSessionID;
        private JobSheetActivity _activityID;
        private DateTime _activityDate;

        #region Public Properties

        public int _ID
        {
            get { return this._id; }
            set { this._id = value; }
        }
        public int _VehicleSessionID
        {
            get { return this._vehicleSessionID; }
            set { this._vehicleSessionID = value; }
        }
        public string _ECUDescription
        {
            get { return this._ecuDescription; }
            set { this._ecuDescription = value; }
        }
        public JobSheetActivity _ActivityID
        {
            get { return this._activityID; }
            set { this._activityID = value; }
        }
        public string ActivityIDDescription
        {
            get { return this.activityIDDescription; }
            set { this.activityIDDescription = value; }
        }
        public string _ActivityResult
        {
            get { return this._activityResult; }
            set { this._activityResult = value; }
        }
        public DateTime _ActivityDate
        {
            get { return this._activityDate; }
            set { this._activityDate = value; }
        }

        #endregion


        /// <summary>
        /// Attributes are added in a fixed order: id, vehiclesessionid, datetime, activity,
        /// ecudescription, iddescription, then the result. XAttribute rejects null values, so the
        /// string properties used as attributes must not be set to null.
        /// </summary>
        public XElement GetXmlData()
        {
            XElement theData = new XElement("Activity");

            // set the attributes
            theData.Add(new XAttribute("id", _ID));
            theData.Add(new XAttribute("vehiclesessionid", _VehicleSessionID));
            theData.Add(new XAttribute("datetime", _ActivityDate.ToString("dd/MM/yyyy HH:mm:ss")));
            theData.Add(new XAttribute("activity", _ActivityID.ToString()));
            theData.Add(new XAttribute("ecudescription", _ECUDescription));
            theData.Add(new XAttribute("iddescription", ActivityIDDescription));

            // for the Live Data and ECU Idents activities, we need to context sensitively load either as
            // an attribute or an element. all others must be loaded as an attribute.
            if (this._ActivityID == JobSheetActivity.LiveDataStream || this._ActivityID == JobSheetActivity.EcuIdents)
            {
                // load as an element
                XElement resultElement = LoadElement(_ActivityResult);

                // When the result text is not well-formed XML, LoadElement returns null. The
                // activity element is then emitted with no result at all, neither as an element
                // nor as an attribute.
                if (resultElement != null)
                    theData.Add(resultElement);
            }
            else
            {
                // Every other activity kind keeps the raw result text as a "result" attribute,
                // even when that text contains XML.
                theData.Add(new XAttribute("result", _ActivityResult));
            }
            return theData;
        }

        /// <summary>
        /// Parses the whole string as a single XML element. Any exception, including one from null,
        /// empty or malformed text, is swallowed and reported as null so that the caller can skip
        /// the result.
        /// </summary>
        private XElement LoadElement(string elData)
        {
            try
            {
                XElement element = XElement.Parse(elData);

                return element;
            }
            catch
            {
                return null;
            }
        }
    }
}
