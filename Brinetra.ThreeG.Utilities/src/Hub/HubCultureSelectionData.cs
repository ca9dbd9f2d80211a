namespace Brinetra.ThreeG.Utilities.Hub
{
    /// <summary>
    /// Data provider for Hub parameters regarding the user selected culture / language selection
    /// </summary>
    public class HubCultureSelectionData : HubData
    {
        #region Class Data

        /// <summary>Culture data Hub base ID.</summary>
        private int lbLanguageBase;
 
        /// <summary>Culture data Culture ID.</summary>
        private int lbLanguageCultureId;

        /// <summary>Culture data Culture name.</summary>
        private string lbLanguageCultureName;

        /// <summary>Culture data language name.</summary>
        private string lbLanguageName;

        #endregion

        #region Constructors
        /// <summary>
        /// HubCultureSelectionData default constructor
        /// </summary>
        public HubCultureSelectionData() { }

        /// <summary>
        /// HubCultureSelectionData constructor that passes in the Hub object
        /// </summary>
        public HubCultureSelectionData(IHubAccess Hub)
        {
            // With the parameterless constructor the hub is null. Setters then only store the
            // value locally and post nothing.
            hub = Hub;
        }


        #endregion 

        #region Culture Data

        /// <summary><c>lbLanguageBase</c> Hub ID. <c>lbLanguageBase</c> integer value.</summary>
        /// <value>integer</value>    
        public int LbLanguageBase
        {
            get { return lbLanguageBase; }
            // Each setter stores the value, then posts that single key at once. The Hub ignores a
            // posted value whose type differs from its stored one. Null strings always replace the
            // Hub value.
            set { lbLanguageBase = value; Post(HubAccessId.lbLanguageBase, lbLanguageBase); }
        }

        /// <summary><c>lbLanguageCultureId</c> Hub ID. <c>lbLanguageCultureId</c>integer value</summary>
        /// <value>integer</value>
        public int LbLanguageCultureId
        {
            get { return lbLanguageCultureId; }
            set { lbLanguageCultureId = value; Post(HubAccessId.lbLanguageCultureId, lbLanguageCultureId); }
        }

        /// <summary><c>lbLanguageCultureName</c> Hub ID. <c>lbLanguageCultureName</c>string value</summary>
        /// <value>string</value>
        public string LbLanguageCultureName
        {
            get { return lbLanguageCultureName; }
            set { lbLanguageCultureName = value; Post(HubAccessId.lbLanguageCultureName, lbLanguageCultureName); }
        }

        /// <summary><c>lbLanguageName</c> Hub ID. <c>lbLanguageName</c>string value</summary>
        /// <value>string</value>
        public string LbLanguageName
        {
            get { return lbLanguageName; }
            set { lbLanguageName = value; Post(HubAccessId.lbLanguageName, lbLanguageName); }
        }
        #endregion
    }
}
