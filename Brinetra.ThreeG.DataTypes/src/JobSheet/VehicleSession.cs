using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    /// <summary>
    /// One session of work on a vehicle, holding the vehicle, the mileage and the activities done
    /// in it.
    /// </summary>
    public class VehicleSession
    {
        private int _id;
        private Vehicle _vehicle;
        private int _mileage;
        private List<Activity> _sessionActivity;

        /// <summary>
        /// Integer. The unique system ID for the Vehicle Session.
        /// Allocated and maintained by the interface.
        /// This ID must remain unchanged between interface communication sessions.
        /// The interface can create an ID or store and use one created by a third party application.
        /// </summary>
        public int _ID
        {
            set { _id = value; }
            get { return _id; }
        }

        /// <summary>
        /// ACM Object (Within another Oblect).
        /// A child Data Type that gives details about the Vehicle under test.
        /// </summary>
        public Vehicle _Vehicle    
        {
            set { _vehicle = value; }
            get { return _vehicle; }
        }

        /// <summary>
        /// Integer. The Vehicle mileage.
        /// </summary>
        public int _Mileage 
        {
            set{_mileage = value;}
            get{return _mileage;}
        }

        /// <summary>
        /// ACM Object (Within another Oblect).
        /// A collection of child Activity objects.
        /// </summary>
        public List<Activity> _SessionActivity 
        {
            set { _sessionActivity = value; }
            get { return _sessionActivity; }
        }


        /// <summary>
        /// Builds a "VehicleSession" element. The vehicle and the activities are optional children
        /// and are left out when absent.
        /// </summary>
        public System.Xml.Linq.XElement GetXmlData()
        {
            XElement retVal = new XElement("VehicleSession");

            retVal.Add(new XAttribute("id", _ID));
            retVal.Add(new XAttribute("mileage", _Mileage));

            if (_Vehicle != null)
            {
                retVal.Add(_Vehicle.GetXmlData());
            }

            // A null list and an empty list give the same output: no "SessionActivities" element
            // at all, so readers cannot tell the two apart.
            if ((_SessionActivity != null) && (_SessionActivity.Count > 0 ))
            {
                XElement sessionActivities = new XElement("SessionActivities");

                // Activities are written in list order. A null entry in the list would throw here,
                // since each entry is called directly.
                foreach (Activity xAct in _SessionActivity)
                {
                    sessionActivities.Add(xAct.GetXmlData());
                }

                retVal.Add(sessionActivities);
            }

            return retVal;
        }
    }
}
