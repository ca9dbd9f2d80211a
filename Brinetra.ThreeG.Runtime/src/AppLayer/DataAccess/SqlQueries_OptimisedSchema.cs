using System.Collections.Generic;
using System;
using System.Text;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;


namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    /// <summary>
    /// This is the SQL object from which all queries will run against.
    /// </summary>
    public class SqlQueries_OptimisedSchema : ISqlQueries
    {
        #region Singleton Implementation

        /// <summary>
        /// Created eagerly by the static initialiser; the private constructor below prevents any
        /// other instance.
        /// </summary>
        private static readonly SqlQueries_OptimisedSchema instance = new SqlQueries_OptimisedSchema();

        private SqlQueries_OptimisedSchema()
        {
        }

        public static SqlQueries_OptimisedSchema Instance
        {
            get
            {
                return instance;
            }
        }
        #endregion Singleton Implementation

        #region CONFIGURATION

        #region ImmediateImplementation

        public string GetEcuDtcList
        {
            get
            {
                return GET_ECU_DTC_LIST;
            }
        }

        public string ConfigureEobd
        {
            get { return CONFIGURE_EOBD; }
        }
        public string GetEcu
        {
            get { return GET_ECU; }
        }
        public string GetIntIdFromEcuGuid
        {
            get { return GET_INT_ID_FROM_ECU_GUID; }
        }
        public string GetEcuGuidFromInt
        {
            get { return GET_ECU_GUID_FROM_INT; }
        }
        public string GetEcuFromMnemonic
        {
            get { return GET_ECU_FROM_MNEMONIC; }
        }
        public string GetEcuVariant
        {
            get { return GET_ECU_VARIANT; }
        }
        public string GetEcuVariants
        {
            get { return GET_ECU_VARIANTS; }
        }
        public string GetVariantQualifiers
        {
            get { return GET_VARIANT_QUALIFIERS; }
        }
        public string GetEcuServiceSupportLiveItemList
        {
            // Returns the config-based query, not CHECK_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST.
            get { return GetEcuServiceSupportLiveItemListFromConfig; }

        }
        public string CheckEcuServiceSupportLiveItemList
        {
            get { return CHECK_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST; }
        }
        public string GetEcuServiceSupportLiveItemListFromConfig
        {
            get { return GET_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST_FROM_CONFIG; }
        }
        public string GetEcuConfiguration
        {
            get { return GET_ECU_CONFIGURATION; }
        }
        public string GetEcuConfigValue
        {
            get { return GET_ECU_CONFIG_VALUE; }
        }
        public string GetEcuServices
        {
            get { return GET_ECU_SERVICES; }
        }
        public string GetEcuService
        {
            get { return GET_ECU_SERVICE; }
        }
        public string GetEcuIdentTests
        {
            get { return GET_ECU_IDENT_TESTS; }
        }
        public string GetEcuGroup
        {
            get { return GET_ECU_GROUP; }
        }        
        public string GetRequestData
        {
            get { return GET_REQUEST_DATA; }
        }
        public string GetResponseData
        {
            get { return GET_RESPONSE_DATA; }
        }
        public string GetChildRequests
        {
            get { return GET_CHILD_REQUESTS; }
        }
        public string GetManufacturers
        {
            get { return GET_MANUFACTURERS; }
        }
        public string GetVinManufacturer
        {
            get { return GET_VIN_MANUFACTURER; }
        }
        public string GetManufacturersText
        {
            get { return GET_MANUFACTURERS_TEXT; }
        }
        public string GetEcuDetectionClassFromEcuGroup
        {
            get { return GET_ECU_DETECTION_CLASS_FROM_ECU_GROUP; }
        }
        public string GetEcuDetectionClassFromManufacturerIdent
        {
            get { return GET_ECU_DETECTION_CLASS_FROM_MANUFACTURER_IDENT; }
        }
        #region MENU
        public string GetRootMenuInfo
        {
            get { return GET_ROOT_MENU_INFO; }
        }
        public string GetTopLevelMenuList
        {
            get { return GET_TOP_LEVEL_MENU_LIST; }
        }
        public string GetMenuInfoByMnemonic
        {
            get { return GET_MENU_INFO_BY_MNEMONIC; }
        }
        public string GetMenuInfoByMenuId
        {
            get { return GET_MENU_INFO_BY_MENU_ID; }
        }
        public string GetMenuInfoByMenuIdWithoutManufacturer
        {
            get { return GET_MENU_INFO_BY_MENU_ID_WITHOUT_MANUFACTURER; }
        }
        public string GetMenuItems
        {
            get { return GET_MENU_ITEMS; }
        }
        public string GetMenuItemsByMetadata
        {
            get { return GET_MENU_ITEMS_BY_METADATA; }
        }
        public string GetParentMenuItem
        {
            get { return GET_MENU_ITEM_PARENT_ITEM; }
        }
        public string GetMenuItemEcus
        {
            get { return GET_MENU_ITEM_ECUS; }
        }
        public string GetGroupMenuItemsSqlByMetaData(int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            StringBuilder groupByMetadataQueryString = new StringBuilder();
            String sqlString = GetGroupMenuItemsSql(menuDisplayGroup, menuLevels);
            

            // The deepest level index is worked out again here rather than taken from
            // GetGroupMenuItemsSql, so both must see the same menuLevels list for the alias
            // MenuLevel{n} to exist in the FROM clause.
            int indexOfLastMenuLevelInGroup = GetIndexOfLastMenuLevelInGroup(menuDisplayGroup, menuLevels);
            // This text is appended straight after the FROM clause built by GetGroupMenuItemsSql,
            // so it must start with a space and carry its own WHERE and ORDER BY; nothing else may
            // be appended after it.
            groupByMetadataQueryString.Append(string.Format(" INNER JOIN " +
                "MenuItemMetadata mimd ON MenuLevel{0}.PK_MenuItemID = mimd.FK_MenuItem_Id " +
                "INNER JOIN MetadataKey mdk ON mimd.FK_MetadataKey_Id = mdk.PK_ID " +
                "WHERE mimd.Value = @MetadataValue  " +
                "AND mdk.MetadataKeyName = @MetadataKey " +
                "ORDER BY MenuLevel{0}.DisplayOrder, MenuLevel{0}.Mnemonic", indexOfLastMenuLevelInGroup));

            // The SELECT/FROM part comes first and the join/filter tail second; reversing the
            // order yields invalid SQL.
            return (sqlString + groupByMetadataQueryString.ToString());
        }

        /// <summary>
        /// Builds a SELECT over a chain of MenuItem rows, one alias per menu level in the display
        /// group. For a group spanning list indices 1 to 3, the aliases are MenuLevel1, MenuLevel2
        /// and MenuLevel3, each joined to the previous one through FK_MenuSubList_Id =
        /// FK_MenuList_Id.
        /// </summary>
        private string GetGroupMenuItemsSql(int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            // Both indices come from the position in menuLevels, not from any value held in the
            // rows. An empty list or a group that is never found gives 0 for the first level, so
            // the chain then starts at MenuLevel0.
            int indexOfFirstMenuLevelInGroup = GetIndexOfFirstMenuLevelInGroup(menuDisplayGroup, menuLevels);
            int indexOfLastMenuLevelInGroup = GetIndexOfLastMenuLevelInGroup(menuDisplayGroup, menuLevels);

            // The key column is taken from the deepest level, so each result row identifies the
            // leaf item reached through the chain.
            StringBuilder groupMenuItemQueryString = new StringBuilder(string.Format(
                "SELECT MenuLevel{0}.PK_MenuItemID, ml.PK_MenuListId", indexOfLastMenuLevelInGroup));
            // Each level contributes a DisplayOrder{n} and a TextMnemonic{n} pair. The first level
            // is added here and the loop below adds the rest, so a group of three levels yields
            // three pairs.
            groupMenuItemQueryString.Append(string.Format(", MenuLevel{0}.DisplayOrder DisplayOrder{0}, " +
                "MenuLevel{0}.Mnemonic AS TextMnemonic{0}", indexOfFirstMenuLevelInGroup));

            // The SELECT list and the FROM clause are built in separate builders because the loop
            // appends to both, and the FROM text has to follow the whole column list.
            StringBuilder groupMenuItemFromString = new StringBuilder(string.Format(" FROM MenuItem MenuLevel{0}",
                indexOfFirstMenuLevelInGroup));
            // The first level is inner joined to its MenuList, so rows exist only for items that
            // really belong to a list. This supplies ml, which the callers filter on.
            groupMenuItemFromString.Append(string.Format(" INNER JOIN MenuList ml ON " +
                "ml.PK_ID=MenuLevel{0}.FK_MenuList_Id", indexOfFirstMenuLevelInGroup));

            // Starts one past the first level and includes the last level. When first equals last
            // the loop does not run and the query covers a single level.
            for (int i = indexOfFirstMenuLevelInGroup + 1; i <= indexOfLastMenuLevelInGroup; i++)
            {
                // Left outer joins keep a parent item even when it has no child at the next level.
                // Those rows then carry NULLs in the deeper columns instead of being dropped.
                groupMenuItemFromString.Append(string.Format(" LEFT OUTER JOIN MenuItem AS MenuLevel{0} " +
                    "ON MenuLevel{1}.FK_MenuSubList_Id = MenuLevel{0}.FK_MenuList_Id", i, i - 1));
                groupMenuItemQueryString.Append(string.Format(", MenuLevel{0}.DisplayOrder DisplayOrder{0}, " +
                    "MenuLevel{0}.Mnemonic AS TextMnemonic{0}", i));
            }
            // The sub-list and ECU group are taken from the deepest level only, because that is
            // the item a row represents.
            groupMenuItemFromString.Append(string.Format(" LEFT OUTER JOIN MenuList mls ON " +
                " MenuLevel{0}.FK_MenuSubList_Id=mls.PK_ID", indexOfLastMenuLevelInGroup));
            groupMenuItemFromString.Append(string.Format(" LEFT OUTER JOIN EcuGroup eg ON " +
                "eg.PK_ID=MenuLevel{0}.FK_EcuGroup_Id", indexOfLastMenuLevelInGroup));
            // The trailing space after Mnemonic matters: the FROM text that follows begins with "
            // FROM" and must not run into the column name.
            groupMenuItemQueryString.Append(string.Format(",mls.PK_MenuListId AS FK_MenuSubList_Id," +
                "eg.PK_EcuGroupId,MenuLevel{0}.Mnemonic ", indexOfFirstMenuLevelInGroup));

            // The column list is appended before the FROM text, which gives the usual SELECT ...
            // FROM ... order.
            return (groupMenuItemQueryString.Append(groupMenuItemFromString.ToString()).ToString());
        }
        /// <summary>
        /// Restricts the grouped query to the menu list identified by menuId. The Guid is written
        /// into the SQL as a quoted literal in its default hyphenated form, not as a parameter.
        /// </summary>
        public string GetGroupMenuItemsSqlByMenuId(Guid menuId, int menuDisplayGroup, 
            List<TecDocMenuConfigData> menuLevels)
        {
            var queryString = GetGroupMenuItemsSql(menuDisplayGroup, menuLevels);
            int indexOfFirstMenuLevelInGroup = GetIndexOfFirstMenuLevelInGroup(menuDisplayGroup, menuLevels);
           

            // Placeholder {1} is not used in this format string; only the query text and the Guid
            // are placed.
            queryString = string.Format(@"{0} WHERE ml.PK_MenuListID='{2}'",
                queryString, indexOfFirstMenuLevelInGroup, menuId);
            return queryString;
        }

        /// <summary>
        /// Restricts the grouped query by a sub-list Guid, which is written into the SQL as a
        /// quoted literal. The condition refers to MenuList by table name and to the deepest level
        /// alias.
        /// </summary>
        public string GetGroupMenuItemsSqlByMenuSubId(Guid menuSubId, int menuDisplayGroup, 
            List<TecDocMenuConfigData> menuLevels)
        {
            var queryString = GetGroupMenuItemsSql(menuDisplayGroup, menuLevels);
            int indexOfLastMenuLevelInGroup = GetIndexOfLastMenuLevelInGroup(menuDisplayGroup, menuLevels);


            queryString = string.Format(@"{0} WHERE MenuLevel{1}.FK_MenuList_Id IN (SELECT MenuList.PK_ID FROM MenuList WHERE MenuList.PK_MenuListID='{2}')",
                queryString, indexOfLastMenuLevelInGroup, menuSubId);
            return queryString;
        }

        /// <summary>
        /// Returns the list position of the first level whose DisplayGroup equals menuDisplayGroup.
        /// If no level matches, or the list is empty, the result is 0, which cannot be told apart
        /// from a real match at position 0.
        /// </summary>
        public int GetIndexOfFirstMenuLevelInGroup(int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            int indexOfFirstMenuLevelInGroup = 0;

            foreach (TecDocMenuConfigData menuLevel in menuLevels)
            {
                if (menuLevel.DisplayGroup == menuDisplayGroup)
                {
                    // IndexOf searches from the start of the list, so if equal entries occur more
                    // than once, the position of the first one is returned.
                    indexOfFirstMenuLevelInGroup = menuLevels.IndexOf(menuLevel);
                    break;
                }
            }

            return indexOfFirstMenuLevelInGroup;
        }

        /// <summary>
        /// Walks the levels in list order and stops at the first one whose DisplayGroup is greater
        /// than the target, returning the position just before it. This assumes DisplayGroup never
        /// decreases along the list. For groups [1,1,2,2,3] and target 2, the loop breaks at
        /// position 4 and returns 3.
        /// </summary>
        public int GetIndexOfLastMenuLevelInGroup(int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            int indexOfLastMenuLevelInGroup = 0;

            foreach (TecDocMenuConfigData menuLevel in menuLevels)
            {
                // A level with a lower or equal DisplayGroup moves the result forward. If no level
                // is greater, the result is the final position; an empty list gives 0.
                if (menuLevel.DisplayGroup > menuDisplayGroup)
                {
                    // If the very first level already exceeds the target, this returns -1, and the
                    // caller would then build the alias MenuLevel-1.
                    indexOfLastMenuLevelInGroup = menuLevels.IndexOf(menuLevel) - 1;
                    break;
                }
                else
                {
                    indexOfLastMenuLevelInGroup = menuLevels.IndexOf(menuLevel);
                }
            }

            return indexOfLastMenuLevelInGroup;
        }
        #endregion MENU
        #region LiveItem
        public string GetLiveItem
        {
            get { return GET_LIVE_ITEM; }
        }

        public string GetLiveItemGroups
        {
            get { return GET_LIVE_ITEM_GROUPS; }
        }

        public string GetEcuLiveItemByMnemonic
        {
            get { return GET_ECU_LIVE_ITEM_BY_MNEMONIC; }
        }

        public string GetEcuLiveItems
        {
            get { return GET_ECU_LIVE_ITEMS; }
        }

        public string GetEcuServiceSupportLiveItems
        {
            get { return GET_ECU_SERVICE_SUPPORT_LIVE_ITEMS; }
        }

        public string GetFreezeFrameLiveItems
        {
            get { return GET_FREEZE_FRAME_LIVE_ITEMS; }
        }

        public string GetVariantLiveItems
        {
            get { return GET_VARIANT_LIVE_ITEMS; }
        }

        public string GetDigitalDisplayMappings
        {
            get { return GET_DIGITAL_DISPLAY_MAPPINGS; }
        }

        public string GetLiveScalingClass
        {
            get { return GET_LIVE_SCALING_CLASS; }
        }

        public string GetScalingParams
        {
            get { return GET_SCALING_PARAMS; }
        }

        public string GetPostScalings
        {
            get { return GET_POST_SCALINGS; }
        }
        #endregion LiveItem
        #region ForceItem

        public string GetEcuForceItem
        {
            get { return GET_ECU_FORCE_ITEM; }
        }

        public string GetEcuForceItemByMnemonic
        {
            get { return GET_ECU_FORCE_ITEM_BY_MNEMONIC; }
        }

        public string GetEcuForceItems
        {
            get { return GET_ECU_FORCE_ITEMS; }
        }

        public string GetForceDigitalDisplayMappings
        {
            get { return GET_FORCE_DIGITAL_DISPLAY_MAPPINGS; }
        }

        public string GetActivationClass
        {
            get { return GET_ACTIVATION_CLASS; }
        }
        #endregion ForceItem
        #region Actuator

        public string GetActuatorsByEcu
        {
            get { return GET_ACTUATORS_BY_ECU; }
        }

        public string GetActuatorItemGroups
        {
            get { return GET_ACTUATOR_ITEM_GROUPS; }
        }

        public string GetActuatorByMnemonic
        {
            get { return GET_ACTUATOR_BY_MNEMONIC; }
        }

        public string GetPreRoutinesByActuator
        {
            get { return GET_PRE_ROUTINES_BY_ACTUATOR; }
        }

        public string GetPostRoutinesByActuator
        {
            get { return GET_POST_ROUTINES_BY_ACTUATOR; }
        }

        public string GetPrePostRoutineByActuator
        {
            get { return GET_PRE_POST_ROUTINE_BY_ACTUATOR; }
        }

        public string GetActuatorDisplayMapData
        {
            get { return GET_DISPLAY_MAP_DATA; }
        }

        public string GetActuatorRequestData
        {
            get { return GET_ACTUATOR_REQUEST_DATA; }
        }
        #endregion Actuator
        #region DTC

        public string EcuHasDtcs
        {
            get { return ECU_HAS_DTCS; }
        }

        public string GetEcuDtc
        {
            get { return GET_ECU_DTC; }
        }

        public string GetVariantDtc
        {
            get { return GET_VARIANT_DTC; }
        }

        public string GetEcuDtcs
        {
            get { return GET_ECU_DTCS; }
        }

        public string GetVariantDtcs
        {
            get { return GET_VARIANT_DTCS; }
        }

        public string GetDtcParamText
        {
            get { return GET_DTC_PARAM_TEXT; }
        }

        public string GetAllDtcParameters
        {
            get { return GET_ALL_DTC_PARAMETERS; }
        }
        #endregion DTC
        #region ECU Identification

        public string GetEcuIdentItems
        {
            get { return GET_ECU_IDENT_ITEMS; }
        }
        #endregion ECU Identification
        #region Language

        public string ConfigureLanguage
        {
            get { return CONFIGURE_LANGUAGE; }
        }

        public string GetText
        {
            get { return GET_TEXT; }
        }

        public string GetTextMnemonic
        {
            get { return GET_TEXT_MNEMONIC; }
        }

        public string GetTextDictionaryTemplate
        {
            get { return GET_TEXT_DICTIONARY_TEMPLATE; }
        }

        public string GetTextDictionaryForTypeByTextType
        {
            get { return GET_TEXT_DICTIONARY_FOR_TYPE_BY_TEXT_TYPE; }
        }

        public string GetTextDictionaryForTypeByTypeDescription
        {
            get { return GET_TEXT_DICTIONARY_FOR_TYPE_BY_TYPE_DESCRIPTION; }
        }
        #endregion Language
        #region 3G Persistent

        public string GetEcusFromGroupId
        {
            get { return GET_ECUS_FROM_GROUP_ID; }
        }

        public string GetH8EcusFromGroupId
        {
            get { return GET_H8_ECUS_FROM_GROUP_ID; }
        }

        public string GetAll3GEcusFromMenuId
        {
            get { return GET_ALL_3G_ECUS_FROM_MENU_ID; }
        }

        public string GetPhysLayersFromEcuId
        {
            get { return GET_PHYS_LAYERS_FROM_ECU_ID; }
        }

        public string GetPhysicalLayersFromMenuItemId
        {
            get { return GET_PHYSICAL_LAYERS_FROM_MENU_ITEM_ID; }
        }

        /// <summary>
        /// Returns the slave ECU query for a master ECU.
        /// </summary>
        public string GetEcus
        {
            get { return GET_SLAVE_ECUS; }
        }

        #endregion 3G Persistent
        #region 3G Cable

        public string GetMnemonicFromECUId
        {
            get { return GET_MNEMONIC_FROM_ECU_ID; }
        }


        
        public string GetEcuMetadata
        {
            get { return GET_ECU_METADATA; }
        }

        public string GetMenuItemMetadata
        {
            get { return GET_MENU_ITEM_METADATA; }
        }

        /// <summary>
        /// Picks between two cable queries using the TecDocMenu setting. The TecDoc variant also
        /// collects cables from child and grandchild menu items, not just from the item itself.
        /// </summary>
        public string GetMenuItemCableInfo
        {
            get
            {
                if (TecDocMenu)
                {
                    return GET_CABLE_INFO_BY_MENU_ITEM_ID_TECDOC;
                }
                else
                {
                    return GET_CABLE_INFO_BY_MENU_ITEM_ID;
                }
            }
        }

        public string GetEcuCableInfo
        {
            get { return GET_CABLE_INFO_BY_ECU_ID; }
        }

        /// <summary>
        /// Same switch as the cable query. The TecDoc variant gathers connector locations from the
        /// item and from two levels of items below it.
        /// </summary>
        public string GetMenuItemConnectorLocationInfo
        {
            get
            {
                if (TecDocMenu)
                {
                    return GET_CONNECTOR_LOCATION_INFO_BY_MENU_ITEM_ID_TECDOC;
                }
                else
                {
                    return GET_CONNECTOR_LOCATION_INFO_BY_MENU_ITEM_ID;

                }
            }
        }
        #endregion 3G Cable
        #region 3G Autodetect

        public string GetInitialAutodetectStep
        {
            get { return GET_INITIAL_AUTODETECT_STEP; }
        }

        public string GetAutodetectWakeupStep
        {
            get { return GET_AUTODETECT_WAKEUP_STEP; }
        }

        public string GetAutodetectCommandStep
        {
            get { return GET_AUTODETECT_COMMAND_STEP; }
        }

        public string GetAutodetectLookupTable
        {
            get { return GET_AUTODETECT_LOOKUP_TABLE; }
        }

        public string GetAutodetectWakeupConfiguration
        {
            get { return GET_AUTODETECT_WAKEUP_CONFIGURATION; }
        }

        public string GetAutodetectWakeupConfigValue
        {
            get { return GET_AUTODETECT_WAKEUP_CONFIG_VALUE; }
        }

        public string GetAutodetectServices
        {
            get { return GET_AUTODETECT_SERVICES; }
        }

        public string GetService
        {
            get { return GET_SERVICE; }
        }

        public string GetAutodetectProtocolLayer
        {
            get { return GET_AUTODETECT_PROTOCOL_LAYER; }
        }

        public string GetAutodetectPhysicalLayer
        {
            get { return GET_AUTODETECT_PHYSICAL_LAYER; }
        }

        public string GetAutodetectUserInputStep
        {
            get { return GET_AUTODETECT_USER_INPUT_STEP; }
        }
        #endregion 3G Autodetect
        #region Guided routine

        public string GetEcuGuidedRoutines
        {
            get { return GET_ECU_GUIDED_ROUTINES; }
        }

        public string GetGuidedRoutine
        {
            // Throws every time the property is read; this schema has no such query.
            get { throw new NotImplementedException("Not supported in Optimised schema"); }
        }

        #endregion Guided routine
        #region SystemSelection

        public string GetSystemTypesByManufacturerMenuID
        {
            get { return GET_SYSTEMSELECTION_TYPES_MANUFACTURER; }
        }

        public string GetSystemTypesByModelMenuID
        {
            get { return GET_SYSTEMSELECTION_TYPES_MODEL; }
        }

        public string GetSystemECUSByManufacturerMenuID
        {
            get { return GET_SYSTEMSELECTION_ECUS_MANUFACTURER; }
        }

        public string GetSystemECUSByModelMenuID
        {
            get { return GET_SYSTEMSELECTION_ECUS_MODEL; }
        }


        public string GetSystemTypeMenuItemMetadataByManufacturer
        {
            get { return GET_SYSTEMSELECTION_MENUITEMMETADATA_MANUFACTURER; }
        }

        public string GetSystemTypeMenuItemMetadataByModel
        {
            get { return GET_SYSTEMSELECTION_MENUITEMMETADATA_MODEL; }
        }

        public string GetSystemECUMetadataByManufacturer
        {
            get { return GET_SYSTEMSELECTION_ECUMETADATA_MANUFACTURER; }
        }

        public string GetSystemECUMetadataByModel
        {
            get { return GET_SYSTEMSELECTION_ECUMETADATA_MODEL; }
        }
        #endregion SystemSelection

        #region Text Search
        public string GetTextSearch
        { get { return GET_TEXT_SEARCH; } }
        #endregion Text Search

        #region GetLanguageManagerInfo
        public string GetManufacturerMenu
        {
            get { return GET_MANUFACTURER_MENU; }
        }

        public string GetLanguageManagerProducts
        {
            get { return GET_LANGUAGE_PRODUCTS; }
        }
        #endregion GetLanguageManagerInfo

        #region TecDocSupport

        public string GetEcusByKtype
        {
            get { return GET_ECUS_BY_KTYPE; }
        }

        public string GetEcusByKtypeAndEngineCode
        {
            get { return GET_ECUS_BY_KTYPE_AND_ENGINE_CODE; }
        }

        #endregion TecDocSupport
        #endregion ImmediateImplementation

        private bool _readTecDocMenuValue;
        private bool _tecDocMenu;

        /// <summary>
        /// Used to indicate if a guid is being returned or not.
        /// Used to avoid using Lkp table.
        /// </summary>
        public bool IsGuid
        {
            get { return false; }
        }

        /// <summary>
        /// Reads the TecDocMenu appSettings value once and caches it for the lifetime of the
        /// singleton.
        /// </summary>
        public bool TecDocMenu
        {
            get
            {
                if (!_readTecDocMenuValue)
                {
                    // The flag is set before the read, so a failed or missing read is not retried
                    // and leaves the cached value at false.
                    _readTecDocMenuValue = true;
                    try
                    {
                        // Convert.ToBoolean on a string accepts "True" or "False" in any letter
                        // case; null gives false. Any other text throws, and the empty catch below
                        // turns that into false.
                        _tecDocMenu = Convert.ToBoolean(Brinetra.ThreeG.Utilities.ConfigFileManager.GetConfigAddElement("appSettings", "key", "TecDocMenu", "value"));
                    }
                    catch
                    {
                    }
                }
                // Returns the cached value on every later call, so changing the config file at
                // runtime has no effect until the process restarts.
                return _tecDocMenu;
            }
        }

        /// <summary>
        /// Fixed column delimiter for TecDoc menu data.
        /// </summary>
        public string TecDocMenuColumnDelimiter
        {
            get { return "#"; }
        }

        public string GetTextByMnemonic
        {
            get { throw new NotImplementedException("Not supported in Optimised schema"); }
        }

        public string GetSupportedCultureCodes
        {
            get { throw new NotImplementedException("Not supported in Optimised schema"); }
        }

        public string GetIDFromClassNameID
        {
            get { return GET_ID_FROM_CLASS_NAME_ID; }
        }

        #endregion CONFIGURATION

        #region QUERIES

        /// <summary>
        /// Looks up the EOBD ECU by its fixed mnemonic.
        /// </summary>
        private const string CONFIGURE_EOBD = " -- Get EOBD --\r\nSELECT PK_EcuID FROM Ecu e \r\n" +
            "WHERE e.Mnemonic = 'ECU_NAME_ABSTRACT_SYSTEM_EOBD'";

        private const string GET_ECU = @"-- GetECU --
SELECT e.PK_EcuID as PK_EcuID, e.PK_ID as IntId, et.Mnemonic as EcuTypeMnemonic, e.Mnemonic as TextMnemonic, e.Mnemonic as EcuMnemonic
FROM Ecu e 
LEFT OUTER JOIN EcuType et ON et.PK_ID = e.FK_EcuType_Id
WHERE e.PK_EcuID = @EcuId";

        private const string GET_INT_ID_FROM_ECU_GUID = @"-- GetIntIDFromECUGuid --
SELECT PK_ID
FROM Ecu
WHERE PK_EcuID = @EcuId";

        private const string GET_ECU_GUID_FROM_INT = @"-- GetEcuGuidFromInt --
SELECT PK_EcuID
FROM ECU
WHERE PK_ID=@EcuId";

        private const string GET_ECU_FROM_MNEMONIC = @"-- GetECUFromMnemonic --
SELECT e.PK_EcuID as PK_EcuID,e.PK_ID as IntId, et.Mnemonic as EcuTypeMnemonic, e.Mnemonic as TextMnemonic, e.Mnemonic as EcuMnemonic
FROM Ecu e 
LEFT OUTER JOIN EcuType et ON et.PK_ID = e.FK_EcuType_Id
WHERE e.Mnemonic = @EcuMnemonic";

        /// <summary>
        /// Results are ordered by group priority and then by mnemonic, so ECUs with equal priority
        /// appear in a stable order.
        /// </summary>
        private static readonly String GET_ECUS_FROM_GROUP_ID = @"-- GetEcusFromGroupId --
SELECT e.PK_EcuID as PK_EcuID, NULL EcuTypeMnemonic, e.Mnemonic as TextMnemonic, e.Mnemonic as EcuMnemonic,e.PK_ID as IntId
FROM Ecu e
INNER JOIN EcuGroupItem egi ON e.PK_ID = egi.FK_Ecu_Id
INNER JOIN EcuGroup eg ON egi.FK_EcuGroup_Id=eg.PK_ID 
WHERE eg.PK_EcuGroupId = @GroupId
ORDER BY egi.Priority, e.Mnemonic";

        private static readonly String GET_ECU_GROUP = @"-- GetEcuGroup --
SELECT eg.Mnemonic, e.PK_EcuId AS FK_Ecu_Id, egi.Priority
FROM EcuGroup eg
INNER JOIN EcuGroupItem egi ON eg.PK_ID = egi.FK_EcuGroup_Id 
INNER JOIN Ecu e ON egi.FK_Ecu_Id = e.Pk_Id 
WHERE eg.PK_EcuGroupID = @Id";

        private static readonly String GET_H8_ECUS_FROM_GROUP_ID = @"-- GetEcusFromGroupId --
SELECT e.PK_EcuID as PK_EcuID, et.Mnemonic as EcuTypeMnemonic, e.Mnemonic as TextMnemonic, e.Mnemonic as EcuMnemonic
FROM Ecu e
LEFT OUTER JOIN EcuType et ON e.FK_EcuType_Id = et.PK_ID 
LEFT OUTER JOIN EcuGroupItem egi ON e.PK_ID = egi.FK_Ecu_Id
LEFT OUTER JOIN EcuGroup eg ON egi.FK_EcuGroup_Id=eg.PK_ID
WHERE eg.PK_EcuGroupId = @GroupId
AND e.Mnemonic Like 'ECU_H8_%'
ORDER BY egi.Priority, e.Mnemonic";

        /// <summary>
        /// Collects the ECUs of every ECU group linked to the item or to any item up to nine levels
        /// beneath it. Because the group join ORs across all ten levels, a group found at any depth
        /// counts. In LIKE, '_' matches any single character, so '%_AUTODETECT' matches any
        /// mnemonic that ends in AUTODETECT preceded by at least one character.
        /// </summary>
        private static readonly String GET_ALL_3G_ECUS_FROM_MENU_ID = @"select 
e.PK_EcuID as PK_EcuID, 
e.PK_ID as IntId, 
et.Mnemonic as EcuTypeMnemonic,
e.Mnemonic as TextMnemonic,
e.Mnemonic as EcuMnemonic,
egis.Priority,
egis.[3GEcuMnemonicPhysicalLayers],
egis.[3GEcuMnemonicProtocols],
	CASE  
		WHEN (e.Mnemonic like '%_AUTODETECT' or e.Mnemonic like '%_AUTO_ID') then CAST(1 as bit) else CAST(0 as bit)
	end as IsAutodetect 

from
(
select distinct egi.FK_Ecu_Id,egi.Priority,egi.[3GEcuMnemonicPhysicalLayers],egi.[3GEcuMnemonicProtocols]
from
		  MenuItem AS MenuItemLevel1 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.FK_MenuSubList_Id = MenuItemLevel2.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.FK_MenuSubList_Id = MenuItemLevel3.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.FK_MenuSubList_Id = MenuItemLevel4.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.FK_MenuSubList_Id = MenuItemLevel5.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.FK_MenuSubList_Id = MenuItemLevel6.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.FK_MenuSubList_Id = MenuItemLevel7.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.FK_MenuSubList_Id = MenuItemLevel8.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.FK_MenuSubList_Id = MenuItemLevel9.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel10 ON MenuItemLevel9.FK_MenuSubList_Id = MenuItemLevel10.FK_MenuList_Id LEFT OUTER JOIN
		  EcuGroup eg ON (MenuItemLevel1.FK_EcuGroup_Id = eg.PK_ID
			OR MenuItemLevel2.FK_EcuGroup_Id = eg.PK_ID
			OR MenuItemLevel3.FK_EcuGroup_Id = eg.PK_ID
			OR MenuItemLevel4.FK_EcuGroup_Id = eg.PK_ID
			OR MenuItemLevel5.FK_EcuGroup_Id = eg.PK_ID
			OR MenuItemLevel6.FK_EcuGroup_Id = eg.PK_ID
			OR MenuItemLevel7.FK_EcuGroup_Id = eg.PK_ID
			OR MenuItemLevel8.FK_EcuGroup_Id = eg.PK_ID
			OR MenuItemLevel9.FK_EcuGroup_Id = eg.PK_ID
			OR MenuItemLevel10.FK_EcuGroup_Id = eg.PK_ID)
 LEFT OUTER JOIN
		  EcuGroupItem egi ON eg.PK_ID = egi.FK_EcuGroup_Id
where MenuItemLevel1.PK_MenuItemID = @MenuItemId
) as egis
left join Ecu e on e.PK_ID = egis.FK_Ecu_Id
left join EcuType et on et.PK_ID = e.FK_EcuType_Id
where PK_EcuID is not null and e.Mnemonic not like 'ECU_H8_%'
order by Priority, EcuTypeMnemonic, EcuMnemonic";


        /// <summary>
        /// Combines the flags of the item and of up to nine levels below it with a bitwise OR.
        /// COALESCE to 0 stops a missing level from making the whole result NULL. For example, 1 |
        /// 4 | NULL gives 5. DISTINCT merges identical combinations from different branches.
        /// </summary>
        private static readonly String GET_PHYSICAL_LAYERS_FROM_MENU_ITEM_ID =
@"-- GetPhysicalLayerFromMenuItemId --
select distinct
coalesce(MenuItemLevel1.PhysicalLayers,0)
|coalesce(MenuItemLevel2.PhysicalLayers,0)
|coalesce(MenuItemLevel3.PhysicalLayers,0)
|coalesce(MenuItemLevel4.PhysicalLayers,0)
|coalesce(MenuItemLevel5.PhysicalLayers,0)
|coalesce(MenuItemLevel6.PhysicalLayers,0)
|coalesce(MenuItemLevel7.PhysicalLayers,0)
|coalesce(MenuItemLevel8.PhysicalLayers,0)
|coalesce(MenuItemLevel9.PhysicalLayers,0)
|coalesce(MenuItemLevel10.PhysicalLayers,0)
as PhysicalLayers,
coalesce(MenuItemLevel1.Protocols,0)
|coalesce(MenuItemLevel2.Protocols,0)
|coalesce(MenuItemLevel3.Protocols,0)
|coalesce(MenuItemLevel4.Protocols,0)
|coalesce(MenuItemLevel5.Protocols,0)
|coalesce(MenuItemLevel6.Protocols,0)
|coalesce(MenuItemLevel7.Protocols,0)
|coalesce(MenuItemLevel8.Protocols,0)
|coalesce(MenuItemLevel9.Protocols,0)
|coalesce(MenuItemLevel10.Protocols,0)
as Protocols
from
		  MenuItem AS MenuItemLevel1 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.FK_MenuSubList_Id = MenuItemLevel2.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.FK_MenuSubList_Id = MenuItemLevel3.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.FK_MenuSubList_Id = MenuItemLevel4.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.FK_MenuSubList_Id = MenuItemLevel5.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.FK_MenuSubList_Id = MenuItemLevel6.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.FK_MenuSubList_Id = MenuItemLevel7.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.FK_MenuSubList_Id = MenuItemLevel8.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.FK_MenuSubList_Id = MenuItemLevel9.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel10 ON MenuItemLevel9.FK_MenuSubList_Id = MenuItemLevel10.FK_MenuList_Id
where MenuItemLevel1.PK_MenuItemID = @MenuItemId";

        /// <summary>
        /// An ECU that belongs to several groups returns one row per group, ordered by priority.
        /// </summary>
        private static readonly String GET_PHYS_LAYERS_FROM_ECU_ID =
@"-- GetPhysLayersFromEcuId --
SELECT e.PK_EcuID as PK_EcuID, e.Mnemonic as EcuMnemonic, egi.[3GEcuMnemonicPhysicalLayers], egi.[3GEcuMnemonicProtocols], egi.[Priority]
FROM Ecu e
INNER JOIN EcuGroupItem egi ON e.PK_ID = egi.FK_Ecu_Id
WHERE e.PK_EcuID = @EcuId
AND e.Mnemonic NOT Like 'ECU_H8_%' ORDER BY egi.Priority, e.Mnemonic";

        private static readonly String GET_ECU_VARIANT =
        @"-- GetEcuVariant --
SELECT Mnemonic FROM Ecu WHERE PK_EcuID = @VariantId";

        /// <summary>
        /// A placeholder string, not SQL.
        /// </summary>
        private static readonly String GET_ECU_VARIANTS = "Not Supported";

        private static readonly String GET_VARIANT_QUALIFIERS = @"-- GetVariantQualifiers --
SELECT q.PK_QualifierID, q.QualifierGroup, qt.Mnemonic, q.DataPos, q.DataValue 
FROM Ecu e
INNER JOIN EcuInstanceQualifier evq ON e.PK_ID = evq.FK_Ecu_Id
INNER JOIN Qualifier q ON evq.FK_Qualifier_Id = q.PK_QualifierID 
INNER JOIN QualifierTest qt ON q.FK_QualifierTest_Id = qt.PK_QualifierTestID 
WHERE e.PK_EcuID = @VariantId ";

        private static readonly String GET_ECU_CONFIGURATION = @"-- GetECUConfiguration --
SELECT ct.Name AS [Type], cp.Name AS [Param], eci.Value
FROM Ecu e
INNER JOIN EcuInstanceEcuConfigInstance eieci ON eieci.FK_Ecu_Id = e.PK_Id
INNER JOIN EcuConfigInstance eci ON eci.PK_EcuConfigInstanceId = eieci.FK_EcuConfigInstance_Id
INNER JOIN EcuConfigAbstract eca ON eca.PK_EcuConfigAbstractId = eci.FK_EcuConfigAbstract_Id
INNER JOIN ConfigType ct ON eca.FK_ConfigType_Id = ct.PK_ConfigTypeID 
INNER JOIN ConfigParam cp ON eca.FK_ConfigParam_Id = cp.PK_ConfigParamID 
WHERE e.PK_EcuId = @EcuId";

        private static readonly String GET_ECU_CONFIG_VALUE = @"-- GetECUConfigValue --
SELECT eci.Value FROM EcuInstanceEcuConfigInstance eieci  
INNER JOIN EcuConfigInstance eci ON eci.PK_EcuConfigInstanceId = eieci.FK_EcuConfigInstance_Id
INNER JOIN EcuConfigAbstract eca ON eca.PK_EcuConfigAbstractId = eci.FK_EcuConfigAbstract_Id
INNER JOIN ConfigType ct ON eca.FK_ConfigType_Id = ct.PK_ConfigTypeID AND ct.Name = @Type 
INNER JOIN ConfigParam cp ON eca.FK_ConfigParam_Id = cp.PK_ConfigParamID AND cp.Name = @Param
INNER JOIN Ecu e ON eieci.FK_Ecu_Id=e.PK_ID
WHERE e.PK_EcuId = @EcuId";

        private static readonly String GET_ECU_SERVICES = @"-- GetECUServices --
SELECT d.Name AS ServiceDLL, ns.Name AS ServiceNameSpace, cn.Name AS ServiceClass 
FROM EcuCommsClass ecc
INNER JOIN ClassName cn ON cn.PK_ClassNameID = ecc.FK_ClassName_ID
INNER JOIN NameSpace ns ON ns.PK_NameSpaceID = cn.FK_NameSpace_ID
INNER JOIN DLLName d ON d.PK_DLLNameID = ns.FK_DLLName_ID
INNER JOIN Ecu e ON e.PK_ID=ecc.FK_Ecu_Id AND PK_EcuId=@EcuID";

        private static readonly String GET_ECU_SERVICE = @"-- GetECUService 
-- THIS DOESN'T WORK 
-- SHOULD BE REMOVED
SELECT d.Name AS ServiceDLL, ns.Name AS ServiceNameSpace, c.Name AS ServiceClass 
FROM EcuCommsClass ecc
INNER JOIN ClassName c ON c.PK_ClassNameID = ecc.FK_ClassName_ID
INNER JOIN NameSpace ns ON ns.PK_NameSpaceID = c.FK_NameSpace_ID AND ns.Name = @NameSpace
INNER JOIN DLLName d ON d.PK_DLLNameID = ns.FK_DLLName_ID AND d.Name = @DllName
WHERE ecc.FK_EcuInstance_ID = @EcuID";

        private static readonly String GET_ECU_IDENT_TESTS = @"-- GetECUIdentTests --
SELECT e.PK_EcuId AS EcuId, e.PK_EcuID AS VariantId,qt.Mnemonic AS TestType, q.DataPos AS Position, q.DataValue AS Value,q.QualifierGroup AS QGroup 
FROM Ecu e
INNER JOIN EcuInstanceQualifier evq ON evq.FK_Ecu_Id = e.PK_ID
INNER JOIN Qualifier q ON q.PK_QualifierID = evq.FK_Qualifier_Id
INNER JOIN QualifierTest qt ON qt.PK_QualifierTestID = q.FK_QualifierTest_Id
WHERE e.PK_EcuId = @EcuId";

        /// <summary>
        /// Lists the slave ECUs linked to the given master. IsDefault comes from the link, not from
        /// the ECU.
        /// </summary>
        private static readonly String GET_SLAVE_ECUS = @"SELECT es.PK_EcuId, es.Mnemonic, el.IsDefault FROM EcuLink el
INNER JOIN Ecu es ON es.PK_ID = el.FK_SlaveEcu_Id
INNER JOIN Ecu em ON em.PK_ID = el.FK_MasterEcu_Id
WHERE em.PK_EcuID=@EcuID";

        private static readonly String GET_MNEMONIC_FROM_ECU_ID = @"/* GetMnemonicFromECUId */
SELECT Mnemonic FROM Ecu WHERE PK_EcuId = @EcuId";

        private static readonly String GET_ECU_METADATA = @"/* GetEcuMetadata */
SELECT MetadataKey.MetadataKeyName, EcuMetadata.Value
FROM EcuMetadata 
INNER JOIN MetadataKey ON EcuMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
INNER JOIN Ecu e ON EcuMetaData.FK_Ecu_Id = e.PK_ID AND e.PK_EcuId = @EcuId
INNER JOIN EcuGroup eg ON eg.PK_ID=EcuMetadata.FK_EcuGroup_ID AND eg.PK_EcuGroupId = @EcuGroupId";

        private static readonly String GET_REQUEST_DATA = @"-- GetRequestData --
SELECT Address FROM Request WHERE PK_RequestID = @RequestId";

        private const String GET_RESPONSE_DATA = @"-- GetResponseData --
SELECT Response FROM Request WHERE PK_RequestID = @RequestId";

        /// <summary>
        /// The rows are ordered by ChildOrder because the child requests are meant to be used in
        /// that sequence.
        /// </summary>
        private static readonly String GET_CHILD_REQUESTS = @"-- GetChildRequests --
SELECT ChildOrder, Address 
FROM RequestLink rl
INNER JOIN Request r ON rl.FK_ChildRequest_Id = r.PK_RequestID 
WHERE FK_ParentRequest_Id = @RequestId 
ORDER BY ChildOrder;";

        private static readonly String GET_MANUFACTURERS =
        @"-- GetManufacturers --
SELECT m.PK_ManufacturerID, m.Mnemonic FROM Manufacturer m";

        private static readonly String GET_VIN_MANUFACTURER =
        @"-- GetVinManufacturer --
SELECT m.PK_ManufacturerID, m.Mnemonic FROM Manufacturer m WHERE m.Mnemonic = @VinMnemonic";

        private static readonly String GET_MANUFACTURERS_TEXT =
        @"-- GetManufacturersText --
SELECT Mnemonic FROM Manufacturer WHERE PK_ManufacturerID = @ManufacturerId";

        private static readonly String GET_ECU_DETECTION_CLASS_FROM_ECU_GROUP =
              @"-- GetECUDetectionClass --
SELECT d.Name AS DLL, n.Name AS NameSpace, c.Name AS Class 
FROM EcuGroup eg
INNER JOIN ClassName c ON eg.FK_IdentClassName_Id  = c.PK_ClassNameID
INNER JOIN NameSpace n ON c.FK_NameSpace_Id = n.PK_NameSpaceID 
INNER JOIN DLLName d ON n.FK_DLLName_Id = d.PK_DLLNameID 
WHERE eg.PK_EcuGroupID = @EcuGroupId";

        private static readonly String GET_ECU_DETECTION_CLASS_FROM_MANUFACTURER_IDENT =
              @"-- GetECUDetectionClass --
SELECT d.Name AS DLL, n.Name AS NameSpace, c.Name AS Class 
FROM ManufIdentClass m
INNER JOIN ClassName c ON m.FK_ClassName_Id  = c.PK_ClassNameID
INNER JOIN NameSpace n ON c.FK_NameSpace_Id = n.PK_NameSpaceID 
INNER JOIN DLLName d ON n.FK_DLLName_Id = d.PK_DLLNameID 
WHERE m.FK_Manufacturer_Id = @FK_Manufacturer";

        /// <summary>
        /// Only menu lists of type 'Manufacturer' that belong to the given manufacturer are
        /// returned.
        /// </summary>
        private static readonly string GET_ROOT_MENU_INFO = @"-- GetRootMenuInfo --
SELECT ml.PK_MenuListID, ml.Mnemonic
FROM MenuList ml 
INNER JOIN MenuType mt ON ml.FK_MenuType_Id = mt.PK_ID AND mt.MenuTypeDescription = 'Manufacturer'
INNER JOIN Manufacturer m ON ml.FK_Manufacturer_Id=m.PK_ID
WHERE m.PK_ManufacturerId = @Manufacturer 
ORDER BY Mnemonic";

        private static readonly string GET_TOP_LEVEL_MENU_LIST =
        @"/* GetTopLevelMenuList */
                SELECT ml.PK_MenuListID,ml.Mnemonic
                FROM MenuList ml 
                INNER JOIN MenuType mt ON ml.FK_MenuType_Id = mt.PK_ID
                WHERE mt.MenuTypeDescription = 'TopLevel'";

        private static readonly string GET_MENU_INFO_BY_MNEMONIC = @"-- GetMenuInfoByMnemonic --
SELECT ml.PK_MenuListID, m.Mnemonic FROM MenuList ml
INNER JOIN Manufacturer m ON m.PK_ID = ml.FK_Manufacturer_Id
AND m.PK_ManufacturerID = @Manufacturer
WHERE ml.Mnemonic = @MenuMnemonic";

        private static readonly string GET_MENU_INFO_BY_MENU_ID = @"-- GetMenuInfoByMenuId --
SELECT PK_MenuListID, Mnemonic, FK_MenuTitleText_Id, FK_MenuHelpText_Id 
FROM MenuList
INNER JOIN Manufacturer m ON FK_Manufacturer_Id=m.PK_ID
AND m.PK_ManufacturerId = @Manufacturer 
AND PK_MenuListID = @MenuId";

        private static readonly string GET_MENU_INFO_BY_MENU_ID_WITHOUT_MANUFACTURER =
            @"-- GetMenuInfoByMenuId --
SELECT PK_MenuListID, MenuList.Mnemonic FROM MenuList WHERE PK_MenuListID = @MenuId";

        private static readonly string GET_MENU_ITEMS = @"/* GetMenuItems*/
SELECT mi.PK_MenuItemID, mi.DisplayOrder, mi.PhysicalLayers, mi.Protocols,
msl.PK_MenuListId AS FK_MenuSubList_Id, eg.PK_EcuGroupID as FK_EcuGroup_Id, mi.Mnemonic, ml.PK_MenuListId AS FK_MenuList_ID
FROM MenuItem mi
INNER JOIN MenuList ml ON ml.PK_ID=FK_MenuList_Id AND ml.PK_MenuListID=@MenuId
LEFT OUTER JOIN MenuList msl on mi.FK_MenuSubList_Id=msl.PK_ID
LEFT OUTER JOIN EcuGroup eg ON mi.FK_EcuGroup_Id=eg.PK_ID
ORDER BY mi.DisplayOrder";

        private static readonly string GET_MENU_ITEM_ECUS = @"-- GetMenuItemEcus --
SELECT e.PK_EcuID,e.Mnemonic AS EcuMnemonic,e.Mnemonic AS EcuTypeMnemonic, e.Mnemonic AS TextMnemonic
FROM EcuGroupItem egi
INNER JOIN Ecu e ON egi.FK_Ecu_Id = e.PK_ID
LEFT OUTER JOIN EcuType et ON e.FK_EcuType_Id = et.PK_Id
LEFT OUTER JOIN MenuItem mi ON mi.FK_EcuGroup_Id = egi.FK_EcuGroup_Id 
WHERE mi.PK_MenuItemID = @MenuItemID 
ORDER BY egi.Priority";

        private static readonly string GET_MENU_ITEM_METADATA = @"/* GetMenuItemMetadata */
SELECT MetadataKey.MetadataKeyName, MenuItemMetadata.Value
FROM MenuItemMetadata 
INNER JOIN MetadataKey ON MenuItemMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
WHERE MenuItemMetadata.FK_MenuItem_Id = @MenuItemId";

        private static readonly string GET_MENU_ITEMS_BY_METADATA = @"-- GetMenuItemsByMetadata --
SELECT mi.PK_MenuItemID, mi.DisplayOrder, mi.PhysicalLayers, mi.Protocols, msl.PK_MenuListId as FK_MenuSubList_ID, 
eg.PK_EcuGroupId as FK_EcuGroup_Id, mi.Mnemonic, ml.PK_MenuListId AS FK_MenuList_Id
FROM MenuItem mi
INNER JOIN MenuItemMetadata mimd ON mi.PK_MenuItemID = mimd.FK_MenuItem_Id
LEFT OUTER JOIN MetadataKey mdk ON mimd.FK_MetadataKey_Id = mdk.PK_ID
LEFT OUTER JOIN MenuList msl ON msl.PK_ID=mi.FK_MenuSubList_Id
LEFT OUTER JOIN EcuGroup eg ON eg.PK_ID=mi.FK_EcuGroup_Id
LEFT OUTER JOIN MenuList ml ON ml.PK_ID=mi.FK_MenuList_Id
WHERE mimd.Value = @MetadataValue 
AND mdk.MetadataKeyName = @MetadataKey
ORDER BY mi.DisplayOrder";

        private static readonly string GET_MENU_ITEM_PARENT_ITEM = @"-- GetMenuItemParentItem --
SELECT mi.PK_MenuItemID, mi.DisplayOrder, cast(null as uniqueidentifier) as FK_ItemText_Id,
cast(null as nvarchar) as Text, mi.Mnemonic AS TextMnemonic, cast(null as uniqueidentifier) as FK_ItemHelpText_Id,
msl.PK_MenuListId as FK_MenuSubList_ID,
eg.PK_EcuGroupId as FK_EcuGroup_Id, mi.Mnemonic, ml.PK_MenuListId AS FK_MenuList_Id  
FROM MenuItem mi inner join MenuList ml on mi.FK_MenuList_Id = ml.PK_ID
inner join MenuList msl on mi.FK_MenuSubList_Id = msl.PK_ID
left join EcuGroup eg on eg.PK_ID = mi.FK_EcuGroup_Id
WHERE msl.PK_MenuListID = @ListId 
ORDER BY mi.DisplayOrder";

        private const string GET_LIVE_ITEM = @"-- GetLiveItem --
SELECT lii.PK_LiveItemInstanceID AS LiveItemId, lia.Mnemonic,lia.HelpTextMnemonic, lia.UnitTextMnemonic,
lii.FK_Request_Id, OverrideTX, OverrideRX, lii.LidArrayPosition, lii.LidBitPosition, lii.DataPos, 
lii.DataSize, lii.DataMask, lii.isDigital, lii.isInterpolated, lii.isString, lii.isSigned,
lii.isLittleEndian, lii.SimpleScale, lii.SimpleOffset, lii.FK_Scaling_Id,
lia.MinValue, lia.MaxValue, lii.DecimalPlaces, r.Address,r.PK_RequestId AS PK_RequestID,
d.Name AS ScalingDLL, n.Name AS ScalingNameSpace, c.Name AS ScalingClass,
lii.FK_liveItemMap_Id AS LiveItemMapId, lii.ObdDongleLiveItemType as ObdDongleLiveItemType
FROM LiveItemInstance AS lii
INNER JOIN LiveItemAbstract lia ON lia.PK_ID = lii.FK_LiveItemAbstract_Id
INNER JOIN Request AS r ON lii.FK_Request_Id = r.PK_ID
LEFT JOIN Scaling s ON lii.FK_Scaling_Id = s.PK_ID
LEFT JOIN ClassName c ON s.FK_ClassName_Id = c.PK_ClassNameID
LEFT JOIN NameSpace n ON c.FK_NameSpace_Id = n.PK_NameSpaceID 
LEFT JOIN DLLName d ON n.FK_DLLName_Id = d.PK_DLLNameID
WHERE lii.PK_LiveItemInstanceID =  @LiveItemId;";

        /// <summary>
        /// Returns one row per group and live item pair, so an item that belongs to several groups
        /// appears once for each group.
        /// </summary>
        private const string GET_LIVE_ITEM_GROUPS = @"-- GetLiveItemGroups --
SELECT lg.Mnemonic AS TextMnemonic,lg.PK_LiveGroupID AS GroupId, lgi.FK_LiveItem_Id AS LiveItemId
FROM LiveGroup AS lg 
INNER JOIN LiveGroupItem AS lgi ON lg.PK_LiveGroupID = lgi.FK_LiveGroup_Id
INNER JOIN Ecu AS e ON lgi.FK_Ecu_Id = e.PK_ID
WHERE e.PK_EcuID = @ecuId";

        private const string GET_ECU_LIVE_ITEM_BY_MNEMONIC = @"-- GetEcuLiveItemByMnemonic --
SELECT lii.PK_LiveItemInstanceID AS LiveItemId, lia.Mnemonic,lia.HelpTextMnemonic,  lia.UnitTextMnemonic,
OverrideTX, OverrideRX, lii.LidArrayPosition, lii.LidBitPosition, lii.DataPos, 
lii.DataSize, lii.DataMask, lii.isDigital, lii.isInterpolated, lii.isString, lii.isSigned,
lii.isLittleEndian, lii.SimpleScale, lii.SimpleOffset, lii.FK_Scaling_Id, 
lia.MinValue, lia.MaxValue, lii.DecimalPlaces, r.Address, r.PK_RequestId,
d.Name AS ScalingDLL, n.Name AS ScalingNameSpace, c.Name AS ScalingClass,
lii.FK_liveItemMap_Id AS LiveItemMapId, lii.ObdDongleLiveItemType as ObdDongleLiveItemType
FROM Ecu e
INNER JOIN LiveSetItem lsi ON lsi.LiveSetId = e.LiveSetId
INNER JOIN LiveItemInstance lii  ON lii.PK_ID = lsi.LiveItemInstanceId
INNER JOIN LiveItemAbstract lia ON lia.PK_ID = lii.FK_LiveItemAbstract_Id
INNER JOIN Request AS r ON lii.FK_Request_Id = r.PK_ID
LEFT JOIN Scaling s ON lii.FK_Scaling_Id = s.PK_ID
LEFT JOIN ClassName c ON s.FK_ClassName_Id = c.PK_ClassNameID
LEFT JOIN NameSpace n ON c.FK_NameSpace_Id = n.PK_NameSpaceID 
LEFT JOIN DLLName d ON n.FK_DLLName_Id = d.PK_DLLNameID
WHERE e.PK_EcuID = @FK_Ecu_Id
AND lia.Mnemonic = @Mnemonic";

        private const string GET_ECU_LIVE_ITEMS = @"-- GetEcuLiveItems --
SELECT li.PK_LiveItemInstanceID AS LiveItemId, la.Mnemonic AS Mnemonic,la.HelpTextMnemonic,  la.UnitTextMnemonic, PK_RequestId, OverrideTX, OverrideRX, LidArrayPosition,
LidBitPosition, DataPos, DataSize, DataMask, isDigital,isInterpolated, isString, isSigned, isLittleEndian, SimpleScale,
SimpleOffset, FK_Scaling_Id, MinValue, MaxValue, DecimalPlaces, r.Address,
d.Name AS ScalingDLL, n.Name AS ScalingNameSpace, c.Name AS ScalingClass,
li.FK_liveItemMap_Id AS LiveItemMapId, li.OBDDongleLiveItemType as OBDDongleLiveItemType
FROM Ecu e
INNER JOIN LiveSetItem lsi ON lsi.LiveSetId = e.LiveSetId
INNER JOIN LiveItemInstance li  ON li.PK_ID = lsi.LiveItemInstanceId
INNER JOIN LiveItemAbstract la ON la.PK_ID = li.FK_LiveItemAbstract_Id
INNER JOIN Request r ON li.FK_Request_Id = r.PK_ID
LEFT JOIN Scaling s ON li.FK_Scaling_Id = s.PK_ID
LEFT JOIN ClassName c ON s.FK_ClassName_Id = c.PK_ClassNameID
LEFT JOIN NameSpace n ON c.FK_NameSpace_Id = n.PK_NameSpaceID 
LEFT JOIN DLLName d ON n.FK_DLLName_Id = d.PK_DLLNameID
WHERE e.PK_EcuID = @EcuId";

    private const string GET_FREEZE_FRAME_LIVE_ITEMS = 
@" -- GetFreezeFrameLiveItems --
SELECT la.Mnemonic, la.HelpTextMnemonic, li.PK_LiveItemInstanceID AS LiveItemId, la.UnitTextMnemonic,
OverrideTX, OverrideRX, r.PK_RequestId, li.LidArrayPosition, li.LidBitPosition,
li.DataPos, li.DataSize, li.DataMask, li.isDigital,li.isInterpolated,  li.isString, 
li.isSigned, li.isLittleEndian, li.SimpleScale, li.SimpleOffset, 
li.DecimalPlaces, null as FK_Scaling, li.FK_Scaling_Id, la.MinValue, la.MaxValue, 
null as FK_LiveItemMapId, li.FK_LiveItemMap_Id, null as PK_LiveItemID, r.Address,
d.Name AS ScalingDLL, n.Name AS ScalingNameSpace, c.Name AS ScalingClass, li.ObdDongleLiveItemType as ObdDongleLiveItemType
FROM Ecu e
INNER JOIN LiveSetItem lsi ON lsi.LiveSetId = e.LiveSetId
INNER JOIN LiveItemInstance li  ON li.PK_ID = lsi.LiveItemInstanceId
INNER JOIN LiveItemAbstract la ON la.PK_ID = li.FK_LiveItemAbstract_Id
INNER JOIN Request r ON li.FK_Request_Id = r.PK_ID
LEFT JOIN Scaling s ON li.FK_Scaling_Id = s.PK_ID
LEFT JOIN ClassName c ON s.FK_ClassName_Id = c.PK_ClassNameID
LEFT JOIN NameSpace n ON c.FK_NameSpace_Id = n.PK_NameSpaceID 
LEFT JOIN DLLName d ON n.FK_DLLName_Id = d.PK_DLLNameID
WHERE e.PK_EcuID = @EcuId";

        /// <summary>
        /// Empty: there is no variant live item query for this schema.
        /// </summary>
        private const String GET_VARIANT_LIVE_ITEMS = "";

        private const string GET_DIGITAL_DISPLAY_MAPPINGS = @"-- GetDigitalDisplayMappings --
SELECT ldm.MinValue, ldm.MaxValue, ldm.DisplayOrder, ldm.IsDefault, ldm.MapValue, ldm.TextMnemonic
FROM LiveDisplayMap ldm
WHERE ldm.FK_LiveItemMap_Id = @MapID 
ORDER BY ldm.DisplayOrder";

        private const string GET_LIVE_SCALING_CLASS = @"-- GetLiveScalingClass --
SELECT d.Name AS ScalingDLL, n.Name AS ScalingNameSpace, c.Name AS ScalingClass 
FROM Scaling s
INNER JOIN ClassName c ON s.FK_ClassName_Id = c.PK_ClassNameID
INNER JOIN NameSpace n ON c.FK_NameSpace_Id = n.PK_NameSpaceID 
INNER JOIN DLLName d ON n.FK_DLLName_Id = d.PK_DLLNameID  
WHERE s.PK_ID = @ScalingId";

        private const string GET_SCALING_PARAMS = @"-- GetScalingParams --
SELECT c.Name AS ParamName, s.Value AS ParamValue 
FROM ScalingClassParam s
INNER JOIN ClassParamName c ON s.FK_ClassParamName_Id = c.PK_ClassParamNameID 
WHERE FK_Scaling_Id = @ScalingId";

        /// <summary>
        /// ScalingOrder fixes the order in which the post scalings are applied.
        /// </summary>
        private const string GET_POST_SCALINGS = @"-- GetPostScalings --
SELECT MapValue, FK_PostScaling_Id
FROM PostScaling
WHERE FK_Scaling_Id = @ScalingId
ORDER BY ScalingOrder";

        private const string GET_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST_FROM_CONFIG = @"-- GetEcuServiceSupportLiveItemListFromConfig --
SELECT REPLACE(NAME, 'ServiceSupportLiveItemsISO_', '') AS NAME
    ,Value
    ,LEN(NAME) - 27 AS Len
    ,LEN(NAME) - LEN(REPLACE(NAME, '?', '')) AS Wildcards
FROM EcuConfigValue ecv
INNER JOIN ConfigValue cv ON ecv.FK_ConfigValue_Id = cv.PK_ID
INNER JOIN ConfigParam cp ON cv.FK_ConfigParam_Id = cp.PK_ID
WHERE FK_Ecu_Id = @EcuId
    AND
    NAME LIKE 'ServiceSupportLiveItemsISO[_]%'
    AND Value IS NOT NULL
    AND (
        (
            @Len + 27 BETWEEN LEN(RTRIM(REPLACE(NAME, '?', ' ')))
                AND LEN(NAME)
            AND @Mnemonic LIKE REPLACE(RTRIM(REPLACE(REPLACE(NAME, 'ServiceSupportLiveItemsISO_', ''), '?', ' ')), ' ', '_') + '%'
            )
        OR (
            @Len + 29 BETWEEN LEN(RTRIM(REPLACE(NAME, '?', ' ')))
                AND LEN(NAME)
            AND @Mnemonic LIKE REPLACE(RTRIM(REPLACE(REPLACE(REPLACE(NAME, 'ServiceSupportLiveItemsISO_', ''), '_1', ''), '?', ' ')), ' ', '_') + '%'
            )
        )
ORDER BY Wildcards
    ,REPLACE(NAME, '?', 'Z')";

        /// <summary>
        /// This is an instance field rather than a const, but its value never changes. Callers must
        /// replace $LIDS$ with a comma-separated list of LidArrayPosition values before running it;
        /// the text as stored is not valid SQL.
        /// </summary>
        string GET_ECU_SERVICE_SUPPORT_LIVE_ITEMS = @"SELECT li.PK_LiveItemInstanceID AS LiveItemId, 
       la.Mnemonic, 
       la.HelpTextMnemonic, 
       la.UnitTextMnemonic, 
       PK_RequestId, 
       OverrideTX, 
       OverrideRX, 
       LidArrayPosition, 
       LidBitPosition, 
       DataPos, 
       DataSize, 
       DataMask, 
       isDigital, 
       isInterpolated, 
       isString, 
       isSigned, 
       isLittleEndian, 
       SimpleScale, 
       SimpleOffset, 
       CASE 
           WHEN FK_Scaling_Id IS NULL THEN NULL 
           ELSE 1 
       END AS FK_Scaling_Id, 
       MinValue, 
       MaxValue, 
       Decimalplaces, 
       r.Address, 
       d.Name AS ScalingDLL, 
       n.Name AS ScalingNameSpace, 
       c.Name AS ScalingClass, 
       li.FK_liveItemMap_Id AS LiveItemMapId, 
       li.OBDDongleLiveItemType as OBDDongleLiveItemType 
    FROM Ecu e 
       INNER JOIN LiveSetItem lsi ON lsi.LiveSetId = e.LiveSetId 
       INNER JOIN LiveItemInstance li  ON li.PK_ID = lsi.LiveItemInstanceId 
       INNER JOIN LiveItemAbstract la ON la.PK_ID = li.FK_LiveItemAbstract_Id 
       INNER JOIN Request r ON li.FK_Request_Id = r.PK_ID 
       LEFT JOIN Scaling s ON li.FK_Scaling_Id = s.PK_ID 
       LEFT JOIN ClassName c ON s.FK_ClassName_Id = c.PK_ClassNameID 
       LEFT JOIN NameSpace n ON c.FK_NameSpace_Id = n.PK_NameSpaceID 
       LEFT JOIN DLLName d ON n.FK_DLLName_Id = d.PK_DLLNameID 
    WHERE e.PK_EcuId = @EcuId
       AND LidArrayPosition IN ($LIDS$) 
    ORDER BY la.Mnemonic";

        /// <summary>
        /// Returns a count only. Zero means the ECU has no rows in EcuSupportedLiveItem.
        /// </summary>
        string CHECK_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST = @"-- CheckEcuServiceSupportLiveItemList --
SELECT COUNT(*) AS COUNTER
FROM EcuSupportedLiveItem
WHERE FK_Ecu_Id = @EcuId
    ";

        private const string GET_ECU_FORCE_ITEM = @"-- GetEcuForceItem --
SELECT ai.PK_ActivationItemInstanceID as PK_ActivationItemID, aa.Mnemonic, aa.Mnemonic AS TextMnemonic, aa.UnitTextMnemonic,
r.PK_RequestID, DataPos, DataSize, ActArrayPosition, ActBitPosition,
DataMask, Timeout, isExclusive, isForceOnce, 
DefaultForceValue, DisplayOffset, DisplayScale, ValueOffset, 
ValueScale, NumGraduations, Address AS Data, ai.FK_Activation_Id
FROM ActivationItemInstance ai
INNER JOIN ActivationItemAbstract aa ON aa.PK_ActivationItemAbstractID = ai.FK_ActivationItemAbstract_Id
INNER JOIN EcuInstanceActivationItemInstance ei ON ai.PK_ActivationItemInstanceID = ei.FK_ActivationItemInstance_Id 
INNER JOIN Ecu e ON ei.FK_Ecu_Id = e.PK_ID AND e.PK_EcuID = @FK_Ecu_Id
LEFT OUTER JOIN Request r ON ai.FK_Request_Id = r.PK_RequestID
WHERE ai.PK_ActivationItemInstanceID = @forceItemId";

        private const string GET_ECU_FORCE_ITEM_BY_MNEMONIC = @"-- GetEcuForceItemByMnemonic --
SELECT ai.PK_ActivationItemInstanceID as PK_ActivationItemID, aa.Mnemonic, aa.Mnemonic AS TextMnemonic,aa.UnitTextMnemonic,
r.PK_RequestID, DataPos, DataSize, ActArrayPosition, ActBitPosition,
DataMask, Timeout, isExclusive, isForceOnce, 
DefaultForceValue, DisplayOffset, DisplayScale, ValueOffset, 
ValueScale, NumGraduations, Address AS Data, ai.FK_Activation_Id
FROM ActivationItemInstance ai
INNER JOIN ActivationItemAbstract aa ON aa.PK_ActivationItemAbstractID = ai.FK_ActivationItemAbstract_Id
INNER JOIN EcuInstanceActivationItemInstance ei ON ai.PK_ActivationItemInstanceID = ei.FK_ActivationItemInstance_Id 
INNER JOIN Ecu e ON ei.FK_Ecu_Id = e.PK_ID AND e.PK_EcuID = @FK_Ecu_Id
LEFT OUTER JOIN Request r ON ai.FK_Request_Id = r.PK_RequestID
WHERE aa.Mnemonic = @Mnemonic";

        private const string GET_ECU_FORCE_ITEMS = @"-- GetEcuForceItems --
SELECT ai.PK_ActivationItemInstanceID as PK_ActivationItemID, aa.Mnemonic, aa.Mnemonic AS TextMnemonic,aa.UnitTextMnemonic,
FK_Activation_ID, r.PK_RequestID, DataPos, DataSize, DataMask, Timeout, isExclusive, ActArrayPosition, ActBitPosition,
isForceOnce, DefaultForceValue, DisplayOffset,
DisplayScale, ValueOffset, ValueScale, NumGraduations, r.Address AS Data 
FROM ActivationItemInstance ai
INNER JOIN ActivationItemAbstract aa 
ON aa.PK_ActivationItemAbstractID = ai.FK_ActivationItemAbstract_Id
INNER JOIN EcuInstanceActivationItemInstance ei 
ON ai.PK_ActivationItemInstanceID = ei.FK_ActivationItemInstance_Id 
INNER JOIN Ecu e ON ei.FK_Ecu_Id = e.PK_ID  AND e.PK_EcuId = @FK_Ecu
LEFT OUTER JOIN Request r ON ai.FK_Request_Id = r.PK_RequestID
ORDER BY aa.Mnemonic";

        private const string GET_FORCE_DIGITAL_DISPLAY_MAPPINGS = @"-- GetForceDigitalDisplayMappings --
SELECT aim.PK_ActivationItemMapID, aim.Mnemonic, adm.DisplayOrder, tt.Text, ti.Mnemonic AS TextMnemonic, 
ti.PK_TextId, adm.PayloadData, r.Address AS Request, OverrideTX, OverrideRX
FROM ActivationItemInstance ai
INNER JOIN ActivationItemAbstract aa 
ON aa.PK_ActivationItemAbstractID = ai.FK_ActivationItemAbstract_Id
INNER JOIN ActivationItemMap aim 
ON ai.FK_ActivationItemInstanceMap_Id = aim.PK_ActivationItemMapID 
INNER JOIN ActivationDisplayMap adm 
ON aim.PK_ActivationItemMapID = adm.FK_ActivationItemMap_Id 
INNER JOIN TextTranslation tt 
ON adm.FK_Text_Id = tt.FK_Text_Id
INNER JOIN TextId ti ON tt.FK_Text_Id = ti.PK_TextId
LEFT OUTER JOIN Request r ON adm.FK_Request_Id = r.PK_RequestID
WHERE ai.PK_ActivationItemInstanceID = @PK_ActivationItemID
ORDER BY DisplayOrder";

        private const string GET_ACTIVATION_CLASS = @"-- GetActivationClass --
SELECT d.Name AS DLL, n.Name AS NameSpace, c.Name AS Class
FROM Activation a
INNER JOIN ClassName c ON a.FK_ClassName_Id = c.PK_ClassNameID
INNER JOIN Namespace n ON c.FK_Namespace_Id = n.PK_NamespaceID
INNER JOIN DLLName d   ON n.FK_DLLName_ID = d.PK_DLLNameId
WHERE @ActivationId = PK_ActivationID";

        private const string GET_ACTUATORS_BY_ECU = @"
--GET_ACTUATORS_BY_ECU--
SELECT 
    ai.ActArrayPosition as ActArrayPosition, 
    ai.ActBitPosition as ActBitPosition, 
    ai.DataLength as DataLength,
    aa.FK_PreRoutineAbstract_Id as PreRoutineGuid, 
    aa.FK_PostRoutineAbstract_Id as PostRoutineGuid,
    ai.DataPosition as DataPosition,
    ai.DefaultForceValue as DefaultForceValue,

    ai.PreActuatorDefaultForceValue as PreActuatorDefaultForceValue,
    ai.PostActuatorDefaultForceValue as PostActuatorDefaultForceValue,
    cn.Name as ActuatorClassName,
	ns.Name as ActuatorNamespaceName,
	dn.Name as ActuatorDLLName,
    ai.FK_ActItemMap_Id as ActuatorItemMapGuid,
    ai.FK_Request_Id as RequestGuid,
    ai.ForceCount as ForceCount,
    ai.IsDigital as IsDigital,
    ai.IsExclusive as IsExclusive, 
    ai.Mask as Mask, 
    ai.Offset as Offset, 
    ai.PK_ActuatorInstanceID as id,
    ai.PayloadLength as PayloadLength,
    rq.Address as RequestData,
    rq.Mnemonic as RequestMnemonic,
    rq.Response as RequestResponse,
    ai.Scale as Scale,
    ai.ControlType as ControlType,
    ai.Timeout as Timeout,
    aa.Mnemonic as AbstractMnemonic,
    aa.PostActHelpTextMnemonic as PostHelpTextMnemonic, 
    aa.Mnemonic as Mnemonic,
    ai.MinValue as MinValue, 
    ai.MaxValue as MaxValue,
    aa.UnitTextMnemonic as UnitTextMnemonic,
    aa.PK_ActuatorAbstractID, 
    aa.HelpTextMnemonic as HelpTextMnemonic,
    aa.PreActHelpTextMnemonic as PreActuatorHelpTextMnemonic,
    aa.PostActHelpTextMnemonic as PostActuatorHelpTextMnemonic,
    ag.Mnemonic as ActuatorDisplayGroupMnemonic,  
    ai.ActuatorRoutineGroup as ActuatorRoutineGroup
FROM EcuInstanceActuatorItemInstance eiaii 
    INNER JOIN ActuatorInstance ai On eiaii.FK_ActuatorItemInstance_Id = ai.PK_ActuatorInstanceID
    INNER JOIN ActuatorAbstract aa On aa.PK_ActuatorAbstractID = ai.FK_ActuatorAbstract_Id
    LEFT OUTER JOIN Request rq On ai.FK_Request_Id = rq.PK_RequestID 
    LEFT OUTER JOIN ActuatorGroupItem agi On agi.FK_ActuatorInstance_Id = ai.PK_ActuatorInstanceID
    LEFT OUTER JOIN ActuatorGroup ag On ag.PK_ActuatorGroupID = agi.FK_ActuatorGroup_Id
    LEFT OUTER JOIN ClassName cn on ai.FK_ActuatorClassName_Id = cn.PK_ClassNameID
    LEFT OUTER JOIN [NameSpace] ns  on cn.FK_NameSpace_Id = ns.PK_NameSpaceID
    LEFT OUTER JOIN DLLName dn on ns.FK_DLLName_Id = dn.PK_DLLNameID
WHERE eiaii.FK_Ecu_Id = @EcuIntID";

        private const string GET_ACTUATOR_BY_MNEMONIC = @"SELECT 
    ai.ActArrayPosition as ActArrayPosition, 
    ai.ActBitPosition as ActBitPosition, 
    ai.DataLength as DataLength, 
    aa.FK_PreRoutineAbstract_Id as PreRoutineGuid, 
    aa.FK_PostRoutineAbstract_Id as PostRoutineGuid,
    ai.DataPosition as DataPosition, 
    ai.DefaultForceValue as DefaultForceValue, 

    ai.PreActuatorDefaultForceValue as PreActuatorDefaultForceValue,
    ai.PostActuatorDefaultForceValue as PostActuatorDefaultForceValue,
    ai.FK_ActuatorClassName_Id as ActuatorClassNameID,

    ai.MinValue as MinValue, ai.MaxValue as MaxValue, 
    ai.FK_ActItemMap_Id as ActuatorItemMapGuid,
    ai.FK_Request_Id as RequestGuid, 
    ai.ForceCount as ForceCount, 
    ai.IsDigital as IsDigital, 
    ai.IsExclusive as IsExclusive, 
    ai.Mask as Mask, 
    ai.Offset as Offset, 
    ai.PK_ActuatorInstanceID as id, 
    ai.PayloadLength as PayloadLength,
    rq.Address as RequestData, 
    rq.Mnemonic as RequestMnemonic, 
    rq.Response as RequestResponse,
    ai.Scale as Scale, 
    ai.ControlType as ControlType, 
    ai.Timeout as Timeout,
    aa.Mnemonic as AbstractMnemonic, 
    aa.FK_DescText_Id as DescriptionTextGuid, 
    aa.FK_HelpText_Id as HelpTextGuid, 
    aa.FK_PostActHelpText_Id as PostHelpTextGuid, 
    aa.Mnemonic as Mnemonic,
    aa.FK_PostRoutineAbstract_Id as PostRoutineGuid, 
    aa.FK_PreActHelpText_Id PreHelpTextGuid,
    aa.FK_PreRoutineAbstract_Id as PreRoutineGuid, 
    aa.FK_UnitText_Id as UnitTextGuid, 
    aa.Mnemonic as Mnemonic, 
    aa.PK_ActuatorAbstractID, 
    tidt.Mnemonic as DescriptionTextMnemonic, 
    ttdt.Text as DescriptionText,
    tiht.Mnemonic as HelpTextMnemonic, 
    ttht.Text as HelpText,
    tipaht.Mnemonic as PreActuatorHelpTextMnemonic, 
    ttpaht.Text as PreActuatorHelpText,
    tipoht.Mnemonic as PostActuatorHelpTextMnemonic, 
    ttpoht.Text as PostActuatorHelpText,
    tiut.Mnemonic as UnitTextMnemonic, 
    ttut.Text as UnitText, 
    agtt.Text as ActuatorDisplayGroup, 
    '' as EcuMnemonic, 
    ai.ActuatorRoutineGroup as ActuatorRoutineGroup

FROM EcuInstanceActuatorItemInstance eiaii
INNER JOIN ActuatorInstance ai
ON eiaii.FK_ActuatorItemInstance_Id = ai.PK_ActuatorInstanceID
INNER JOIN ActuatorAbstract aa
ON aa.PK_ActuatorAbstractID = ai.FK_ActuatorAbstract_Id
LEFT OUTER JOIN Request rq
ON ai.FK_Request_Id = rq.PK_RequestID 

Left Outer Join TextID tidt
On tidt.PK_TextID = aa.FK_DescText_Id
Left Outer Join TextTranslation ttdt
On ttdt.FK_Text_Id = aa.FK_DescText_Id

Left Outer Join TextId tiht
On tiht.PK_TextID = aa.FK_HelpText_Id
Left Outer Join TextTranslation ttht
On ttht.FK_Text_Id = aa.FK_HelpText_Id

Left Outer  Join TextId tipaht
On tipaht.PK_TextID = aa.FK_PreActHelpText_Id
Left Outer Join TextTranslation ttpaht
On ttpaht.FK_Text_Id = aa.FK_PreActHelpText_Id

Left Outer Join TextId tipoht
On tipoht.PK_TextID = aa.FK_PostActHelpText_Id
Left Outer Join TextTranslation ttpoht
On ttpoht.FK_Text_Id = aa.FK_PostActHelpText_Id

Left Outer Join TextId tiut
On tiut.PK_TextID = aa.FK_UnitText_Id
Left Outer Join TextTranslation ttut
On ttut.FK_Text_Id = aa.FK_UnitText_Id

Left Outer Join ActuatorGroupItem agi
On agi.FK_ActuatorInstance_Id = ai.PK_ActuatorInstanceID
Left Outer Join ActuatorGroup ag
On ag.PK_ActuatorGroupID = agi.FK_ActuatorGroup_Id
Left Outer Join TextTranslation agtt
On agtt.FK_Text_Id = ag.FK_Text_Id

Where aa.Mnemonic = @ActuatorMnemonic";

        private const string GET_ACTUATOR_ITEM_GROUPS = @"SELECT lg.Mnemonic AS TextMnemonic, lg.PK_ActuatorGroupID AS GroupId, lg.Mnemonic, agi.FK_ActuatorInstance_Id AS ActuatorItemId
FROM         ActuatorGroup AS lg 
INNER JOIN ActuatorGroupItem AS agi ON lg.PK_ActuatorGroupID = agi.FK_ActuatorGroup_Id 
INNER JOIN Ecu AS e ON agi.FK_Ecu_Id = e.PK_ID AND e.PK_EcuId = @ecuId";

        private const string GET_PRE_ROUTINES_BY_ACTUATOR = @"Select Distinct appra.ActuatorRoutineID as ActuatorRoutineID, appra.PK_ActuatorPrePostRoutinesAbstractID as PrePostRoutineAbstractGuid, 
fn.FunctionName as FunctionName, cl.Name as ClassName, ns.Name as NamespaceName, dll.Name as DLLName,
appri.FK_LiveItemAbstract_Id, lai.PK_LiveItemInstanceID as ActuatorDataItemGuid, appri.Description as Description, appri.BytePosition as BytePosition,
appri.DataLength as DataLength, appri.Mask as Mask, appri.Scale as Scale, appri.Offset as Offset, appri.ExpectedValueMin as ExpectedValueMin,
appri.ExpectedValueMax as ExpectedValueMax, appri.RoutineOrder as RoutineOrder,  appri.RoutineDelay as RoutineDelay, 
appri.FK_Request_Id as RequestGuid, rq.Address as RequestData, rq.Mnemonic as RequestMnemonic, rq.Response as RequestResponse, 
appri.PayloadLength as PayloadLength
From ActuatorPrePostRoutinesInstance appri
Inner Join ActuatorPrePostRoutinesAbstract appra
On appra.PK_ActuatorPrePostRoutinesAbstractID = appri.FK_ActuatorPrePostRoutinesAbstract_Id
Left Outer Join ActuatorAbstract aa
On aa.FK_PreRoutineAbstract_Id = appra.PK_ActuatorPrePostRoutinesAbstractID -- This Row
And appra.PK_ActuatorPrePostRoutinesAbstractID = appri.FK_ActuatorPrePostRoutinesAbstract_Id
LEFT OUTER JOIN LiveItemAbstract lia 
	ON lia.PK_LiveItemAbstractId = appri.FK_LiveItemAbstract_Id
LEFT OUTER JOIN LiveItemInstance lai
	ON lai.FK_LiveItemAbstract_Id = lia.PK_ID
Left Outer Join Request rq
On rq.PK_RequestID = appri.FK_Request_Id
Left Outer Join FunctionName fn
On fn.PK_FunctionNameID = appri.FK_FunctionName_Id
Left Outer Join ClassName cl
On cl.PK_ClassNameID = fn.FK_ClassName_Id
Left Outer Join NameSpace ns
On ns.PK_NameSpaceID = cl.FK_NameSpace_Id
Left Outer Join DLLName dll
On dll.PK_DLLNameID = ns.FK_DLLName_Id 
Where appra.PK_ActuatorPrePostRoutinesAbstractID = @ActuatorPrePostRoutinesAbstractID";

        private const string GET_POST_ROUTINES_BY_ACTUATOR = @"Select Distinct appra.ActuatorRoutineID as ActuatorRoutineID, appra.PK_ActuatorPrePostRoutinesAbstractID as PrePostRoutineAbstractGuid, 
fn.FunctionName as FunctionName, cl.Name as ClassName, ns.Name as NamespaceName, dll.Name as DLLName,
appri.FK_LiveItemAbstract_Id, lai.PK_LiveItemInstanceID as ActuatorDataItemGuid, appri.Description as Description, appri.BytePosition as BytePosition,
appri.DataLength as DataLength, appri.Mask as Mask, appri.Scale as Scale, appri.Offset as Offset, appri.ExpectedValueMin as ExpectedValueMin,
appri.ExpectedValueMax as ExpectedValueMax, appri.RoutineOrder as RoutineOrder,  appri.RoutineDelay as RoutineDelay, 
appri.FK_Request_Id as RequestGuid, rq.Address as RequestData, rq.Mnemonic as RequestMnemonic, rq.Response as RequestResponse, 
appri.PayloadLength as PayloadLength
From ActuatorPrePostRoutinesInstance appri
Inner Join ActuatorPrePostRoutinesAbstract appra
On appra.PK_ActuatorPrePostRoutinesAbstractID = appri.FK_ActuatorPrePostRoutinesAbstract_Id
Left Outer Join ActuatorAbstract aa
On aa.FK_PostRoutineAbstract_Id = appra.PK_ActuatorPrePostRoutinesAbstractID -- This Row
And appra.PK_ActuatorPrePostRoutinesAbstractID = appri.FK_ActuatorPrePostRoutinesAbstract_Id
LEFT OUTER JOIN LiveItemAbstract lia 
ON lia.PK_LiveItemAbstractId = appri.FK_LiveItemAbstract_Id
LEFT OUTER JOIN LiveItemInstance lai
ON lai.FK_LiveItemAbstract_Id = lia.PK_ID
Left Outer Join Request rq
On rq.PK_RequestID = appri.FK_Request_Id
Left Outer Join FunctionName fn
On fn.PK_FunctionNameID = appri.FK_FunctionName_Id
Left Outer Join ClassName cl
On cl.PK_ClassNameID = fn.FK_ClassName_Id
Left Outer Join NameSpace ns
On ns.PK_NameSpaceID = cl.FK_NameSpace_Id
Left Outer Join DLLName dll
On dll.PK_DLLNameID = ns.FK_DLLName_Id 
Where appra.PK_ActuatorPrePostRoutinesAbstractID = @ActuatorPrePostRoutinesAbstractID";

        /// <summary>
        /// Both routine joins are outer joins, so an actuator with no pre or post routine still
        /// returns a row with NULL routine IDs.
        /// </summary>
        private const string GET_PRE_POST_ROUTINE_BY_ACTUATOR = @"Select aa.PK_ActuatorAbstractID,pre.ActuatorRoutineID as PreRoutineID, 
post.ActuatorRoutineID as PostRoutineID
From ActuatorAbstract aa
Left Outer Join ActuatorPrePostRoutinesAbstract pre
On pre.PK_ActuatorPrePostRoutinesAbstractID = aa.FK_PreRoutineAbstract_Id
Left Outer Join ActuatorPrePostRoutinesAbstract post
On post.PK_ActuatorPrePostRoutinesAbstractID = aa.FK_PostRoutineAbstract_Id
Where aa.PK_ActuatorAbstractID = @ActuatorID";

        private const string GET_DISPLAY_MAP_DATA = @"SELECT 
    adm.PK_ActuatorDigitalMapID as id, 
    adm.FK_Request_Id as RequestGuid, 
    rq.Address as RequestData, 
    rq.Mnemonic as RequestMnemonic, 
    rq.Response as RequestResponse, 
    adm.OverrideRX as OverrideRX, 
    adm.OverrideTX as OverrideTX, 
    adm.Data as Data, adm.DisplayOrder as DisplayOrder, 
    tidt.Mnemonic as DisplayTextMnemonic, 
    adm.PayloadLength, 
    adm.DataLength,

    adm.RequestOrder,
    adm.RequestDelay,

    ttdt.Text as DisplayText,
    adm.FK_Text_Id as DisplayTextGuid, 
    adm.Mnemonic as Mnemonic
FROM ActuatorDigitalItem adi
INNER JOIN ActuatorDigitalMap adm
    ON adm.FK_ActuatorDigitalItem_Id = adi.PK_ActuatorDigitalItemID
LEFT OUTER JOIN TextId tidt
    ON tidt.PK_TextID = adm.FK_Text_Id
LEFT OUTER JOIN TextTranslation ttdt
    ON ttdt.FK_Text_Id = adm.FK_Text_Id
LEFT OUTER JOIN Request rq
    ON rq.PK_RequestID = adm.FK_Request_Id
WHERE adi.PK_ActuatorDigitalItemID = @ActuatorItemMapID";

        private const string GET_ACTUATOR_REQUEST_DATA = @"Select Mnemonic as RequestMnemonic, Address as Request, PK_RequestID, 
Response From Request Where PK_RequestID = @RequestID";

        /// <summary>
        /// Returns a single count row. Zero means the ECU's DTC set is empty or the ECU was not
        /// found.
        /// </summary>
        private const string ECU_HAS_DTCS = @"SELECT COUNT(*) as DtcCount
FROM DTCSetItem dsi
INNER JOIN Ecu e ON dsi.DtcSetId = e.DtcSetId
AND e.PK_EcuID= @EcuId";

        /// <summary>
        /// $DTC_LIST$ must be replaced with a SQL condition by the caller; the text as stored is
        /// not executable.
        /// </summary>
        private const string GET_ECU_DTC_LIST = @"SELECT PK_DtcItemInstanceID AS DtcId, DtcSignature, DtcDisplayed, isBitEncoded, BytePosition, 
BitPosition, OverrideTX, OverrideRX, TextMnemonic, FK_PresetTypeText_Id, tityp.Mnemonic as PresetTypeMnemonic,
FK_PresetStatusText_Id, tists.Mnemonic as PresetStatusMnemonic,
FK_DtcTypeScaling_Id, FK_DtcStatusScaling_Id, FK_Request_Id
FROM DtcItemAbstract dia
INNER JOIN DtcItemInstance dii ON dia.PK_DtcItemAbstractID = dii.FK_DtcItemAbstract_Id
INNER JOIN DTCSetItem dsi ON dii.PK_ID = dsi.DtcItemInstanceId 
INNER JOIN Ecu e ON dsi.DtcSetId = e.DtcSetId
LEFT JOIN TextId tityp on dii.FK_PresetTypeText_Id = tityp.PK_TextID
LEFT JOIN TextId tists on dii.FK_PresetStatusText_Id = tists.PK_TextID
WHERE e.PK_EcuID = @EcuId
AND $DTC_LIST$";

        private const string GET_ECU_DTC = @"-- GET_ECU_DTC--
SELECT PK_DtcItemInstanceID AS DtcId, DtcSignature, DtcDisplayed, isBitEncoded, BytePosition, 
BitPosition, OverrideTX, OverrideRX, TextMnemonic, FK_PresetTypeText_Id, tityp.Mnemonic as PresetTypeMnemonic,
FK_PresetStatusText_Id, tists.Mnemonic as PresetStatusMnemonic,
FK_DtcTypeScaling_Id, FK_DtcStatusScaling_Id, FK_Request_Id
FROM DtcItemAbstract dia
INNER JOIN DtcItemInstance dii ON dia.PK_DtcItemAbstractID = dii.FK_DtcItemAbstract_Id
INNER JOIN DTCSetItem dsi ON dii.PK_ID = dsi.DtcItemInstanceId 
INNER JOIN Ecu e ON dsi.DtcSetId = e.DtcSetId
LEFT JOIN TextId tityp on dii.FK_PresetTypeText_Id = tityp.PK_TextID
LEFT JOIN TextId tists on dii.FK_PresetStatusText_Id = tists.PK_TextID
WHERE e.PK_EcuID = @EcuId
AND DtcSignature = @dtc
";

        private const string GET_VARIANT_DTC = "";

        private const string GET_ECU_DTCS = @"-- GetEcuDtcs --
SELECT PK_DtcItemInstanceID AS DtcId, d.DtcSignature, d.DtcDisplayed, 
d.isBitEncoded, d.BytePosition, 
d.BitPosition, OverrideTX, OverrideRX, 
a.TextMnemonic AS TextMnemonic, 
FK_PresetTypeText_Id, tityp.Mnemonic as PresetTypeMnemonic,
FK_PresetStatusText_Id, tists.Mnemonic as PresetStatusMnemonic,
d.FK_DtcTypeScaling_Id, d.FK_DtcStatusScaling_Id, FK_Request_Id
FROM DtcItemInstance d 
INNER JOIN DtcItemAbstract a ON a.PK_DtcItemAbstractID = d.FK_DtcItemAbstract_Id
INNER JOIN DTCSetItem dsi ON d.PK_ID = dsi.DtcItemInstanceId 
INNER JOIN Ecu e ON dsi.DtcSetId = e.DtcSetId
LEFT JOIN TextId tityp on d.FK_PresetTypeText_Id = tityp.PK_TextID
LEFT JOIN TextId tists on d.FK_PresetStatusText_Id = tists.PK_TextID
WHERE e.PK_EcuID = @EcuId";

        private const String GET_VARIANT_DTCS = "";

        private const String GET_DTC_PARAM_TEXT = @"-- GetDtcParamText --
SELECT i.FK_Text_Id, t.Text, ti.Mnemonic AS TextMnemonic 
FROM DtcParamList l
INNER JOIN DtcParamItem i ON l.PK_DtcParamListID = i.FK_DtcParamList_Id
INNER JOIN TextTranslation t ON i.FK_Text_Id = t.FK_Text_Id
INNER JOIN TextId ti ON t.FK_Text_Id = ti.PK_TextId
WHERE l.PK_DtcParamListID = @ParamListId AND i.Value = @ParamValue";

        private const string GET_ALL_DTC_PARAMETERS = @"-- GetAllDtcParameters --
//SELECT     l.PK_DtcParamListID, l.Mnemonic AS ParamItemMnemonic, i.Value, i.FK_Text_Id AS ParamItemTextId, 
//t.Mnemonic AS ParamTypeMnemonic, t.FK_Text_Id AS ParamTypeTextId, tt.Text, ti.Mnemonic AS TextMnemonic  
//FROM       DtcParamList l
//INNER JOIN DtcParamItem i ON l.PK_DtcParamListID = i.FK_DtcParamList_Id 
//INNER JOIN DtcParamType t ON t.PK_DtcParamTypeID = l.FK_DtcParamType_Id AND t.Mnemonic = @PARAMTYPE
//INNER JOIN TextTranslation tt ON i.FK_Text_Id = tt.FK_Text_Id
//INNER JOIN TextId ti ON tt.FK_Text_Id = ti.PK_TextId
WHERE     l.PK_DtcParamListID = @LIST";

        /// <summary>
        /// The rows are ordered by item mnemonic and then by DataOrder, so the parts of a single
        /// item arrive consecutively and in sequence.
        /// </summary>
        private const String GET_ECU_IDENT_ITEMS = @"/* GetEcuIdentItems */
SELECT e.PK_EcuId AS EcuId, PK_InformationItemInstanceID AS EcuIdentItemId, InformationItemAbstract.Mnemonic,
FK_Request_Id, VehicleInfoDataType, 
DataPos, DataSize,DataMask,DataOrder,isLittleEndian,isUnsolicited,Address 
FROM InformationItemAbstract
INNER JOIN InformationItemInstance 
ON InformationItemAbstract.PK_InformationItemAbstractID = InformationItemInstance.FK_InformationItemAbstract_Id
INNER JOIN EcuInstanceInformationItemInstance ON InformationItemInstance.PK_InformationItemInstanceID = EcuInstanceInformationItemInstance.FK_InformationItemInstance_Id
INNER JOIN Ecu e ON FK_Ecu_Id = e.PK_ID AND e.PK_EcuId = @FK_Ecu
INNER JOIN Request ON InformationItemInstance.FK_Request_Id = Request.PK_RequestID
ORDER BY InformationItemAbstract.Mnemonic, DataOrder";

        private static readonly string CONFIGURE_LANGUAGE = @"-- GetLanguageByName --
SELECT PK_LanguageID FROM Language WHERE Name = @Name";
        private const String GET_TEXT = @"-- GetText Query --
SELECT Text, mnemonic FROM TextId INNER JOIN TextTranslation ON TextId.PK_TextID = TextTranslation.FK_Text_Id
WHERE PK_TextID = @TextId";

        private const String GET_TEXT_MNEMONIC = @"-- GetTextMnemonic Query --
SELECT Mnemonic FROM TextId 
WHERE PK_TextID = @TextId";

        /// <summary>
        /// {0} is filled with string.Format, so the caller supplies an already quoted,
        /// comma-separated list of mnemonics. An empty list gives IN (), which SQL Server rejects.
        /// </summary>
        private const string GET_TEXT_DICTIONARY_TEMPLATE = @"-- GetTextDictionary --
SELECT ti.PK_TextID, ti.Mnemonic, tt.Text 
FROM TextId ti INNER JOIN TextTranslation tt ON ti.PK_TextID = tt.FK_Text_ID 
WHERE ti.Mnemonic IN ({0})";

        private const string GET_TEXT_DICTIONARY_FOR_TYPE_BY_TEXT_TYPE = @"-- GetTextDictionaryByType --
SELECT ti.PK_TextID, ttti.FK_TextType_Id, ti.Mnemonic, tt.Text
FROM TextId ti
INNER JOIN TextTranslation tt 
ON ti.PK_TextID = tt.FK_Text_ID 
INNER JOIN TextTypeTextID ttti 
ON ti.PK_TextID = ttti.FK_Text_ID 
AND ttti.FK_TextType_Id = @TextType";

        private const string GET_TEXT_DICTIONARY_FOR_TYPE_BY_TYPE_DESCRIPTION = @"-- GetTextDictionaryByDescription --
SELECT ti.PK_TextID, ttti.FK_TextType_Id, ti.Mnemonic, tt.Text
FROM TextId ti
INNER JOIN TextTranslation tt 
ON ti.PK_TextID = tt.FK_Text_ID 
INNER JOIN TextTypeTextID ttti 
ON ti.PK_TextID = ttti.FK_Text_ID
INNER JOIN TextType ttype 
ON ttype.PK_TextTypeID = ttti.FK_TextType_Id 
AND ttype.Description = @typeDescription";

        private const string GET_CABLE_INFO_BY_MENU_ITEM_ID = @"-- GetMenuItemCableInfo --
SELECT DISTINCT Cable.CableName, Cable.CablePicture, Cable.CableDescriptionText AS CableDescriptionMnemonic, Cable.ConnectorDescriptionText AS ConnectorDescriptionMnemonic
FROM MenuItemCable
INNER JOIN Cable ON MenuItemCable.FK_Cable_Id = Cable.PK_CableID
INNER JOIN MenuItem mi ON mi.PK_ID=MenuItemCable.FK_MenuItem_Id
WHERE mi.PK_MenuItemId = @menuItemId";

        private const string GET_CABLE_INFO_BY_MENU_ITEM_ID_TECDOC = @"-- GetMenuItemCableInfo2 --
SELECT DISTINCT Cable.CableName, Cable.CablePicture, Cable.CableDescriptionText AS CableDescriptionMnemonic, Cable.ConnectorDescriptionText AS ConnectorDescriptionMnemonic
FROM MenuItemCable 
INNER JOIN Cable ON MenuItemCable.FK_Cable_ID = Cable.PK_CableId
INNER JOIN MenuItem ON MenuItem.PK_ID=FK_MenuItem_ID
WHERE MenuItem.PK_MenuItemID IN 
(
    SELECT @menuItemId
  UNION 
    SELECT PK_MenuItemID FROM MenuItem WHERE FK_MenuList_Id in 
    (
        SELECT FK_MenuSubList_ID FROM MenuItem WHERE PK_MenuItemID = @menuItemId
    )
  UNION 
    SELECT PK_MenuItemID FROM MenuItem WHERE FK_MenuList_Id in 
    (
        SELECT FK_MenuSubList_ID FROM MenuItem WHERE FK_MenuList_Id in 
        (
            SELECT FK_MenuSubList_ID FROM MenuItem WHERE PK_MenuItemID = @menuItemId
        )
    )
)";

        private const string GET_CABLE_INFO_BY_ECU_ID = @"-- GetEcuCableInfo --
SELECT DISTINCT Cable.CableDescriptionText AS CableDescriptionMnemonic,
Cable.ConnectorDescriptionText AS ConnectorDescriptionMnemonic,Cable.CableName, Cable.CablePicture
FROM EcuInstanceCable
INNER JOIN Cable ON EcuInstanceCable.FK_Cable_Id = Cable.PK_CableID
INNER JOIN Ecu ON Ecu.PK_ID = EcuInstanceCable.FK_Ecu_Id
WHERE Ecu.PK_EcuID = @ecuId";

        private const string GET_CONNECTOR_LOCATION_INFO_BY_MENU_ITEM_ID = @"-- GetMenuItemConnectorLocationInfo --
SELECT DISTINCT       FK_LocationDescription_Id, Text AS LocationDescriptionText, Mnemonic AS LocationDescriptionMnemonic, ImageName
FROM         MenuItemConnectorLocation INNER JOIN
                      ConnectorLocation ON MenuItemConnectorLocation.FK_ConnectorLocation_Id = ConnectorLocation.PK_ConnectorLocationID INNER JOIN
TextTranslation ON ConnectorLocation.FK_LocationDescription_Id = TextTranslation.FK_Text_Id INNER JOIN
TextId ON TextTranslation.FK_Text_Id = TextId.PK_TextID
WHERE     (MenuItemConnectorLocation.FK_MenuItem_Id = @menuItemId)";

        /// <summary>
        /// Uses the same three-part item set as the TecDoc cable query: the item itself, its
        /// children and its grandchildren.
        /// </summary>
        private const string GET_CONNECTOR_LOCATION_INFO_BY_MENU_ITEM_ID_TECDOC = @"-- GetMenuItemConnectorLocationInfo2 --
SELECT DISTINCT       
FK_LocationDescription_Id, Text AS LocationDescriptionText, Mnemonic AS LocationDescriptionMnemonic, ImageName
FROM        
MenuItemConnectorLocation INNER JOIN
ConnectorLocation ON MenuItemConnectorLocation.FK_ConnectorLocation_Id = ConnectorLocation.PK_ConnectorLocationID INNER JOIN
TextTranslation ON ConnectorLocation.FK_LocationDescription_Id = TextTranslation.FK_Text_Id INNER JOIN
TextId ON TextTranslation.FK_Text_Id = TextId.PK_TextID

WHERE MenuItemConnectorLocation.FK_MenuItem_ID IN 
(
    SELECT @menuItemId
UNION 
    SELECT PK_MenuItemID FROM MenuItem WHERE FK_MenuList_Id in 
    (
        SELECT FK_MenuSubList_ID FROM MenuItem WHERE PK_MenuItemID = @menuItemId
    )
UNION 
    SELECT PK_MenuItemID FROM MenuItem WHERE FK_MenuList_Id in 
    (
        SELECT FK_MenuSubList_ID FROM MenuItem WHERE FK_MenuList_Id in 
        (
            SELECT FK_MenuSubList_ID FROM MenuItem WHERE PK_MenuItemID = @menuItemId
        )
    )

)";

        /// <summary>
        /// Only steps flagged isInitialStep that have wakeup step info qualify. The flag is
        /// compared with the string 'True'.
        /// </summary>
        private const string GET_INITIAL_AUTODETECT_STEP = @"-- GetInitialAutodetectStep --
SELECT PK_AutodetectStepID
FROM AutodetectStep 
INNER JOIN AutodetectWakeUpStepInfo ON AutodetectStep.PK_AutodetectStepID = AutodetectWakeUpStepInfo.FK_AutodetectStep_Id
INNER JOIN Ecu e ON e.PK_ID=AutodetectStep.FK_Ecu_Id  AND e.PK_EcuID= @EcuId
WHERE isInitialStep = 'True'";

        private const string GET_AUTODETECT_WAKEUP_STEP = @"-- GetAutodetectWakeupStep --
SELECT PK_AutodetectStepID, AutodetectStep.Mnemonic AS Mnemonic, DisplayTextMnemonic, e.PK_EcuId, 
FK_FailureNextStep_Id, ef.PK_EcuId AS FK_FailureEcu_ID,PK_AutodetectWakeUpStepInfoID, FK_PhysicalLayerClassName_Id,
FK_ProtocolClassName_Id, FK_ServiceClassName_Id, FK_SuccessNextStep_Id, es.PK_EcuId as FK_SuccessEcu_Id, FailureTextMnemonic
FROM AutodetectStep 
INNER JOIN AutodetectWakeUpStepInfo ON AutodetectStep.PK_AutodetectStepID = AutodetectWakeUpStepInfo.FK_AutodetectStep_Id
LEFT OUTER JOIN Ecu e ON e.PK_ID=FK_Ecu_Id
LEFT OUTER JOIN ECU es ON es.PK_ID=FK_SuccessEcu_Id
LEFT OUTER JOIN ECU ef ON ef.PK_ID=FK_FailureEcu_Id
WHERE AutodetectStep.PK_AutodetectStepID = @autodetectStepID";

        private const string GET_AUTODETECT_COMMAND_STEP = @"-- GetAutodetectCommandStep --
SELECT PK_AutodetectStepID, AutodetectStep.Mnemonic AS Mnemonic, DisplayTextMnemonic,
e.PK_EcuId, FK_FailureNextStep_Id,ef.PK_EcuID as FK_FailureEcu_Id,
PK_AutodetectCommandStepInfoID, UseUnsolicited, UseKeyBytes, RequestBytes,
BytePosition, FK_AutodetectLookupTable_Id,FailureTextMnemonic
FROM AutodetectStep 
INNER JOIN AutodetectCommandStepInfo ON AutodetectStep.PK_AutodetectStepID = AutodetectCommandStepInfo.FK_AutodetectStep_Id
INNER JOIN Ecu e ON e.PK_ID=FK_Ecu_Id
LEFT OUTER JOIN ECU ef ON ef.PK_ID=FK_FailureEcu_Id
WHERE AutodetectStep.PK_AutodetectStepID = @autodetectStepID";

        private const string GET_AUTODETECT_USER_INPUT_STEP = @"-- GetAutodetectUserInputStep --
SELECT PK_AutodetectStepID,AutodetectStep.Mnemonic AS Mnemonic, DisplayTextMnemonic,e.PK_EcuId, FK_FailureNextStep_Id, ef.PK_EcuID as FK_FailureEcu_Id,
PK_AutodetectUserInputStepInfoID, FK_AutodetectLookupTable_Id,FailureTextMnemonic
FROM AutodetectStep 
INNER JOIN AutodetectUserInputStepInfo ON AutodetectStep.PK_AutodetectStepID=AutodetectUserInputStepInfo.FK_AutodetectStep_Id
INNER JOIN Ecu e ON e.PK_ID=FK_Ecu_Id
LEFT OUTER JOIN ECU ef ON ef.PK_ID=FK_FailureEcu_Id
WHERE AutodetectStep.PK_AutodetectStepID = @autodetectStepID";

        /// <summary>
        /// Rows come back longest ResponseData first, so a caller scanning in order meets longer
        /// entries before shorter ones that may share a prefix. The ECU is left joined because a
        /// lookup row may have no ECU.
        /// </summary>
        private const string GET_AUTODETECT_LOOKUP_TABLE = @"-- GetAutodetectLookupTable --
SELECT ResponseData, FK_NextStep_Id, e.PK_EcuId
FROM AutodetectLookupData
LEFT JOIN ECU e ON e.PK_ID=FK_Ecu_Id
WHERE FK_AutodetectLookupTable_Id = @lookupTableID
ORDER BY LEN(ResponseData) DESC";

        private const string GET_AUTODETECT_WAKEUP_CONFIGURATION = @"-- GetAutodetectWakeupConfiguration --
SELECT ct.Name AS [Type], cp.Name AS [Param], eci.Value
FROM AutodetectWakeupEcuConfig awec
INNER JOIN EcuConfigInstance eci ON eci.PK_EcuConfigInstanceId = awec.FK_EcuConfigInstance_Id
INNER JOIN EcuConfigAbstract eca ON eca.PK_EcuConfigAbstractId = eci.FK_EcuConfigAbstract_Id
INNER JOIN ConfigType ct ON eca.FK_ConfigType_Id = ct.PK_ConfigTypeID 
INNER JOIN ConfigParam cp ON eca.FK_ConfigParam_Id = cp.PK_ConfigParamID 
WHERE awec.FK_AutodetectWakeupStepInfo_Id = @autodetectWakeupStepId";

        private const string GET_AUTODETECT_WAKEUP_CONFIG_VALUE = @"-- GetAutodetectWakeupConfigValue --
SELECT eci.Value FROM AutodetectWakeupEcuConfig awec 
INNER JOIN EcuConfigInstance eci ON eci.PK_EcuConfigInstanceId = awec.FK_EcuConfigInstance_Id
INNER JOIN EcuConfigAbstract eca ON eca.PK_EcuConfigAbstractId = eci.FK_EcuConfigAbstract_Id
INNER JOIN ConfigType ct ON eca.FK_ConfigType_Id = ct.PK_ConfigTypeID AND ct.Name = @Type 
INNER JOIN ConfigParam cp ON eca.FK_ConfigParam_Id = cp.PK_ConfigParamID AND cp.Name = @Param
WHERE awec.FK_AutodetectWakeupStepInfo_Id = @autodetectWakeupStepId";

        private const string GET_SERVICE = @"--GetService--
SELECT Name as ServiceName 
FROM ClassName 
WHERE PK_ClassNameID = @serviceClassId";

        /// <summary>
        /// Combines the physical-layer, protocol and service class IDs of one wakeup step into a
        /// single column. UNION drops duplicates, so one class used for two roles yields one row,
        /// and a NULL ID drops out at the inner join.
        /// </summary>
        private const string GET_AUTODETECT_SERVICES = @"-- GetAutodetectServices --
SELECT d.Name AS ServiceDLL, ns.Name AS ServiceNameSpace, cn.Name AS ServiceClass 
FROM 
(SELECT FK_PhysicalLayerClassName_Id AS ClassNameID FROM AutodetectWakeUpStepInfo WHERE PK_AutodetectWakeUpStepInfoID = @autodetectWakeupStepId
UNION
SELECT FK_ProtocolClassName_Id AS ClassNameID FROM AutodetectWakeUpStepInfo WHERE PK_AutodetectWakeUpStepInfoID = @autodetectWakeupStepId
UNION
SELECT FK_ServiceClassName_Id AS ClassNameID FROM AutodetectWakeUpStepInfo WHERE PK_AutodetectWakeUpStepInfoID = @autodetectWakeupStepId) aw
INNER JOIN ClassName cn ON cn.PK_ClassNameID = aw.ClassNameID
INNER JOIN NameSpace ns ON ns.PK_NameSpaceID = cn.FK_NameSpace_ID
INNER JOIN DLLName d ON d.PK_DLLNameID = ns.FK_DLLName_ID";

        private const string GET_AUTODETECT_PROTOCOL_LAYER = @"-- GetAutodetectProtocolLayer --
SELECT d.Name AS DLL, ns.Name AS NameSpace, cn.Name AS ClassName
FROM 
(	SELECT FK_ProtocolClassName_Id AS ClassNameID FROM AutodetectWakeUpStepInfo 
	WHERE PK_AutodetectWakeUpStepInfoID = @autodetectWakeupStepId		
) aw
INNER JOIN ClassName cn ON cn.PK_ClassNameID = aw.ClassNameID
INNER JOIN NameSpace ns ON ns.PK_NameSpaceID = cn.FK_NameSpace_ID
INNER JOIN DLLName d ON d.PK_DLLNameID = ns.FK_DLLName_ID";

        private const string GET_AUTODETECT_PHYSICAL_LAYER = @"-- GetAutodetectPhysicalLayer --
SELECT d.Name AS DLL, ns.Name AS NameSpace, cn.Name AS ClassName
FROM 
(	SELECT FK_PhysicalLayerClassName_Id AS ClassNameID FROM AutodetectWakeUpStepInfo 
	WHERE PK_AutodetectWakeUpStepInfoID = @autodetectWakeupStepId		
) aw
INNER JOIN ClassName cn ON cn.PK_ClassNameID = aw.ClassNameID
INNER JOIN NameSpace ns ON ns.PK_NameSpaceID = cn.FK_NameSpace_ID
INNER JOIN DLLName d ON d.PK_DLLNameID = ns.FK_DLLName_ID";

        private const String GET_ECU_GUIDED_ROUTINES = @"-- GetEcuGuidedRoutines --
SELECT TitleMnemonic AS TitleTextMnemonic,DescriptionMnemonic AS DescTextMnemonic,Filename, RoutineOrder
FROM EcuInstanceGuidedRoutine 
INNER JOIN GuidedRoutine ON EcuInstanceGuidedRoutine.FK_GuidedRoutine_Id = GuidedRoutine.PK_GuidedRoutineID
INNER JOIN Ecu e ON e.PK_ID=EcuInstanceGuidedRoutine.FK_Ecu_id AND e.PK_EcuId = @EcuId";

        private static readonly string GET_SYSTEMSELECTION_TYPES_MANUFACTURER =
            @"SELECT  DISTINCT MenuItemLevel10.Mnemonic AS Mnemonic,
		CAST(CAST(0 as binary) AS UNIQUEIDENTIFIER) AS PK_MenuItemID,
		1 AS DisplayOrder,
		MenuItemLevel10.Mnemonic AS MenuMnemonic,
		MenuItemLevel10.Mnemonic AS TextMnemonic,
		CAST(CAST(0 as binary) AS UNIQUEIDENTIFIER) AS FK_ItemHelpText_Id,
		CAST(CAST(0 as binary) AS UNIQUEIDENTIFIER) AS FK_MenuSubList_Id,
        CAST('FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF' AS UNIQUEIDENTIFIER) AS FK_EcuGroup_Id
FROM	(SELECT FK_MenuSubList_Id FROM MenuItem WHERE PK_MenuItemID = @menuID) AS MenuItemLevel1 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.FK_MenuSubList_Id = MenuItemLevel2.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.FK_MenuSubList_Id = MenuItemLevel3.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.FK_MenuSubList_Id = MenuItemLevel4.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.FK_MenuSubList_Id = MenuItemLevel5.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.FK_MenuSubList_Id = MenuItemLevel6.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.FK_MenuSubList_Id = MenuItemLevel7.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.FK_MenuSubList_Id = MenuItemLevel8.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.FK_MenuSubList_Id = MenuItemLevel9.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel10 ON MenuItemLevel9.FK_MenuSubList_Id = MenuItemLevel10.FK_MenuList_Id
WHERE MenuItemLevel10.PK_MenuItemID IS NOT NULL
ORDER BY MenuItemLevel10.Mnemonic";

        /// <summary>
        /// Same as the manufacturer query, except the chain starts at level 3, so only seven joins
        /// are needed to reach level 10. The model menu therefore sits two levels deeper than the
        /// manufacturer menu. DisplayOrder here comes from the row rather than being fixed at 1.
        /// </summary>
        private static readonly string GET_SYSTEMSELECTION_TYPES_MODEL =
            @"SELECT  DISTINCT MenuItemLevel10.Mnemonic AS Mnemonic,
		CAST(CAST(0 as binary) AS UNIQUEIDENTIFIER) AS PK_MenuItemID,
		MenuItemLevel10.DisplayOrder AS DisplayOrder,
        MenuItemLevel10.Mnemonic as TextMnemonic,
		CAST(CAST(0 as binary) AS UNIQUEIDENTIFIER) AS FK_ItemHelpText_Id,
		CAST(CAST(0 as binary) AS UNIQUEIDENTIFIER) AS FK_MenuSubList_Id,
        CAST('FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF' AS UNIQUEIDENTIFIER) AS FK_EcuGroup_Id
FROM	(SELECT FK_MenuSubList_Id FROM MenuItem WHERE PK_MenuItemID = @menuID) AS MenuItemLevel3 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.FK_MenuSubList_Id = MenuItemLevel4.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.FK_MenuSubList_Id = MenuItemLevel5.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.FK_MenuSubList_Id = MenuItemLevel6.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.FK_MenuSubList_Id = MenuItemLevel7.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.FK_MenuSubList_Id = MenuItemLevel8.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.FK_MenuSubList_Id = MenuItemLevel9.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel10 ON MenuItemLevel9.FK_MenuSubList_Id = MenuItemLevel10.FK_MenuList_Id 
WHERE MenuItemLevel10.PK_MenuItemID IS NOT NULL
ORDER BY MenuItemLevel10.DisplayOrder, MenuItemLevel10.Mnemonic";

        private static readonly string GET_SYSTEMSELECTION_ECUS_MANUFACTURER =
            @"SELECT DISTINCT Ecu.PK_EcuID AS PK_EcuID,
		EcuType.Mnemonic AS EcuTypeMnemonic,
		NULL AS FK_SupplierText_Id,
        Ecu.Mnemonic AS TextMnemonic,
		Ecu.Mnemonic AS EcuMnemonic,
        EcuGroupItem.Priority
FROM	(SELECT FK_MenuSubList_Id FROM MenuItem WHERE PK_MenuItemID = @menuID) AS MenuItemLevel1 
LEFT OUTER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.FK_MenuSubList_Id = MenuItemLevel2.FK_MenuList_Id 
LEFT OUTER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.FK_MenuSubList_Id = MenuItemLevel3.FK_MenuList_Id 
LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.FK_MenuSubList_Id = MenuItemLevel4.FK_MenuList_Id 
LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.FK_MenuSubList_Id = MenuItemLevel5.FK_MenuList_Id 
LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.FK_MenuSubList_Id = MenuItemLevel6.FK_MenuList_Id 
LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.FK_MenuSubList_Id = MenuItemLevel7.FK_MenuList_Id 
LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.FK_MenuSubList_Id = MenuItemLevel8.FK_MenuList_Id 
LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.FK_MenuSubList_Id = MenuItemLevel9.FK_MenuList_Id 
LEFT OUTER JOIN
          MenuItem AS MenuItemLevel10 ON MenuItemLevel9.FK_MenuSubList_Id = MenuItemLevel10.FK_MenuList_Id 
INNER JOIN EcuGroup ON MenuItemLevel10.FK_EcuGroup_Id = EcuGroup.PK_ID 
INNER JOIN EcuGroupItem ON EcuGroup.PK_ID = EcuGroupItem.FK_EcuGroup_Id 
INNER JOIN Ecu ON EcuGroupItem.FK_Ecu_Id = Ecu.PK_ID
LEFT OUTER JOIN EcuType ON Ecu.FK_EcuType_Id = EcuType.PK_ID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic
ORDER BY EcuGroupItem.Priority";

        /// <summary>
        /// Model-menu version of the query above, with the chain starting at level 3. Ties in
        /// Priority are ordered by mnemonic.
        /// </summary>
        private static readonly string GET_SYSTEMSELECTION_ECUS_MODEL =
            @"SELECT  DISTINCT Ecu.PK_EcuID AS PK_EcuID,
		EcuType.Mnemonic AS EcuTypeMnemonic,
		Ecu.Mnemonic AS EcuMnemonic,
		Ecu.Mnemonic AS TextMnemonic,
        EcuGroupItem.Priority
FROM	(SELECT FK_MenuSubList_Id FROM MenuItem WHERE PK_MenuItemID = @menuID) AS MenuItemLevel3 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.FK_MenuSubList_Id = MenuItemLevel4.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.FK_MenuSubList_Id = MenuItemLevel5.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.FK_MenuSubList_Id = MenuItemLevel6.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.FK_MenuSubList_Id = MenuItemLevel7.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.FK_MenuSubList_Id = MenuItemLevel8.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.FK_MenuSubList_Id = MenuItemLevel9.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel10 ON MenuItemLevel9.FK_MenuSubList_Id = MenuItemLevel10.FK_MenuList_Id INNER JOIN
		  EcuGroup ON MenuItemLevel10.FK_EcuGroup_Id = EcuGroup.PK_ID INNER JOIN
		  EcuGroupItem ON EcuGroup.PK_ID = EcuGroupItem.FK_EcuGroup_Id INNER JOIN
		  Ecu ON EcuGroupItem.FK_Ecu_Id = Ecu.PK_ID LEFT OUTER JOIN
		  EcuType ON Ecu.FK_EcuType_Id = EcuType.PK_ID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic
ORDER BY EcuGroupItem.Priority, TextMnemonic";

        /// <summary>
        /// Metadata of the level-10 item matched by mnemonic below the manufacturer menu. DISTINCT
        /// merges repeats when the same mnemonic is reached through several paths.
        /// </summary>
        private static readonly string GET_SYSTEMSELECTION_MENUITEMMETADATA_MANUFACTURER =
            @"SELECT DISTINCT MetadataKey.MetadataKeyName, MenuItemMetaData.Value
FROM  (SELECT FK_MenuSubList_Id FROM MenuItem WHERE PK_MenuItemID = @menuID) AS MenuItemLevel1 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.FK_MenuSubList_Id = MenuItemLevel2.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.FK_MenuSubList_Id = MenuItemLevel3.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.FK_MenuSubList_Id = MenuItemLevel4.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.FK_MenuSubList_Id = MenuItemLevel5.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.FK_MenuSubList_Id = MenuItemLevel6.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.FK_MenuSubList_Id = MenuItemLevel7.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.FK_MenuSubList_Id = MenuItemLevel8.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.FK_MenuSubList_Id = MenuItemLevel9.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel10 ON MenuItemLevel9.FK_MenuSubList_Id = MenuItemLevel10.FK_MenuList_Id INNER JOIN
		  MenuItemMetaData ON MenuItemLevel10.PK_MenuItemID = MenuItemMetaData.FK_MenuItem_Id INNER JOIN
		  MetaDataKey ON MenuItemMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic";

        private static readonly string GET_SYSTEMSELECTION_MENUITEMMETADATA_MODEL =
            @"SELECT DISTINCT MetadataKey.MetadataKeyName, MenuItemMetaData.Value
FROM  (SELECT FK_MenuSubList_Id FROM MenuItem WHERE PK_MenuItemID = @menuID) AS MenuItemLevel3 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.FK_MenuSubList_Id = MenuItemLevel4.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.FK_MenuSubList_Id = MenuItemLevel5.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.FK_MenuSubList_Id = MenuItemLevel6.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.FK_MenuSubList_Id = MenuItemLevel7.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.FK_MenuSubList_Id = MenuItemLevel8.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.FK_MenuSubList_Id = MenuItemLevel9.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel10 ON MenuItemLevel9.FK_MenuSubList_Id = MenuItemLevel10.FK_MenuList_Id INNER JOIN
			  MenuItemMetaData ON MenuItemLevel10.PK_MenuItemID = MenuItemMetaData.FK_MenuItem_Id INNER JOIN
			  MetaDataKey ON MenuItemMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic";

        /// <summary>
        /// ECU metadata is limited to the ECU group of the matched level-10 item, so the same ECU
        /// can return different values under different groups.
        /// </summary>
        private static readonly string GET_SYSTEMSELECTION_ECUMETADATA_MANUFACTURER =
            @"SELECT DISTINCT MetadataKey.MetadataKeyName, EcuMetadata.Value
FROM	(SELECT FK_MenuSubList_Id FROM MenuItem WHERE PK_MenuItemID = @menuID) AS MenuItemLevel1 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.FK_MenuSubList_Id = MenuItemLevel2.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.FK_MenuSubList_Id = MenuItemLevel3.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.FK_MenuSubList_Id = MenuItemLevel4.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.FK_MenuSubList_Id = MenuItemLevel5.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.FK_MenuSubList_Id = MenuItemLevel6.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.FK_MenuSubList_Id = MenuItemLevel7.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.FK_MenuSubList_Id = MenuItemLevel8.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.FK_MenuSubList_Id = MenuItemLevel9.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel10 ON MenuItemLevel9.FK_MenuSubList_Id = MenuItemLevel10.FK_MenuList_Id INNER JOIN
		  EcuGroup ON MenuItemLevel10.FK_EcuGroup_Id = EcuGroup.PK_ID INNER JOIN
		  EcuGroupItem ON EcuGroup.PK_ID = EcuGroupItem.FK_EcuGroup_Id INNER JOIN
		  Ecu ON EcuGroupItem.FK_Ecu_Id = Ecu.PK_ID INNER JOIN
		  EcuMetaData ON Ecu.PK_ID = EcuMetaData.FK_Ecu_Id AND
		  EcuGroup.PK_ID = EcuMetaData.FK_EcuGroup_Id INNER JOIN
		  MetaDataKey ON EcuMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic
AND Ecu.PK_EcuID = @EcuId";

        private static readonly string GET_SYSTEMSELECTION_ECUMETADATA_MODEL =
            @"SELECT DISTINCT MetadataKey.MetadataKeyName, EcuMetadata.Value
FROM	(SELECT FK_MenuSubList_Id FROM MenuItem WHERE PK_MenuItemID = @menuID) AS MenuItemLevel3 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.FK_MenuSubList_Id = MenuItemLevel4.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.FK_MenuSubList_Id = MenuItemLevel5.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.FK_MenuSubList_Id = MenuItemLevel6.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.FK_MenuSubList_Id = MenuItemLevel7.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.FK_MenuSubList_Id = MenuItemLevel8.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.FK_MenuSubList_Id = MenuItemLevel9.FK_MenuList_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel10 ON MenuItemLevel9.FK_MenuSubList_Id = MenuItemLevel10.FK_MenuList_Id INNER JOIN
		  EcuGroup ON MenuItemLevel10.FK_EcuGroup_Id = EcuGroup.PK_ID INNER JOIN
		  EcuGroupItem ON EcuGroup.PK_ID = EcuGroupItem.FK_EcuGroup_Id INNER JOIN
		  Ecu ON EcuGroupItem.FK_Ecu_Id = Ecu.PK_ID INNER JOIN
		  EcuMetaData ON Ecu.PK_ID = EcuMetaData.FK_Ecu_Id AND
		  EcuGroup.PK_ID = EcuMetaData.FK_EcuGroup_Id INNER JOIN
		  MetaDataKey ON EcuMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic
AND Ecu.PK_EcuID = @EcuId";

        private static readonly String GET_TEXT_SEARCH = @"/* GET_TEXT_SEARCH */
Select DISTINCT Top 4000 Identifier Mnemonic, EnglishText 
from ProductTextIdentifier
inner join TextReference
on ProductTextIdentifier.TextId = TextReference.Id
where EnglishText like @Phrase
and Identifier <> '' and ProductId = @ProductId ";

        private static readonly String GET_MANUFACTURER_MENU = @"/* GET_MANUFACTURER_MENU */
SELECT  PK_MenuItemID, DisplayOrder, FK_ItemText_Id, Text, TextMnemonic,
        FK_ItemHelpText_Id, FK_MenuSubList_Id, FK_EcuGroup_Id, Mnemonic, ConnectionString
FROM ManfacturerMenu";

        private static readonly String GET_LANGUAGE_PRODUCTS = @"/* GET_LANGUAGE_PRODUCTS */
Select Id, Name from Product ";

        /// <summary>
        /// A placeholder string, not SQL; running it fails at the database.
        /// </summary>
        private static readonly String GET_ECUS_BY_KTYPE = "NOT IMPLEMENTED";

        private static readonly String GET_ECUS_BY_KTYPE_AND_ENGINE_CODE = "NOT IMPLEMENTED";

        private const string GET_ID_FROM_CLASS_NAME_ID =
            @"SELECT PK_ID FROM ClassName WHERE PK_ClassNameID=@PKID";

        #endregion QUERIES
    }
}
