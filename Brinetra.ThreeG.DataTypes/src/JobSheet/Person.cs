using System;
using System.Xml.Linq;

namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    /// <summary>
    /// A job sheet person, written out as a "Person" XML element by GetXmlData. Strings start empty
    /// and the address starts null.
    /// </summary>
    public class Person
    {
        private int _id = 0;
        private Address _address = null;
        private string _companyName = string.Empty;
        private string _firstname = string.Empty;
        private string _surname = string.Empty;
        private string _telephone = string.Empty;
        private string information = string.Empty;

        /// <summary>
        /// Integer.
        ///  The unique system ID for the Person.
        ///  Allocated and maintained by the interface. 
        ///  This ID must remain unchanged between interface communication sessions.
        ///  The interface can create an ID or store and use one created by a third party application.
        /// </summary>
        public int _ID
        {
            set { _id = value; }
            get { return _id; }
        }
        
        /// <summary>
        /// String. The Company name for this Job Sheet Person.
        /// </summary>
        public string _CompanyName 
        {
            set { _companyName = value; }
            get { return _companyName; }
        }
        
        /// <summary>
        /// String. This Job Sheet Persons Forename.
        /// </summary>
        public string _Firstname
        {
            set { _firstname = value; }
            get { return _firstname; }
        }
        
        /// <summary>
        /// String. This Job Sheet Persons Surname.
        /// </summary>
        public string _Surname
        {
            set { _surname = value; }
            get { return _surname; }
        }
        
        /// <summary>
        /// String. This Job Sheet Persons telephone number.
        /// </summary>
        public string _Telephone
        {
            set { _telephone = value; }
            get { return _telephone; }
        }
        
        /// <summary>
        /// ACF Object (Within another Object).
        /// An Address that is associated with the Job Sheet Person.
        /// </summary>
        public Address _Address
        {
            set { _address = value; }
            get { return _address; }
        }

        /// <summary>
        /// Human information. 
        /// </summary>
        public string Information
        {
            set { information = value; }
            get { return information; }
        }

        /// <summary>
        /// Builds the XML for this person. Child elements always appear in this fixed order, with
        /// an empty string giving an empty element, and the Address element is added last only when
        /// one is set.
        /// </summary>
        public XElement GetXmlData()
        {
            XElement xmlAcf = new XElement("Person");

            xmlAcf.Add(new XAttribute("id", _ID));
            xmlAcf.Add(new XElement("CompanyName", _CompanyName));
            xmlAcf.Add(new XElement("Firstname", _Firstname));
            xmlAcf.Add(new XElement("Surname", _Surname));
            xmlAcf.Add(new XElement("Telephone", _Telephone));
            xmlAcf.Add(new XElement("Information", Information));

            // A null address is left out of the XML rather than written as an empty element.
            if (_Address != null)
            {
                xmlAcf.Add(_Address.GetXmlData());
            }

            return xmlAcf;
        }
    }
}
