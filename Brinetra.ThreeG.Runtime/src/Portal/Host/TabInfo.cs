/*
 * Holds the settings of one tab page as a plain object that XmlSerializer fills from the XML
 * attributes of a configuration element, with a public property for each attribute. The same eight
 * backing fields are also exposed through explicit implementations of the PlugIns ITabInfo
 * interface, so a value set through either view is read back through the other. No explicit
 * members are declared for the ProductionLinePlugIns ITabInfo interface, so any members it has are
 * met by the matching public properties. Name is the only value changed on the way out: its spaces
 * become underscores.
 */
using System;
using System.Xml ;
using System.Xml.Serialization ;

namespace Brinetra.ThreeG.Runtime.Portal.Host
{   
    /// <summary>        
    /// Settings of a single tab page, read from the XML configuration.        
    /// </summary>
    [XmlType()]    
    public class TabInfo : IDisposable, Brinetra.ThreeG.Runtime.Portal.PlugIns.ITabInfo, Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns.ITabInfo
    {
        /// <summary>
        /// One field per XML attribute, shared by the public properties and the explicit interface
        /// properties below, so both always report the same state.
        /// </summary>
        private string _name;
        private bool _enable;
        private bool _visible;
        private int _position;
        private string _assemblyName;
        private string _typeName;
        private string _customProperties;
        private string _tabPhrase;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object before it
        /// assigns attributes.
        /// </summary>
        public TabInfo()
        {            
        }
        
        /// <summary>
        /// The body is empty, so disposing an instance releases nothing and leaves every setting
        /// readable.
        /// </summary>
        public void Dispose()
        {            
        }

        #region Private Members

        /// <summary>
        /// Writes through this interface view change the same field the public Enable property
        /// reads.
        /// </summary>
        bool Brinetra.ThreeG.Runtime.Portal.PlugIns.ITabInfo.Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;
            }
        }

        string Brinetra.ThreeG.Runtime.Portal.PlugIns.ITabInfo.TabPhrase
        {
            get
            {
                return _tabPhrase;
            }
            set
            {
                _tabPhrase = value;
            }
        }

        bool Brinetra.ThreeG.Runtime.Portal.PlugIns.ITabInfo.Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        int Brinetra.ThreeG.Runtime.Portal.PlugIns.ITabInfo.Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// Returns the same underscore-for-space form as the public Name property, so plug-in
        /// callers and serializer callers see one identical name.
        /// </summary>
        string Brinetra.ThreeG.Runtime.Portal.PlugIns.ITabInfo.Name
        {
            get
            {
                return _name.Replace(" ", "_");
            }
            set
            {
                _name = value;
            }
        }

        string Brinetra.ThreeG.Runtime.Portal.PlugIns.ITabInfo.TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                _typeName = value;
            }
        }

        string Brinetra.ThreeG.Runtime.Portal.PlugIns.ITabInfo.AssemblyName
        {
            get
            {
                return _assemblyName;
            }
            set
            {
                _assemblyName = value;
            }
        }

        string Brinetra.ThreeG.Runtime.Portal.PlugIns.ITabInfo.CustomProperties
        {
            get
            {
                return _customProperties;
            }
            set
            {
                _customProperties = value;
            }
        }		
		#endregion

        /********************************** PUBLIC INTERFACE **********************************/

        #region Public Members

        /// <summary>
        /// Enables disables the tab.
        /// </summary>
        [XmlAttribute()]
        public bool Enable
        {
            // XmlSerializer parses the attribute with XML boolean rules, so "true", "false", "1"
            // and "0" are accepted.
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;
            }
        }

        /// <summary>
        /// The phrase shown for the tab.
        /// </summary>
        [XmlAttribute()]
        public string TabPhrase
        {
            get
            {
                return _tabPhrase;
            }
            set
            {
                _tabPhrase = value;
            }
        }

        /// <summary>
        /// Shows or hides the tab in the child windows.
        /// </summary>
        [XmlAttribute()]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        /// <summary>
        /// The position of the tab page in the child windows.
        /// </summary>
        [XmlAttribute()]
        public int Position
        {
            // Nothing here checks the range; duplicate or negative positions are stored as given.
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// The tab page name.
        /// </summary>
        [XmlAttribute()]
        public string Name
        {
            get
            {
                // Only the read value is rewritten, for example a stored "Main Tab" reads back as
                // "Main_Tab"; the raw field keeps the space, but serializing the object writes the
                // underscore form.
                return this._name.Replace(" ", "_");
            }
            set
            {
                // The value is stored unchanged, spaces included; the replacement happens only in
                // the getter.
                this._name = value;
            }
        }

        /// <summary>
        /// Full class name of the class implementing ITabPage
        /// </summary>
        [XmlAttribute()]
        public string TypeName
        {
            get
            {
                // Read together with AssemblyName, this names the class that implements ITabPage
                // for this tab; no lookup or type check happens in this class.
                return this._typeName;
            }
            set
            {
                this._typeName = value;
            }
        }

        /// <summary>
        /// The name of the assembly containing the class implementing ITabPage
        /// </summary>
        [XmlAttribute()]
        public string AssemblyName
        {
            get
            {
                return this._assemblyName;
            }
            set
            {
                this._assemblyName = value;
            }
        }

        /// <summary>
        /// Custom properties to initialize the tab page.
        /// </summary>
        [XmlAttribute()]
        public string CustomProperties
        {
            get
            {
                // Kept as one raw string from the attribute; nothing here splits or checks its
                // contents before it reaches the tab page.
                return this._customProperties;
            }
            set
            {
                this._customProperties = value;
            }
        }
        #endregion
    }
}
