namespace Brinetra.ThreeG.Utilities.Localisation
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Resources;
    using System.Globalization;
    using System.Xml;
    using System.IO;
    using System.Text.RegularExpressions;
    using Brinetra.ThreeG.Utilities;
    using Brinetra.ThreeG.Utilities.Hub;
    using Brinetra.ThreeG.Utilities.Parse;

    /// <summary>This class is used to manage text phrases for the language support.
    /// </summary>
    public class LanguageManager
    {
        #region vars

        ResourceManager _rm;

        //This defaults to the English (United Kingdom) language.  It can be changed by calling
        //"SetLanguage" and passing in one of the supported languages.

        CultureInfo _currentCulture;

        #endregion vars

        #region singleton
        private List<CultureInfo> _supportedCultures = new List<CultureInfo>();

        /// <summary>
        /// This is created on first access to Instance. Construction subscribes to the Hub and
        /// reads Languages.xml.
        /// </summary>
        protected static LanguageManager _instance;
        
        /// <summary>
        /// LanguageManager Singleton object accessor method
        /// </summary>
        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LanguageManager();
                return _instance;
            } //get

        } //Instance

        /// <summary>
        /// The underlying constructor for the singleton class. Initialises the class, loads in the private langauge 
        /// resources and reads the list of supported languages from its XML data file.
        /// </summary>
        protected LanguageManager()
        {
            // Initialise is virtual and runs from the base constructor, so an override executes
            // before any derived constructor body.
            Initialise();

            // This subscription keeps _currentCulture in step whenever any component posts
            // lbLanguageCultureInfo to the Hub.
            Hub.Instance._languageUpdated += new LanguageUpdatedEventHandler(Instance__languageUpdated);

            //read from the XML file, and populate the collection of available languages for the application
            ReadLanguages();
        }

        /// <summary>
        /// Injects a different Resource Manager object to facilitate resource agnostic testing
        /// </summary>
        /// <param name="rm">The resource manager to use for testing</param>
        public void InjectTestResourceManager(ResourceManager rm)
        {
            _rm = rm;
        }

        /// <summary>
        /// Initialises the class and loads in the private langauge resources
        /// </summary>
        protected virtual void Initialise()
        {   // make sure we pull the resources from the path of the app!
            // The resource assembly is looked for next to this assembly. If it is absent, _rm
            // stays null and every resource lookup returns null.
            string dllPath = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + @"\Brinetra.ThreeG.Localisation.dll";
            if (File.Exists(dllPath))
            {
                _rm = new ResourceManager("Brinetra.ThreeG.Localisation",Assembly.LoadFrom(dllPath));
            } //fi

        } //Initialize

        /// <summary>
        /// Returns the culture information for the requested language
        /// </summary>
        /// <param name="language">The requested language</param>
        /// <returns>CultureInfo object with information about this language</returns>
        public System.Globalization.CultureInfo GetCultureFromLanguage(string language)
        {
            return FindCulture(language);
        }

        /// <summary>
        /// Replaces the list of cultures supported by the application.
        /// </summary>
        public List<CultureInfo> SupportedCultures
        {
            set
            {
                // This replaces the list by reference. Later ReadLanguages calls add to whatever
                // list was passed in.
                _supportedCultures = value;
            } //set
        } //SupportedCultures

        /// <summary>
        /// A convenient store of the supported languages to aid string look up by index, keyed by native name.
        /// </summary>
        public Dictionary<string, string> SupportedLanguages
        {
            get
            {
                Dictionary<string, string> langs = new Dictionary<string, string>();
                foreach (CultureInfo culture in _supportedCultures)
                {
                    // When two cultures share a native name, only the first is kept.
                    if (!langs.ContainsKey(culture.NativeName))
                        langs.Add(culture.NativeName, culture.Name);
                }
                return langs;
            } //get
        } //SupportedLanguages

        /// <summary>
        /// Returns the resource manager currently used by the application
        /// </summary>
        public ResourceManager CurrentResourceManager
        {
            get { return _rm; }
        }

        /// <summary>
        /// The language that is currently being used by the application for text display and speech synthesis.  
        /// If the requested language is not supported, an exception is thrown.
        /// </summary>
        public string CurrentLanguage
        {
            get
            {
                // Until a culture has been set, _currentCulture is null and this getter throws.
                return CurrentCulture.NativeName;
            } //get

            set
            {
                // Only cultures already in the supported list are accepted, matched by exact
                // native name.
                CultureInfo info = FindCulture(value);
                if (info != null)
                {
                    CurrentCulture = info;
                }
                else
                {
                    throw new System.Exception("The requested culture is not supported.");
                } //fi

            } //set

        } //CurrentLanguage

        /// <summary>
        /// The culture that is currently being used by the application for text display and speech synthesis.  
        /// If the requested culture is not supported, an exception is thrown.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get
            {
                return _currentCulture;
            } //get
            set
            {
                if (null != value)
                {
                    // Store the new culture in the backing field
                    _currentCulture = value;
                }
                else
                {
                    throw new System.Exception("The requested culture is not supported.");
                } //fi

                //update the application level data so that the application can get access to the new culture 
                // info via the Hub
                IDictionary<HubAccessId, object> data = new Dictionary<HubAccessId, object>();
                data.Add(HubAccessId.lbLanguageCultureInfo, value);
                Hub.Instance.SetData(data);
            } //set
            
        } //CurrentCulture

        /// <summary>
        /// The language that is defined as the default language for the vehicle manufacturer
        /// </summary>
        public string DefaultLanguage
        {
            get
            {
                return GetDefaultLanguage();
            } //get
        } //DefaultLanguage

        /// <summary>
        /// This method provides access to lookup language dependent resources via the ResourceManager
        /// 
        /// </summary>
        /// <param name="mnemonic">The mnemonic to attempt to find as a resource string</param>
        /// <returns>The loadable resource string</returns>
        public virtual string GetString(string mnemonic)
        {
            return GetString(mnemonic, null, true);
        }

        /// <summary>
        /// This method provides access to lookup language dependent resources via the ResourceManager
        /// 
        /// </summary>
        /// <param name="mnemonic">The mnemonic to attempt to find as a resource string</param>
        /// <param name="defaultText">The string to use if the mnemonic is not found in the current language</param>
        /// <param name="checkAppPhrases">Tells us if we need to look into UtilitiesDssLibrary/Localisation/ApplicationPhrases.cs</param>
        /// <returns>The loadable resource string</returns>
        public virtual string GetString(string mnemonic, string defaultText, bool checkAppPhrases)
        {
            // With no mnemonic, one is derived from the default text. Non-word characters become
            // underscores, and a leading digit gets an underscore prefix, so "2 Wheel drive"
            // becomes "_2_Wheel_drive". Null or empty default text is returned as given.
            if (string.IsNullOrEmpty(mnemonic))
            {
                if (string.IsNullOrEmpty(defaultText))
                {
                    return defaultText;
                }
                else
                {
                    mnemonic = Regex.Replace(Regex.Replace(defaultText, @"\W", "_", RegexOptions.IgnoreCase | RegexOptions.Singleline), @"^(\d.*)", "_$1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                }
            }
            string res = null;

            // Lookup order: resources for the current culture, then a numeric suffix, then app
            // phrases, then the default text, and finally the mnemonic itself.
            res = GetString(mnemonic, _currentCulture);

            if (res == null)
            {
                res = CheckForNumeric(mnemonic);
            }

            if (res == null && checkAppPhrases)
            {
                res = CheckAppPhrases(mnemonic);
            }

            if (res == null && defaultText != null)
            {
                res = defaultText;
            }
            else if (res == null)
            {
                res = mnemonic;
            }

            return res;
        } //GetString

        #endregion singleton

        #region Localisation Methods

        /// <summary>
        /// This method provides access to look up language dependent resources via the ResourceManager
        /// </summary>
        /// <param name="mnemonic">The mnemonic to attempt to find as a resource string</param>
        /// <param name="culture">The culture to look up the resource string for</param>
        /// <returns>The loadable resource string</returns>
        protected virtual string GetString(string mnemonic, CultureInfo culture)
        {
            string str = null;
            if (_rm != null)
            {
                // A null culture makes ResourceManager use the thread's current UI culture.
                str = _rm.GetString(mnemonic, culture);
            } 

            return str;
        } //GetString

        /// <summary>
        /// This method check ApplicationPhrases and llok for a match between the mnemonic and the phrase
        /// passed in from the localisation function
        /// </summary>
        /// <param name="mnemonic">The mnemonic to attempt to find as a localisation resource</param>
        /// <returns>The localisation resource</returns>
        protected string CheckAppPhrases(string mnemonic)
        {
            string myPhrases = ApplicationPhrases.Text(mnemonic);

            // A result equal to the mnemonic counts as not found. A translation that happens to
            // match the mnemonic is therefore treated as missing.
            if (myPhrases.CompareTo(mnemonic) == 0)
            {
            	myPhrases = GuidedRoutinePhrases.Text(mnemonic);
			}
            if (myPhrases.CompareTo(mnemonic) == 0)
            {
            	myPhrases = null;
			}
			
            return myPhrases;
        }


        /// <summary>
        /// This method checks to see if the mnemonic is in a recognised numeric type and if so, 
        /// something must have gone wrong with creating the resource so we'll try and find the mnemonic
        /// </summary>
        /// <param name="mnemonic">The mnemonic to check</param>
        /// <returns>The numeric part of the mnemonic, or null if it was not a numeric type</returns>
        protected string CheckForNumeric(string mnemonic)
        {
            string res = null;

            #region Numeric Guard
            int length = 1;
            bool applies = false;
            double dummy;

            // Each length equals its prefix length, so "MENU_12" yields "12". Prefixes match
            // without regard to case. The text after the prefix is returned, not the parsed
            // number.
            if (mnemonic.StartsWith("LIVE_MAP_ITEM_", StringComparison.InvariantCultureIgnoreCase))
            {
                applies = true;
                length = 14;
            }
            else if (mnemonic.StartsWith("MENU_", StringComparison.InvariantCultureIgnoreCase))
            {
                applies = true;
                length = 5;
            } 
            else if (mnemonic.StartsWith("ACTUATOR_MAP_ITEM_",StringComparison.InvariantCultureIgnoreCase))
            {
                applies = true;
                length = 18;
            }
            else if (mnemonic.StartsWith("ACT_MAP_ITEM_", StringComparison.InvariantCultureIgnoreCase))
            {
                applies = true;
                length = 13;
            }

            if ((applies) && (ParseUtil.TryParse(mnemonic.Substring(length), out dummy)))
            {
                //try and do the old UTIL version
                res = mnemonic.Substring(length);
            }
            #endregion Numeric Guard

            return res;
        }
        #endregion

        #region Methods

        /// <summary>
        /// This method is used to update the string resource manager to current country language.
        /// It also re-reads the list of supported languages.
        /// </summary>
        public virtual void RefreshPhrases()
        {
            string dllPath = Path.Combine(FolderPath.GetCurrentDirectory(), "Brinetra.ThreeG.Localisation.dll");
            if (File.Exists(dllPath))
            {
                _rm = new ResourceManager("Brinetra.ThreeG.Localisation", Assembly.LoadFrom("Brinetra.ThreeG.Localisation.dll"));
            } //fi
            // ReadLanguages adds to the existing list and does not clear it. Cultures read earlier
            // stay supported.
            ReadLanguages();
        }

        #endregion Methods

        #region Event Handlers

        /// <summary>
        /// Event handler response for the language updated event sent from the Hub
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private void Instance__languageUpdated(object obj, HubUpdateEventArgs e)
        {
            // Only lbLanguageCultureInfo is used; other language keys are ignored. Its value must
            // be a CultureInfo, or the cast throws.
            foreach (HubAccessId HubData in e._data.Keys)
            {
                switch (HubData)
                {
                    case HubAccessId.lbLanguageCultureInfo:
                        _currentCulture = (CultureInfo)e._data[HubData];
                        break;
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Method to return the native name of the default language as specified by the manufacturer, or 
        /// the default DSS language replace when no default language is specified.
        /// </summary>
        /// <returns>The native name of the default language</returns>
        private string GetDefaultLanguage()
        {
            // The default is the current culture if it is still supported, else the first
            // supported culture, else the English (United Kingdom) native name.
            CultureInfo culture = (_currentCulture == null) ? null : FindCulture(_currentCulture.NativeName);
            if (culture == null)
            {
                if (_supportedCultures.Count > 0)
                {
                    return _supportedCultures[0].NativeName;
                }
                else
                {
                    return "English (United Kingdom)";
                }
            }

            return culture.NativeName;
        }

        /// <summary>
        /// Method to read the list of available langauges from the XML file that is externally editable.
        /// </summary>
        protected virtual void ReadLanguages()
        {
            string fileName = "Languages.xml";
            string filePath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            if (System.IO.File.Exists(System.IO.Path.Combine(filePath, fileName)))
            {
                XmlTextReader xmlReader = new XmlTextReader(System.IO.Path.Combine(filePath, fileName));
                // With a null resolver, external resources such as DTDs are not fetched while
                // reading.
                xmlReader.XmlResolver = null;
                string strCurr = "";
                string currentNodeName = "";

                try
                {
                    // A flat scan: the text of the latest non-empty Culture element is remembered
                    // and used at each closing Language tag. A Language without its own Culture
                    // reuses the previous value. Any exception stops the scan, but cultures added
                    // so far are kept.
                    while (xmlReader.Read())
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            if (!xmlReader.IsEmptyElement)
                            {
                                currentNodeName = xmlReader.Name;
                            }
                        }
                        else if (xmlReader.NodeType == XmlNodeType.Text)
                        {
                            if (currentNodeName == "Culture")
                            {
                                // Store this culture info
                                strCurr = xmlReader.Value;
                            }
                        }
                        else if (xmlReader.NodeType == XmlNodeType.EndElement)
                        {
                            string elementName = xmlReader.Name;
                            if (elementName == "Language")
                            {
                                AddSupportedCulture(new CultureInfo(strCurr));
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Checks to see if the culture is already in the list and if not adds it
        /// </summary>
        /// <param name="culture">the object containing specific information about the language</param>
        protected void AddSupportedCulture(CultureInfo culture)
        {
            // Duplicates by CultureInfo equality are skipped, so the list keeps the first
            // occurrence in file order.
            if (!_supportedCultures.Contains(culture))
            {
                _supportedCultures.Add(culture);
            }
        }

        /// <summary>
        /// Given a native language name, discover if the platform supports this specific culture, and if 
        /// it does, return the culture information.
        /// </summary>
        /// <param name="culture">The native name of the requested language</param>
        /// <returns>CultureInfo information of the specific supported culture</returns>
        private CultureInfo FindCulture(string culture)
        {
            foreach (CultureInfo info in _supportedCultures)
            {
                // The match is exact and case-sensitive. Null means the language is not in the
                // supported list.
                if (info.NativeName == culture)
                {
                    return info;
                }
            }

            // There were default languages specified by the custoemr, but the requested culture 
            // was not in that list
            return null;
        }
        #endregion
    }
}
