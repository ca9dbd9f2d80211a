/*
 * Serialises a postal address into an "Address" element that carries an id attribute. The four
 * address lines become repeated "Line" children built by CreateLineElement, each tagged with its
 * 1-based position. Country and Postcode elements follow the lines.
 */
using System.Xml.Linq;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    public class Address
    {
        private string _line1 = string.Empty;
        private string _line2 = string.Empty;
        private string _line3 = string.Empty;
        private string _line4 = string.Empty;
        private string _country = string.Empty;
        private string _postcode = string.Empty;
        private int _id;
        public int _ID
        {
            get { return this._id; }
            set { this._id = value; }
        }


        public string _Line1
        {
            get { return this._line1; }
            set { this._line1 = value; }
        }
        public string _Line2
        {
            get { return this._line2; }
            set { this._line2 = value; }
        }
        public string _Line3
        {
            get { return this._line3; }
            set { this._line3 = value; }
        }
        public string _Line4
        {
            get { return this._line4; }
            set { this._line4 = value; }
        }
        public string _Country
        {
            get { return this._country; }
            set { this._country = value; }
        }
        public string _Postcode
        {
            get { return this._postcode; }
            set { this._postcode = value; }
        }

        public XElement GetXmlData()
        {
            XElement theData = new XElement("Address");
            
            // set the attributes
            theData.Add(new XAttribute("id", _ID));

            theData.Add(CreateLineElement(1, _line1));
            theData.Add(CreateLineElement(2, _line2));
            theData.Add(CreateLineElement(3, _line3));
            theData.Add(CreateLineElement(4, _line4));

            theData.Add(new XElement("Country", _Country));
            theData.Add(new XElement("Postcode", _Postcode));
            
            return theData;
        }
        
        /// <summary>
        /// The text goes into an attribute, not into element content. XAttribute refuses a null
        /// value, so a line set to null throws here, whereas a null Country or Postcode yields an
        /// empty element.
        /// </summary>
        private XElement CreateLineElement(int line, string lineContents)
        {
            XElement theData = new XElement("Line");
           
            theData.Add(new XAttribute("line", line));
            theData.Add(new XAttribute("contents", lineContents));

            return theData;
        }

    }
}
