/*
 * Holds portal settings that XmlSerializer reads and writes. The language, tabs-per-row,
 * description and name become XML attributes, and the tab list becomes an array of TabInfo
 * elements. The explicit IConfiguration members forward to the public properties, so the interface
 * view and the serialized view share the same backing fields.
 */
using System;
using System.Xml;
using System.Xml.Serialization;


using Brinetra.ThreeG.Runtime.Portal.PlugIns;

namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    [XmlType]
    public class Configuration : IDisposable, IConfiguration
    {
        
        /// <summary>
        /// Null until assigned, so code that reads Tabs must handle a null array.
        /// </summary>
        TabInfo[] _tabs;                

        int _languageID;
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object before it
        /// fills in the properties.
        /// </summary>
        public Configuration()
        {
        }

        [XmlAttribute]
        public int LanguageID
        {
            get
            {
                return _languageID;
            }
            set
            {
                _languageID = value;
            }
        }

        int _tabsPerRow;
        [XmlAttribute]
        public int TabsPerRow
        {
            get
            {
                return _tabsPerRow;
            }
            set
            {
                _tabsPerRow = value;
            }
        }

        string _description;
        [XmlAttribute]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        string _name;
        [XmlAttribute]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }


        [XmlArray, XmlArrayItem(typeof(TabInfo))]
        public TabInfo[] Tabs
        {
            get
            {
                return _tabs;
            }
            set
            {
                _tabs = value;
            }

        }

        public void Dispose()
        {
        }

        void IConfiguration.Initialise(String init)
        {
            
        }

        /// <summary>
        /// Maps the interface's tabPerRow onto TabsPerRow, so a value set through either name is
        /// written out as the TabsPerRow attribute.
        /// </summary>
        int IConfiguration.tabPerRow
        {
            get
            {
                return TabsPerRow;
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
                return Description;
            }
            set
            {
                Description = value;
            }
        }
        string IConfiguration.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
        int IConfiguration.LanguageID
        {
            get
            {
                return LanguageID;
            }
            set
            {
                LanguageID = value;
            }
        }
        /// <summary>
        /// Read-only through the interface. The TabInfo[] is returned as ITabInfo[] through array
        /// covariance, so storing any other ITabInfo implementation into it throws
        /// ArrayTypeMismatchException.
        /// </summary>
        ITabInfo[] IConfiguration.Tabs
        {
            get
            {
                return Tabs;
            }
        }
    }
}
