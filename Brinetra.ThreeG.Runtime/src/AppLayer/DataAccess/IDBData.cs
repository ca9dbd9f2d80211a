namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    using System;
    using System.Collections.Generic;
    using Brinetra.ThreeG.DataTypes;
    using Brinetra.ThreeG.DataTypes.Actuators;
    using Brinetra.ThreeG.DataTypes.Autodetect;

    /// <summary>
    /// Application's Database interface
    /// </summary>
    public interface IDBData
    {
        /// <summary>
        /// The database queries - contains the SQL for the current db layout
        /// </summary>
        ISqlQueries Queries { get; set; }

        /// <summary>
        /// Gets a value indicating whether [tec doc menu].
        /// </summary>
        /// <value>
        ///  <c>true</c> if [tec doc menu]; otherwise, <c>false</c>.
        /// </value>
        bool TecDocMenu { get; }

        /// <summary>
        /// Gets the setcdoc menu column delimiter.
        /// </summary>
        /// <value>
        /// The tecdoc menu column delimiter.
        /// </value>
        string TecDocMenuColumnDelimiter { get; }

        /// <summary>
        /// Gets or sets the default ecu instance.
        /// </summary>
        /// <value>
        /// The default ECU instance.
        /// </value>
        string DefaultEcuInstance { get; set; }

        /// <summary>
        /// Gets or sets the database access method interface.
        /// </summary>
        /// <value>
        /// The database access method interface.
        /// </value>
        DBAccess DbAccess { get; set; }

        /// <summary>
        /// Gets the ECU force items by ECU Guid.
        /// </summary>
        /// <param name="ecuId">The ECU Id.</param>
        /// <returns>list of force items</returns>
        List<ForceData> GetEcuForceItems(Guid ecuId);

        /// <summary>
        /// Gets the force items.
        /// </summary>
        /// <param name="ecuId">The ECU Id.</param>
        /// <returns>list of force items</returns>
        List<ForceData> GetForceItems(Guid ecuId);

        /// <summary>
        /// Gets the ECU unique identifier from an integer id.
        /// </summary>
        /// <param name="ecuId">The ECU unique identifier.</param>
        /// <returns>The ECU id</returns>
        int EcuIdFromGuid(Guid ecuId);

        /// <summary>
        /// Gets the ECU GUID from an integer id.
        /// </summary>
        /// <param name="ecuId">The ECU unique identifier.</param>
        /// <returns>The ECU GUID</returns>
        Guid GetEcuGuidFromInt(int ecuId);

        /// <summary>
        /// Set up the manufacturer for querying 3G database
        /// </summary>
        /// <param name="manufacturerId">The manufacturer's system GUID</param>
        void ConfigureManufacturer(Guid manufacturerId);

        /// <summary>
        /// Gets ECU live item with the specified guid and ECU name.
        /// </summary>
        /// <param name="ecuId">ECU GUID</param>
        /// <param name="liveItemMnemonic">Live Item ECU name</param>
        /// <returns>
        /// a live item
        /// </returns>
        LiveDataItem GetLiveItem(Guid ecuId, string liveItemMnemonic);

        /// <summary>
        /// Uses the ECU Id to fetch any live item groups.
        /// </summary>
        /// <param name="ecuId">The ECU Id.</param>
        /// <returns>a bool, showing the existance of any live item groups</returns>
        List<LiveItemGroup> GetLiveItemGroups(Guid ecuId);

        /// <summary>
        /// Gets the live item with the specified guid.
        /// </summary>
        /// <param name="liveItemId">The live item guid.</param>
        /// <returns>
        /// a live Item
        /// </returns>
        LiveDataItem GetLiveItem(Guid liveItemId);

        /// <summary>
        /// Gets ECU live item with the specified guid and ECU name.
        /// </summary>
        /// <param name="ecuId">ECU GUID</param>
        /// <param name="liveItemMnemonic">Live Item ECU name</param>
        /// <returns>
        /// a live item
        /// </returns>
        LiveDataItem GetEcuLiveItem(Guid ecuId, string liveItemMnemonic);

        /// <summary>
        /// Gets a list of ECU Live items for a particular ecu.
        /// </summary>
        /// <param name="ecuId">The ECU Id.</param>
        /// <returns>
        /// list of live data items
        /// </returns>
        List<LiveDataItem> GetLiveItems(Guid ecuId);

        /// <summary>
        /// Gets a list of ECU Live items for a particular ecu.
        /// </summary>
        /// <param name="ecuId">The ECU Id.</param>
        /// <param name="liveItemMnemonic">The live item mnemonic.</param>
        /// <returns>
        /// list of live data items
        /// </returns>
        List<LiveDataItem> GetEcuLiveItemsByMnemonic(Guid ecuId, string liveItemMnemonic);

        /// <summary>
        /// Gets the ECU Live Items.
        /// </summary>
        /// <param name="ecuId">The Ecu ID.</param>
        /// <returns>list of live items</returns>
        List<LiveDataItem> GetEcuLiveItems(Guid ecuId);

        /// <summary>
        /// Checks ECU service supported live items  to determine if  they are already configured on the database
        /// </summary>
        /// <param name="ecuId">The ECU identifier.</param>
        /// <returns>true, if service support PID configuration is available else false</returns>
        bool CheckEcuServiceSupportedLiveItems(Guid ecuId);

        /// <summary>
        /// Gets the service-support LIDs
        /// </summary>
        /// <param name="ecuId">The Ecu Id.</param>
        /// <param name="responseString">The Service Support.</param>
        /// <returns>an array of LIDs that are found to be present.</returns>
        List<LiveDataItem> GetEcuServiceSupportLiveItems(Guid ecuId, string responseString);

        /// <summary>
        /// Gets the service-support LIDs
        /// </summary>
        /// <param name="ecuId">The Ecu Id.</param>
        /// <param name="responseString">The Service Support.</param>
        /// <returns>an array of LIDs that are found to be present</returns>
        List<int> GetEcuServiceSupportLiveItemLIDs(Guid ecuId, string responseString);

        /// <summary>
        /// Gets the live data items in mode 01
        /// </summary>
        /// <param name="ecuId">The Ecu unique identifier.</param>
        /// <returns>list of live data items</returns>
        List<LiveDataItem> GetEOBD_LiveItems(Guid ecuId);

        /// <summary>
        /// Gets the digital display mappings.
        /// </summary>
        /// <param name="mapId">The map id.</param>
        /// <returns>a list of digital display mappings</returns>
        List<LiveDataMapping> GetDigitalDisplayMappings(int mapId);

        /// <summary>
        /// Gets the ecu information items.
        /// </summary>
        /// <param name="ecuId">The ECU id.</param>
        /// <returns>list of ecu info live data items</returns>
        List<LiveDataItem> GetEcuInfoItems(Guid ecuId);

        /// <summary>
        /// Gets the system types by ManufacturerMenuID.
        /// </summary>
        /// <param name="manufacturerMenuId">The manufacturer menu identifier.</param>
        /// <returns>A menu item data item for each system type available</returns>
        List<MenuItemData> GetSystemTypesByManufacturerMenuID(Guid manufacturerMenuId);

        /// <summary>
        /// Gets the system types by model menu identifier.
        /// </summary>
        /// <param name="modelMenuId">The model menu identifier.</param>
        /// <returns>A menu item data item for each system type available</returns>
        List<MenuItemData> GetSystemTypesByModelMenuID(Guid modelMenuId);

        /// <summary>
        /// Gets the ECUS by manufacturer identifier and system type mnemonic.
        /// </summary>
        /// <param name="manufacturerMenuID">The manufacturer menu identifier.</param>
        /// <param name="systemTypeTextMnemonic">The system type text mnemonic.</param>
        /// <returns>ecu data for each ecu available</returns>
        List<ECUData> GetECUSByManufacturerIDSystemTypeTextMnemonic(Guid manufacturerMenuID, string systemTypeTextMnemonic);

        /// <summary>
        /// Gets the ECUS by model menu identifier and system type mnemonic.
        /// </summary>
        /// <param name="modelMenuID">The model menu identifier.</param>
        /// <param name="systemTypeTextMnemonic">The system type text mnemonic.</param>
        /// <returns>ecu data for each ecu available</returns>
        List<ECUData> GetECUSByModelIDSystemTypeTextMnemonic(Guid modelMenuID, string systemTypeTextMnemonic);

        /// <summary>
        /// Gets the system selection menu item metadata by manufacturer.
        /// </summary>
        /// <param name="manufacturerMenuID">The manufacturer menu identifier.</param>
        /// <param name="systemTypeMnemonic">The system type mnemonic.</param>
        /// <returns>a key value pair containing menu item metadata by manufacturer</returns>
        List<KeyValuePair<string, string>> GetSystemSelectionMenuItemMetadataByManufacturer(Guid manufacturerMenuID, string systemTypeMnemonic);

        /// <summary>
        /// Gets the system selection menu item metadata by model.
        /// </summary>
        /// <param name="modelMenuID">The model menu identifier.</param>
        /// <param name="systemTypeMnemonic">The system type mnemonic.</param>
        /// <returns>a key value pair containing menu item metadata by model</returns>
        List<KeyValuePair<string, string>> GetSystemSelectionMenuItemMetadataByModel(Guid modelMenuID, string systemTypeMnemonic);

        /// <summary>
        /// Gets the system selection ECU metadata by manufacturer.
        /// </summary>
        /// <param name="manufacturerMenuID">The manufacturer menu identifier.</param>
        /// <param name="systemTypeMnemonic">The system type mnemonic.</param>
        /// <param name="ecuInstanceID">The ECU instance identifier.</param>
        /// <returns>
        /// a key value pair containing ecu metadata by manufacturer
        /// </returns>
        List<KeyValuePair<string, string>> GetSystemSelectionECUMetadataByManufacturer(Guid manufacturerMenuID, string systemTypeMnemonic, Guid ecuInstanceID);

        /// <summary>
        /// Gets the system selection ECU metadata by model.
        /// </summary>
        /// <param name="modelMenuID">The model menu identifier.</param>
        /// <param name="systemTypeMnemonic">The system type mnemonic.</param>
        /// <param name="ecuInstanceID">The ECU instance identifier.</param>
        /// <returns>a key value pair containing ecu metadata by model</returns>
        List<KeyValuePair<string, string>> GetSystemSelectionECUMetadataByModel(Guid modelMenuID, string systemTypeMnemonic, Guid ecuInstanceID);

        /// <summary>
        /// Gets the specific DTC for a given ECU Id.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <param name="dtcSig">The DTC signature.</param>
        /// <returns>
        /// The DTC
        /// </returns>
        DTCData GetDtc(Guid ecuId, string dtcSig);

        /// <summary>
        /// Gets the specific DTC for a given ECU Id.
        /// </summary>
        /// <param name="ecuId">The ECU ID.</param>
        /// <param name="variantId">The variant Id.</param>
        /// <param name="dtcSig">The DTC signature.</param>
        /// <returns>The DTC</returns>
        DTCData GetDtc(Guid ecuId, Guid variantId, string dtcSig);

        /// <summary>
        /// Gets the specific DTC for a given ECU Id.
        /// </summary>
        /// <param name="ecuId">The ECU ID.</param>
        /// <param name="dtc">The DTC signature.</param>
        /// <returns>The DTC.</returns>
        DTCData GetEcuDtc(Guid ecuId, string dtc);

        /// <summary>
        /// Gets the list of DTCs from a given ECU Id.
        /// </summary>
        /// <param name="ecuId">THe ECU id.</param>
        /// <param name="dtcSignatures">The dtc signatures.</param>
        /// <returns>
        /// The list of DTCs
        /// </returns>
        List<DTCData> GetEcuDtcList(Guid ecuId, List<string> dtcSignatures);

        /// <summary>
        /// Gets the variant specific DTC for a given ECU Id.
        /// </summary>
        /// <param name="variantId">The variant identifier.</param>
        /// <param name="dtc">The DTC signature.</param>
        /// <returns>
        /// The DTC.
        /// </returns>
        DTCData GetVariantDtc(Guid variantId, string dtc);

        /// <summary>
        /// Gets the e o b d DTC.
        /// </summary>
        /// <param name="ecuId">The ECU id.</param>
        /// <param name="dtcSig">The DTC signature.</param>
        /// <returns>The DTC</returns>
        DTCData GetEOBD_Dtc(Guid ecuId, string dtcSig);

        /// <summary>
        /// Gets all dtcs for a given ECU Id.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>
        /// A list of DTCs for a given ECU Id.
        /// </returns>
        List<DTCData> GetAllDtcs(Guid ecuId);

        /// <summary>
        /// Gets the e o b d DTC.
        /// </summary>
        /// <param name="dtc">The DTC signature.</param>
        /// <returns>The DTC</returns>
        DTCData GetEOBD_Dtc(string dtc);

        /// <summary>
        /// Gets the DTC definition list for the specific ECU instance.
        /// </summary>
        /// <param name="ecuId">The ECU Id.</param>
        /// <returns>a list of DTC items</returns>
        List<DTCData> GetEcuDtcs(Guid ecuId);

        /// <summary>
        /// Gets the variant DTC definition list for the specified variant instance.
        /// </summary>
        /// <param name="variantId">The variant identifier.</param>
        /// <returns>
        /// a list of DTC items
        /// </returns>
        List<DTCData> GetVariantDtcs(Guid variantId);

        /// <summary>
        /// Gets a list of OBD-II specific DTC items including 'pending' and 'current' items.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>a list of DTC items</returns>
        List<DTCData> GetAllEOBD_Dtcs(Guid ecuId);

        /// <summary>
        /// Gets a list of OBD-II specific DTC items.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>a list of DTC items</returns>
        List<DTCData> GetEOBDDtcs(Guid ecuId);

        /// <summary>
        /// Gets the DTC text.
        /// </summary>
        /// <param name="paramListId">The parameter list id.</param>
        /// <param name="paramValue">The parameter value.</param>
        /// <returns>the text object used in DTC handling</returns>
        TextData GetDtcParamText(Guid paramListId, string paramValue);

        /// <summary>
        /// Ecus the has DTCs.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>whether the ecu has dtcs</returns>
        bool EcuHasDtcs(Guid ecuId);

        /// <summary>
        /// Gets the initial autodetect step.
        /// </summary>
        /// <param name="ecuId">The ECU Id</param>
        /// <returns>
        /// The initial autodetect step for the specific ECU
        /// </returns>
        WakeupStep GetInitialAutodetectStep(Guid ecuId);

        /// <summary>
        /// Gets the autodetect step.
        /// </summary>
        /// <param name="autodetectStepID">The autodetect step unique identifier.</param>
        /// <returns>An <see cref="AutodetectStep"/> instance</returns>
        AutodetectStep GetAutodetectStep(Guid autodetectStepID);

        /// <summary>
        /// Gets the autodetect lookup table.
        /// </summary>
        /// <param name="lookupTableId">The lookup table identifier.</param>
        /// <returns>An <see cref="AutodetectLookupTable"/> instance.</returns>
        AutodetectLookupTable GetAutodetectLookupTable(Guid lookupTableId);

        /// <summary>
        /// Gets the autodetect wakeup configuration.
        /// </summary>
        /// <param name="autodetectWakeupStepId">The autodetect wakeup step unique identifier.</param>
        /// <returns>the data for a Config</returns>
        CommsFramework.Configurations.Configuration GetAutodetectWakeupConfiguration(Guid autodetectWakeupStepId);

        /// <summary>
        /// Gets the service along with the list of parameters for the configuration eg GetEcuInfo. 
        /// This service is then used to get raw data giving the identifiers for the required information.
        /// </summary>
        /// <param name="serviceClassId">The service class id.</param>
        /// <returns>the name of the service to run</returns>
        string GetService(Guid serviceClassId);

        /// <summary>
        /// Gets the autodetect services.
        /// </summary>
        /// <param name="autodetectWakeupStepId">The autodetect step identifier.</param>
        /// <returns>list of data in the form of Assembly and Class names for services to run</returns>
        List<AssemblyClassData> GetAutodetectServices(Guid autodetectWakeupStepId);

        /// <summary>
        /// Gets the autodetect protocol layer.
        /// </summary>
        /// <param name="autodetectWakeupStepId">The autodetect wakeup step unique identifier.</param>
        /// <returns>protocol class data</returns>
        AssemblyClassData GetAutodetectProtocolLayer(Guid autodetectWakeupStepId);

        /// <summary>
        /// Gets the autodetect physical layer.
        /// </summary>
        /// <param name="autodetectWakeupStepId">The autodetect wakeup step unique identifier.</param>
        /// <returns>the physical linl</returns>
        AssemblyClassData GetAutodetectPhysicalLayer(Guid autodetectWakeupStepId);

        /// <summary>
        /// Gets the ID from class name ID.
        /// </summary>
        /// <param name="classNameId">The class name identifier.</param>
        /// <returns>The ID</returns>
        int GetIDFromClassNameID(Guid classNameId);

        /// <summary>
        /// Gets the activation class.
        /// </summary>
        /// <param name="activationId">The activation identifier.</param>
        /// <returns>the activation class to use</returns>
        AssemblyClassData GetActivationClass(Guid activationId);

        /// <summary>
        /// Gets the top level list.
        /// </summary>
        /// <returns>the top level of the menu list the and associated metadata required to construct the menu</returns>
        MenuData GetTopLevelList();

        /// <summary>
        /// Gets the menu info for a menuId
        /// </summary>
        /// <param name="menuId">The menuId</param>
        /// <returns>the menu info including name, description etc. used to populate titles and other details</returns>
        MenuData GetMenuInfo(Guid menuId);

        /// <summary>
        /// Gets TecDoc Menu items for a given menu using the menu guid
        /// </summary>
        /// <param name="menuId">The menu guid</param>
        /// <returns>list of menu items</returns>
        List<MenuItemData> GetMenuItems(Guid menuId);

        /// <summary>
        /// Gets a menu items metadata
        /// Uses the menu item's GUID to get metadata such as TecDoc node identifiers
        ///  
        /// </summary>
        /// <param name="menuItemId">The menu item's GUID</param>
        /// <returns>list of key value pairs of metadata</returns>
        List<KeyValuePair<string, string>> GetMenuItemMetadata(Guid menuItemId);

        /// <summary>
        /// Gets menu items for the previously retrieved metadata specified in the key value pairs list
        /// </summary>
        /// <param name="menuMetadata">The menu metadata including key value pair of metadata identifying the specific menu container to return</param>
        /// <returns>a list of menu items</returns>
        List<MenuItemData> GetMenuItems(KeyValuePair<string, string> menuMetadata);

        /// <summary>
        /// Gets menu items for the previously retrieved metadata specified in the key value pairs list.
        /// Also retrieves the parent levels.
        /// </summary>
        /// <param name="menuMetadata">The menu metadata including key value pair of metadata identifying the specific menu container to return</param>
        /// <returns>a stack of menu item lists</returns>
        Stack<List<MenuItemData>> GetMenuItemsAndAllParentMenuItems(KeyValuePair<string, string> menuMetadata);

        /// <summary>
        /// Gets menu items for the menu container specified by a list of key value pair list
        /// Optionally includes the results from an AutoSearch service
        /// </summary>
        /// <param name="menuMetadata">The menu metadata including key value pair of metadata identifying the specific menu container to return</param>
        /// <param name="includeAutosearchItems">Bool value for indicating if Autosearch results should be included</param>
        /// <returns>a list of menu item lists</returns>
        List<Stack<MenuItemData>> GetMenuItems(KeyValuePair<string, string> menuMetadata, bool includeAutosearchItems);

        /// <summary>
        /// Get all the TecDoc Menu items with a specific DisplayGroup from a Node
        /// </summary>
        /// <param name="menuId">The parent menu to look in.</param>
        /// <param name="displayGroup">The display group to display.</param>
        /// <param name="menuLevels">Defines the required level node that is being requested</param>
        /// <returns>
        /// a list of menu items
        /// </returns>
        List<MenuItemData> GetGroupMenuItemsWeb(Guid menuId, int displayGroup, List<TecDocMenuConfigData> menuLevels);

        /// <summary>
        /// Get all the TecDoc Menu items with a specific DisplayGroup from a Node
        /// </summary>
        /// <param name="menuId">The parent menu to look in.</param>
        /// <param name="displayGroup">The display group to display.</param>
        /// <param name="menuLevels">Defines the required level node that is being requested</param>
        /// <returns>a list of menu items</returns>
        List<MenuItemData> GetGroupMenuItems(Guid menuId, int displayGroup, List<TecDocMenuConfigData> menuLevels);

        /// <summary>
        /// Gets group menu items.
        /// </summary>
        /// <param name="menuMetadata">The menu metadata including key,value pair of metadata identifying the specific menu container to return.</param>
        /// <param name="menuDisplayGroup">The selected display group</param>
        /// <param name="menuLevels">Defines the required level node that is being requested</param>
        /// <returns>
        /// a list of menu items
        /// </returns>
        Stack<List<MenuItemData>> GetGroupMenuItemsAndAllParentMenuItems(KeyValuePair<string, string> menuMetadata, int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels);

        /// <summary>
        /// Gets menu item cable information.
        /// </summary>
        /// <param name="menuItemId">The menu item id.</param>
        /// <returns>a list of cable diagram items related to diagnostic information</returns>
        List<CableItem> GetMenuItemCableInfo(Guid menuItemId);

        /// <summary>
        /// Gets the ECU guided routines.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>a list of guided routines</returns>
        List<GuidedRoutineDataItem> GetECUGuidedRoutines(Guid ecuId);

        /// <summary>
        /// Gets the content of the guided routine.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>a simple string with xml guided routines</returns>
        string GetGuidedRoutineContent(string filename);

        /// <summary>
        /// Gets the ECU ident item.
        /// </summary>
        /// <param name="ecuIdentItemId">The ecu ident item id.</param>
        /// <returns>the a single ecu ident item</returns>
        EcuIdentData GetEcuIdentItem(Guid ecuIdentItemId);

        /// <summary>
        /// Gets the ECU ident items.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>a list of ecu ident items</returns>
        List<EcuIdentData> GetEcuIdentItems(Guid ecuId);

        /// <summary>
        /// Gets the actuators by ecu GUID.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>list of actuator items</returns>
        List<ActuatorItem> GetActuatorsByEcuGuid(Guid ecuId);

        /// <summary>
        /// Gets the actuator item groups.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>ActuatorItemGroup </returns>
        List<ActuatorItemGroup> GetActuatorItemGroups(Guid ecuId);

        /// <summary>
        /// Gets the menu item connector location information.
        /// </summary>
        /// <param name="menuItemId">The menu item id.</param>
        /// <returns>a list of items containing the vehicle connector location on the vehicle</returns>
        List<ConnectorLocationItem> GetMenuItemConnectorLocationInfo(Guid menuItemId);

        /// <summary>
        /// Gets the ECU by ECU ID
        /// </summary>
        /// <param name="ecuId">The ECU Id.</param>
        /// <returns>the ECU data</returns>
        ECUData GetECU(Guid ecuId);

        /// <summary>
        /// Gets the ECUS from group id.
        /// </summary>
        /// <param name="groupdId">The group id.</param>
        /// <returns>a list of ECU instances</returns>
        List<ECUData> GetECUSFromGroupId(Guid groupdId);

        /// <summary>
        /// Gets the ECUS by ktype and engine code.
        /// </summary>
        /// <param name="kType">type of the k.</param>
        /// <param name="engineCode">The engine code.</param>
        /// <returns>a list of ECUs</returns>
        List<ECUData> GetEcusByKtypeAndEngineCode(string kType, string engineCode);

        /// <summary>
        /// Gets the ECU from mnemonics.
        /// </summary>
        /// <param name="ecuMnemonic">The ECU mnemonic.</param>
        /// <returns>an ECU data with an ECU id</returns>
        ECUData GetECUFromMnemonic(string ecuMnemonic);

        /// <summary>
        /// Gets the e o b d_ E cu.
        /// </summary>
        /// <returns>an ECU data with an ECU id</returns>
        ECUData GetEOBD_ECU();

        /// <summary>
        /// Gets the ecu variants.
        /// </summary>
        /// <param name="ecuId">The ECU id.</param>
        /// <returns>a list of ECU variants</returns>
        List<ECUVariantData> GetECUVariants(Guid ecuId);

        /// <summary>
        /// Gets the variant qualifiers.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <param name="variantId">The variant id.</param>
        /// <returns>
        /// a list of identification match groups
        /// </returns>
        List<IdentMatchGroup> GetVariantQualifiers(Guid ecuId, Guid variantId);

        /// <summary>
        /// Gets the configuration using the ecu id then looking up on ecu group id.
        /// </summary>
        /// <param name="ecuId">The ecuIndexId</param>
        /// <returns>
        /// The configuration.
        /// </returns>
        CommsFramework.Configurations.Configuration GetECUConfiguration(Guid ecuId);

        /// <summary>
        /// Gets the configuration value using the ecu id then looking up on ecu group id.
        /// </summary>
        /// <param name="ecuId">The ecuIndexId</param>
        /// <param name="configType">The configuration value to search for</param> 
        /// <param name="configParam">The configuration value where configType=configParam. configParam is null when configType is enough to uniquely identify the parameter.</param>
        /// <returns>
        /// The config value in String format.
        /// </returns>
        string GetECUConfigValue(Guid ecuId, string configType, string configParam);

        /// <summary>
        /// Gets the ECU services for a given ECU Id.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>a list of assembly class data</returns>
        List<AssemblyClassData> GetECUServices(Guid ecuId);

        /// <summary>
        /// Gets the ECU service for a specific ECU Id.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <param name="dllName">Name of the DLL.</param>
        /// <param name="nameSpace">The ecu service name space.</param>
        /// <returns>An assembly class data instance</returns>
        AssemblyClassData GetECUService(Guid ecuId, string dllName, string nameSpace);

        /// <summary>
        /// Gets the ECU group.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>An instance of </returns>
        EcuGroup GetEcuGroup(Guid ecuId);

        /// <summary>
        /// Gets the EcuGroup for an ECU Id.
        /// </summary>
        /// <param name="ecuId">The ECU ID</param>
        /// <returns>A single record <see cref="EcuGroupItem"/> containing the Physical Layer info</returns>
        EcuGroupItem GetPhysLayersFromEcuId(Guid ecuId);

        /// <summary>
        /// Gets all 3G ECU's  and their ECU groups from a menu item (specific data from the menu item required for 3G ecu's)
        /// </summary>
        /// <param name="menuItemId">The menu item unique identifier.</param>
        /// <returns>ECU and group information required for 3G ecu's</returns>
        List<EcuDataGroup> GetAll3GEcusAngGroupsFromMenuId(Guid menuItemId);

        /// <summary>
        /// Gets the physical layers a menu item.
        /// </summary>
        /// <param name="menuItemId">The menu item unique identifier.</param>
        /// <returns>A count of distinct physical layers</returns>
        int GetPhysicalLayersFromMenuItemId(Guid menuItemId);

        /// <summary>
        /// Gets the ecus.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>list of manufactuer groups and their ecus along with the ecu mnemonic, price and ecuid as a KVP</returns>
        Dictionary<string, Guid> GetEcus(Guid ecuId);

        /// <summary>
        /// Gets the mnemonic from ecu_id.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <returns>the mnemonic for the ecu</returns>
        string GetMnemonicFromECUId(Guid ecuId);

        /// <summary>
        /// Gets the ecu meta data.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <param name="ecuGroupId">The ecu group id.</param>
        /// <returns>a list of kvps with the ecu metadata for a specific ecu</returns>
        List<KeyValuePair<string, string>> GetEcuMetadata(Guid ecuId, Guid ecuGroupId);

        /// <summary>
        /// Gets the specific string for a menu item.
        /// </summary>
        /// <param name="mnemonic">The database mnemonic.</param>
        /// <param name="cultureCode">The culture code.</param>
        /// <returns>a localised string from the database</returns>
        string GetString(string mnemonic, string cultureCode);

        /// <summary>
        /// Gets list of lanugage codes supported by 3g application
        /// </summary>
        /// <returns>
        /// returns list of supported culture codes
        /// </returns>
        List<string> GetSupportedCultures();

        /// <summary>
        /// Gets the request message data
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <returns>A request message</returns>
        Message GetRequestData(Guid requestId);

        /// <summary>
        /// Gets the response message data including positive and negative responses
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <returns>a response message as a hex string</returns>
        string GetResponse(Guid requestId);

        /// <summary>
        /// Gets the child requests.
        /// </summary>
        /// <param name="parentRequestId">The parent request id.</param>
        /// <returns>A dictionary of request ids and their names</returns>
        Dictionary<int, string> GetChildRequests(Guid parentRequestId);

        /// <summary>
        /// Gets the force item information.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <param name="forceItemMnemonic">The force item mnemonic.</param>
        /// <returns>the mnemonic and guid plus name for usage in IO Control requests</returns>
        ForceData GetForceItem(Guid ecuId, string forceItemMnemonic);
    }
}
