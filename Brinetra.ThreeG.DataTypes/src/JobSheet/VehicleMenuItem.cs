using System;
using System.Linq;
using System.Xml.Linq;

namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    /// <summary>
    /// A menu item chosen for the vehicle, identified in XML by its system ID and its menu item
    /// GUID.
    /// </summary>
    public class VehicleMenuItem
    {
        private int _id;
        private Guid _menuItemID;

        // Summary:
        //     Integer. The unique system ID for the Vehicle Menu Item. 
        //     Allocated and maintained by the interface. 
        //     This ID must remain unchanged between interface communication sessions. 
        //     The interface can create an ID or store and use one created by a third party application.
        public int _ID 
        {
            set
            {
                _id = value;
            }
            get
            {
                return _id;
            }
        }

        // Summary:
        //     String. Mandatory. A unique reference ID for the Vehicle Menu Item. This is the 
        //     UniqueMenuItemID from Data type 17. An example GUID is “D923C17A-E53E-4661-8B59-834DA42804FF”.
        public Guid _MenuItemID
        {
            set
            {
                _menuItemID = value;
            }
            get
            {
                return _menuItemID;
            }
        }


        /// <summary>
        /// Builds a "VehicleMenuItem" element with the ID and GUID as attributes. An unset GUID is
        /// written as all zeros.
        /// </summary>
        public System.Xml.Linq.XElement GetXmlData()
        {
            XElement retVal = new XElement("VehicleMenuItem");

            retVal.Add(new XAttribute("id", _ID));
            retVal.Add(new XAttribute("guid", _MenuItemID));

            return retVal;
        }

    }
}
