namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    /// <summary>
    /// Defines expected SQL queries by application layer logic.
    /// </summary>
    public interface ISqlQueries
    {
        /// <summary>
        /// Flag exposed alongside the query strings; every other member here returns SQL text or
        /// builds it, and this one returns a bool instead.
        /// </summary>
        bool IsGuid { get; }

        /// <summary>
        /// Each string property returns query text that the data layer runs, so changing a query's
        /// columns or parameters affects every caller that reads its result.
        /// </summary>
        string GetEcu { get; }

        /// <summary>
        /// Pairs with GetEcuGuidFromInt: one maps an ECU GUID to an integer id and the other maps
        /// back, so the two should stay consistent.
        /// </summary>
        string GetIntIdFromEcuGuid { get; }

        string GetEcuGuidFromInt { get; }

        /// <summary>
        /// Looks an ECU up by mnemonic rather than by id, the key that the fault code and EOBD
        /// models pass around.
        /// </summary>
        string GetEcuFromMnemonic { get; }

        string GetEcuConfiguration { get; }

        string GetEcuConfigValue { get; }

        /// <summary>
        /// This is supposed to return all 3G supported services and their short names provided the 'ecu id' and 'manufacturer id' is supplied.
        /// </summary>
        string GetEcuServices { get; }

        /// <summary>
        /// Several ECU lookups follow, keyed by group, menu, mnemonic, K-type or engine code; each
        /// one returns query text only.
        /// </summary>
        string GetEcusFromGroupId { get; }

        string GetAll3GEcusFromMenuId { get; }

        string GetPhysLayersFromEcuId { get; }

        string GetPhysicalLayersFromMenuItemId { get; }

        string GetEcuIdentItems { get; }

        string GetEcuGroup { get; }

        /// <summary>
        /// Distinct from GetEcu; both stay on the contract, so implementers must supply both.
        /// </summary>
        string GetEcus { get; }

        string GetMnemonicFromECUId { get; }

        /// <summary>
        /// Request and response data are fetched by separate queries.
        /// </summary>
        string GetRequestData { get; }

        string GetResponseData { get; }

        string GetTopLevelMenuList { get; }

        /// <summary>
        /// To get information about a menu.
        /// </summary>
        string GetMenuInfoByMenuIdWithoutManufacturer { get; }

        /// <summary>
        /// Two forms of menu item lookup; the metadata form relates to the TecDoc menu path
        /// selected by TecDocMenu.
        /// </summary>
        string GetMenuItems { get; }
        string GetMenuItemsByMetadata { get; }

        /// <summary>
        /// Gets the SQL expression for Menu navigation by Metadata
        /// </summary>
        /// <param name="menuDisplayGroup"></param>
        /// <param name="menuLevels"></param>
        /// <returns></returns>
        string GetGroupMenuItemsSqlByMetaData(int menuDisplayGroup, System.Collections.Generic.List<TecDocMenuConfigData> menuLevels);
        /// <summary>
        /// Gets the SQL expression for Menu navigation by MenuID - uses MenuSubID in nav builder.
        /// </summary>
        /// <param name="menuId"></param>
        /// <param name="menuDisplayGroup"></param>
        /// <param name="menuLevels"></param>
        /// <returns>string containing SQL expression</returns>
        string GetGroupMenuItemsSqlByMenuId(System.Guid menuId, int menuDisplayGroup, System.Collections.Generic.List<TecDocMenuConfigData> menuLevels);
        /// <summary>
        /// Gets the SQL expression for Menu navigation by MenuSubID - uses MenuId in nav builder.
        /// </summary>
        /// <param name="menuSubId"></param>
        /// <param name="menuDisplayGroup"></param>
        /// <param name="menuLevels"></param>
        /// <returns>string containing SQL expression</returns>
        string GetGroupMenuItemsSqlByMenuSubId(System.Guid menuSubId, int menuDisplayGroup, System.Collections.Generic.List<TecDocMenuConfigData> menuLevels);
        /// <summary>
        /// Takes the same display group and level list as the Get...Sql builders and returns a
        /// position in that list; a missing group's result is left to the implementation.
        /// </summary>
        int GetIndexOfFirstMenuLevelInGroup(int menuDisplayGroup, System.Collections.Generic.List<TecDocMenuConfigData> menuLevels);
        /// <summary>
        /// Counterpart of GetIndexOfFirstMenuLevelInGroup and takes the same inputs.
        /// </summary>
        int GetIndexOfLastMenuLevelInGroup(int menuDisplayGroup, System.Collections.Generic.List<TecDocMenuConfigData> menuLevels);

        string GetParentMenuItem { get; }

        string GetLiveItem { get; }
        string GetLiveItemGroups { get; }

        string GetEcuLiveItemByMnemonic { get; }

        string GetEcuLiveItems { get; }

        string GetEcuServiceSupportLiveItemList { get; }

        string GetEcuServiceSupportLiveItemListFromConfig { get; }

        string GetEcuServiceSupportLiveItems { get; }

        /// <summary>
        /// To check whether a live item is present
        /// </summary>
        /// <returns>the number of hits. If number >= 1 it exists.</returns>
        string CheckEcuServiceSupportLiveItemList { get; }

        /// <summary>
        /// Digital display mappings exist separately for live items here and for force items in
        /// GetForceDigitalDisplayMappings.
        /// </summary>
        string GetDigitalDisplayMappings { get; }

        string GetEcuForceItemByMnemonic { get; }

        string GetEcuForceItems { get; }

        string GetForceDigitalDisplayMappings { get; }

        /// <summary>
        /// The actuator queries that follow cover class, per-ECU list, groups, pre/post routines
        /// and display map data.
        /// </summary>
        string GetActivationClass { get;  }

        string GetActuatorsByEcu { get;  }

        string GetActuatorItemGroups { get;  }

        string GetPreRoutinesByActuator { get;  }

        string GetPostRoutinesByActuator { get;  }

        string GetPrePostRoutineByActuator { get;  }

        string GetActuatorDisplayMapData { get;  }

        /// <summary>
        /// A separate query from GetEcuDtcs, so callers can test for DTCs without fetching the
        /// list.
        /// </summary>
        string EcuHasDtcs { get; }

        string GetEcuDtc { get; }

        string GetEcuDtcList { get; }

        string GetEcuDtcs { get; }

        string GetDtcParamText { get; }
        string GetEcuMetadata { get; }

        string GetMenuItemMetadata { get; }
        string GetMenuItemCableInfo { get; }
        string GetMenuItemConnectorLocationInfo { get; }

        /// <summary>
        /// To obtain the first step in the Vehicle Detect process.
        /// </summary>
        string GetInitialAutodetectStep { get; }

        /// <summary>
        /// Called to obtain the next step depending on whether the first step was Accepted or Rejected.
        /// </summary>
        string GetAutodetectWakeupStep { get; }

        /// <summary>
        /// Called to obtain the next step depending on whether the previous step was accepted or rejected.
        /// </summary>
        string GetAutodetectCommandStep { get; }

        /// <summary>
        /// To obtain the lookup tables to run at the end of the Vehicle Detect process.
        /// </summary>
        string GetAutodetectLookupTable { get; }

        /// <summary>
        /// Autodetect configuration, services, layers and user input steps each have their own
        /// query next to the step queries above.
        /// </summary>
        string GetAutodetectWakeupConfiguration { get; }

        string GetAutodetectServices { get; }

        string GetService { get; }

        string GetAutodetectProtocolLayer { get; }

        string GetAutodetectPhysicalLayer { get; }

        string GetAutodetectUserInputStep { get; }

        string GetEcuGuidedRoutines { get; }

        string GetGuidedRoutine { get; }

        /// <summary>
        /// Manufacturer and model variants come in pairs; callers pick one by menu level, so each
        /// pair should return the same shape.
        /// </summary>
        string GetSystemTypesByManufacturerMenuID { get; }
        string GetSystemTypesByModelMenuID { get; }
        string GetSystemECUSByManufacturerMenuID { get; }
        string GetSystemECUSByModelMenuID { get; }

        string GetSystemTypeMenuItemMetadataByManufacturer { get; }
        string GetSystemTypeMenuItemMetadataByModel { get; }

        string GetSystemECUMetadataByManufacturer { get; }
        string GetSystemECUMetadataByModel { get; }

        /// <summary>
        /// Gets backend setting to identify if a TecDoc Menu is used
        /// </summary>
        bool TecDocMenu { get;}
    
        /// <summary>
        /// Tecdoc Menu column delimiter
        /// </summary>
        string TecDocMenuColumnDelimiter { get;}

        /// <summary>
        /// Read together with TecDocMenu and TecDocMenuColumnDelimiter when building the
        /// manufacturer menu.
        /// </summary>
        string GetManufacturerMenu { get;}

        string GetIDFromClassNameID { get;}

        string GetEcusByKtype { get;}
        string GetEcusByKtypeAndEngineCode { get;}

        /// <summary>
        /// Mnemonic-to-text lookup; the culture codes query lists the languages such text can exist
        /// in.
        /// </summary>
        string GetTextByMnemonic { get; }
 
        string GetSupportedCultureCodes { get; }

    }
}
