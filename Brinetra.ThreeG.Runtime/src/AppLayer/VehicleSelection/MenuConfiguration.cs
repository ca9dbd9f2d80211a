/*
 * Maps the "tecDocMenuConfig" configuration section onto typed objects. The section holds four
 * collections of menu levels: menu, history, favourites and model link. Each level element carries
 * a level number, a header mnemonic, a display group and a visibility flag.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    public class MenuConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Read once when the type is initialised. GetConfig returns null if the section is absent
        /// or is not of this type, so callers must check for null.
        /// </summary>
        static MenuConfiguration tc = ConfigurationManager.GetSection("tecDocMenuConfig")
            as MenuConfiguration;

        public static MenuConfiguration GetConfig()
        {
            return tc;
        }

        [ConfigurationProperty("menuLevels")]
        public MenuLevelConfigCollection MenuLevels 
        {
            get { return (MenuLevelConfigCollection)base["menuLevels"];}
        }

        [ConfigurationProperty("historyLevels", IsRequired = false)]
        public MenuLevelConfigCollection HistoryLevels
        {
            get { return (MenuLevelConfigCollection)base["historyLevels"];}
        }

        [ConfigurationProperty("favouritesLevels", IsRequired = false)]
        public MenuLevelConfigCollection FavouritesLevels
        {
            get { return (MenuLevelConfigCollection)base["favouritesLevels"]; }
        }
        
        [ConfigurationProperty("modelLinkLevels", IsRequired = false)]
        public MenuLevelConfigCollection ModelLinkLevels
        {
            get { return (MenuLevelConfigCollection)base["modelLinkLevels"];}
        }
    }

    public class MenuLevelConfig : ConfigurationElement
    {
        /// <summary>
        /// Required, and used as the collection key through GetElementKey, so each level number
        /// identifies one element.
        /// </summary>
        [ConfigurationProperty("Level", DefaultValue = 1,
                                IsKey = true, IsRequired = true)]
        public Int32 Level
        {
            get { return (Int32)this["Level"]; }
            set { this["Level"] = value; }
        }

        /// <summary>
        /// When the attribute is omitted, the header mnemonic defaults to MENU_HEADER_1.
        /// </summary>
        [ConfigurationProperty("HeaderMnemonic", DefaultValue = "MENU_HEADER_1",
                                IsKey = false, IsRequired = false)]
        public string HeaderMnemonic
        {
            get { return (string)this["HeaderMnemonic"]; }
            set { this["HeaderMnemonic"] = value; }
        }

        /// <summary>
        /// When the attribute is omitted, the display group defaults to 1.
        /// </summary>
        [ConfigurationProperty("DisplayGroup", DefaultValue = 1,
                                IsKey = false, IsRequired = false)]
        public Int32 DisplayGroup
        {
            get { return (Int32)this["DisplayGroup"]; }
            set { this["DisplayGroup"] = value; }
        }

        /// <summary>
        /// Elements are visible unless the attribute says otherwise.
        /// </summary>
        [ConfigurationProperty("Visible", DefaultValue = true, IsKey = false, IsRequired = false)]
        public bool Visible
        {
            get { return (bool)this["Visible"]; }
            set { this["Visible"] = value; }
        }
    }


    [ConfigurationCollection(typeof(MenuLevelConfig))]
    public class MenuLevelConfigCollection : ConfigurationElementCollection
    {
        public System.Collections.IEnumerator GetEnumerator()
        {
            return base.GetEnumerator();
        }

        /// <summary>
        /// The setter replaces in place: any element at that position is removed before the new one
        /// is added at the same index.
        /// </summary>
        public MenuLevelConfig this[int index]
        {
            get
            {
                return BaseGet(index) as MenuLevelConfig;
            }
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        /// <summary>
        /// The configuration framework calls this for each child element it parses.
        /// </summary>
        protected override ConfigurationElement CreateNewElement()
        {
            return new MenuLevelConfig();
        }

        /// <summary>
        /// Keys elements by level number, which is what the configuration framework uses to match
        /// and identify entries.
        /// </summary>
        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((MenuLevelConfig)element).Level;
        }

    }
}
