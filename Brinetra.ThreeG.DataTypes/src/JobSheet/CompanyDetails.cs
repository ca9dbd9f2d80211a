/*
 * Holds a company's name, address and telephone as plain strings and writes them out as child
 * elements of a "CompanyDetails" element.
 */
using System.Xml.Linq;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    public class CompanyDetails
    {
        private string _address;
        private string _name;
        private string _telephone;

        /// <summary>
        /// Unlike the Address type, the whole address here is one free-text string.
        /// </summary>
        public string Address
        {
            get { return this._address; }
            set { this._address = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public string Telephone
        {
            get { return this._telephone; }
            set { this._telephone = value; }
        }

        /// <summary>
        /// Leaves all three strings null; GetXmlData still works and produces empty Name, Address
        /// and Telephone elements.
        /// </summary>
        public CompanyDetails()
        {
        }

        public CompanyDetails(string name, string address, string telephone)
        {
            this._name = name;
            this._address = address;
            this._telephone = telephone;
        }

        public XElement GetXmlData()
        {
            XElement theData = new XElement("CompanyDetails");

            theData.Add(new XElement("Name", this.Name));
            theData.Add(new XElement("Address", this.Address));
            theData.Add(new XElement("Telephone", this.Telephone));

            return theData;
        }

    }
}
