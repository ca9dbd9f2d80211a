/*
 * Holds a host configuration that XmlSerializer maps to attributes and a tab array, and exposes
 * the same values through IConfiguration. The explicit interface members forward to the public
 * properties, so both views share one set of backing fields. Dispose and Initialise do nothing.
 */
using System;
using System.Xml.Serialization;
using Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns;
using TabInfo = Brinetra.ThreeG.Runtime.Portal.Host.TabInfo;

namespace Brinetra.ThreeG.Runtime.Portal.ProductionLineHost
{
    [XmlType]
    public class Configuration : IDisposable, IConfiguration

    {
        private TabInfo[] _tabs;
        private int _languageID;
        private string _description;
        private string _name;
        private int _tabsPerRow;

        [XmlAttribute()]
        public int LanguageID
        {
            get { return _languageID; }
            set { _languageID = value; }
        }

        [XmlAttribute()]
        public int TabsPerRow
        {
            get { return _tabsPerRow; }
            set { _tabsPerRow = value; }
        }

        [XmlAttribute()]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [XmlAttribute()]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
         
        /// <summary>
        /// Serialised as a wrapping element with one TabInfo item per entry; the field is null
        /// until something assigns it.
        /// </summary>
        [XmlArray()]
        [XmlArrayItem(typeof(TabInfo))]
        public TabInfo[] Tabs
        {
            get { return _tabs; }
            set { _tabs = value; }
        }

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
         
        #region IConfiguration Members

        /// <summary>
        /// Ignores the init string, so values arrive only through the properties or
        /// deserialisation.
        /// </summary>
        void IConfiguration.Initialise(string init)
        {
        }
        
        /// <summary>
        /// The interface name tabPerRow maps onto TabsPerRow, so both names read and write
        /// _tabsPerRow.
        /// </summary>
        int IConfiguration.tabPerRow
        {
            get
            {
                return this.TabsPerRow;
            }
            set
            {
                TabsPerRow = value;
            }
        }

        string IConfiguration.Description
        {
            get
            {
                return this.Description;
            }
            set
            {
                Description=value;
            }
        }

        string IConfiguration.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                Name=value;
            }
        }

        int IConfiguration.LanguageID
        {
            get
            {
                return this.LanguageID;
            }
            set
            {
                LanguageID=value;
            }
        }

        Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns.ITabInfo[] IConfiguration.Tabs
        {
            get 
            {
                // Array covariance turns TabInfo[] into ITabInfo[] without copying, so callers get
                // the live array, a null Tabs yields null, and storing a non-TabInfo element into
                // it throws ArrayTypeMismatchException.
                Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns.ITabInfo[] tabArrayOut = this.Tabs;
                return tabArrayOut; 
            }
        }
        #endregion
    }
}
