/*
 * Assembles the XML for one job: the id, completion time and status go in as attributes. Optional
 * child sections for the menu items, the vehicle session and the two people follow, and the
 * comments come last. Each section is produced by the child object's own GetXmlData, so the shape
 * of those parts is defined there.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Brinetra.ThreeG.Utilities;


namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    public class Job
    {
        private int _id;
        private List<VehicleMenuItem> _vehicleMenuItems;
        private VehicleSession _vehicleSession;
        private JobStatus _jobStatus = JobStatus.Empty;
        private DateTime _dateCompleted;
        private string _comments = string.Empty;
        private Person _customer;
        private Person _technician;

        public int _ID
        {
            get { return this._id; }
            set { this._id = value; }
        }
        public List<VehicleMenuItem> _VehicleMenuItems
        {
            get { return this._vehicleMenuItems; }
            set { this._vehicleMenuItems = value; }
        }
        public VehicleSession _VehicleSession
        {
            get { return this._vehicleSession; }
            set { this._vehicleSession = value; }
        }
        public DateTime _DateCompleted
        {
            get { return this._dateCompleted; }
            set { this._dateCompleted = value; }
        }
        public Person _Customer
        {
            get { return this._customer; }
            set { this._customer = value; }
        }
        public JobStatus _JobStatus
        {
            get { return this._jobStatus; }
            set { this._jobStatus = value; }
        }
        public Person _Technician
        {
            get { return this._technician; }
            set { this._technician = value; }
        }
        public string _Comments
        {
            get { return this._comments; }
            set { this._comments = value; }
        }

        public XElement GetXmlData()
        {
            XElement theData = new XElement("Job");
            
            // set the attributes
            theData.Add(new XAttribute("id", _ID));
            // An unset completion time is DateTime.MinValue and is written as "01/01/0001
            // 00:00:00".
            theData.Add(new XAttribute("datecompleted", _DateCompleted.ToString("dd/MM/yyyy HH:mm:ss")));
            theData.Add(new XAttribute("jobstatus", _JobStatus));

            // The VehicleMenuItems wrapper is left out entirely for a null or empty list. No empty
            // wrapper is ever written, and a reader cannot tell those two cases apart.
            if(_VehicleMenuItems != null && _VehicleMenuItems.Count > 0)
            {
                XElement vehicleMenuItemList = new XElement("VehicleMenuItems");

                // Entries must be non-null, because GetXmlData is called on each one directly.
                foreach (VehicleMenuItem vehicleMenuItem in this._VehicleMenuItems)
                {
                    vehicleMenuItemList.Add(vehicleMenuItem.GetXmlData());
                }
                theData.Add(vehicleMenuItemList);
            }
            
            if (_VehicleSession != null)
                theData.Add(_VehicleSession.GetXmlData());

            // Customer and technician are both Person objects, so the element returned for each is
            // renamed to Customer or Technician to tell them apart in the output.
            if (_Customer != null)
            {
                XElement customer = this._Customer.GetXmlData();
                customer.Name = "Customer";
                theData.Add(customer);
            }
            if (_Technician != null)
            {
                XElement technician = this._Technician.GetXmlData();
                technician.Name = "Technician";
                theData.Add(technician);
            }

            // Comments is always written last, as an empty element when there is no text.
            theData.Add(new XElement("Comments", _Comments));

            return theData;
        }
    }
}
