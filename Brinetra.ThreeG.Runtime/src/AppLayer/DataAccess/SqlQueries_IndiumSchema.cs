/*
 * Supplies the SQL text that the data layer runs against one database schema. Each query is held
 * in a private static string and handed out through a read-only property of the ISqlQueries
 * contract, usually through the shared Instance. Callers bind the @-named parameters themselves,
 * and a few queries also carry $...$ tokens that have to be replaced with text before they can
 * run. ECU mnemonics are returned with an 'ECU_NAME_ABSTRACT_' prefix added in SQL, and the
 * mnemonic lookup strips the same prefix, so a value read out can be passed straight back in. A
 * group of methods assembles menu SQL for a configurable run of menu levels, and a TecDocMenu
 * setting, read once from the application config, picks between two forms of the cable and
 * connector-location queries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    /// <summary>
    /// All query strings are static, so every instance shares the same text; the only per-instance
    /// state is the cached TecDocMenu setting. The virtual properties, such as the DTC queries, the
    /// service-support live-item queries and the autodetect lookup table, are the points where a
    /// derived class can substitute its own SQL while inheriting the rest.
    /// </summary>
    public class SqlQueries_IndiumSchema : ISqlQueries
    {
        /// <summary>
        /// Created by the static initializer when the type is first used and returned by Instance,
        /// so code that goes through Instance shares one object and therefore one cached TecDocMenu
        /// reading.
        /// </summary>
        private static readonly SqlQueries_IndiumSchema instance = new SqlQueries_IndiumSchema();

        /// <summary>
        /// Looks up one ECU by its GUID key and returns both the GUID and the integer PK_ID as
        /// IntId; several other queries, such as the actuator list, are keyed by that integer
        /// instead. The LEFT joins keep the ECU row when it has no type or no name text, leaving
        /// EcuTypeMnemonic or TextMnemonic null. For a stored mnemonic 'ABS1' the EcuMnemonic
        /// column comes back as 'ECU_NAME_ABSTRACT_ABS1'.
        /// </summary>
        private static readonly string GET_ECU = @"-- GetECU --
SELECT e.PK_EcuID as PK_EcuID,e.PK_ID as IntId, et.Mnemonic as EcuTypeMnemonic, t.Mnemonic as TextMnemonic, 'ECU_NAME_ABSTRACT_' || e.Mnemonic as EcuMnemonic
FROM Ecu e 
LEFT OUTER JOIN EcuType et ON et.PK_ID = e.FK_EcuType_Id
LEFT JOIN [Text] t ON e.FK_NameText_Id = t.PK_TextId
WHERE e.PK_EcuID = @EcuId";

        private static readonly string GET_INT_ID_FROM_ECU_GUID = @"-- GetIntIDFromECUGuid --
SELECT PK_ID
FROM Ecu
WHERE PK_EcuID = @EcuId";

        /// <summary>
        /// Same columns as GET_ECU, but matched on the mnemonic. REPLACE strips the
        /// 'ECU_NAME_ABSTRACT_' prefix from the parameter, so both 'ECU_NAME_ABSTRACT_ABS1' and
        /// 'ABS1' find the ECU stored as 'ABS1'. REPLACE removes every occurrence of that text, not
        /// only a leading one.
        /// </summary>
        private static readonly string GET_ECU_FROM_MNEMONIC = @"-- GetECUFromMnemonic --
SELECT e.PK_EcuID as PK_EcuID,e.PK_ID as IntId, et.Mnemonic as EcuTypeMnemonic, t.Mnemonic as TextMnemonic, 'ECU_NAME_ABSTRACT_' || e.Mnemonic as EcuMnemonic
FROM Ecu e 
LEFT OUTER JOIN EcuType et ON et.PK_ID = e.FK_EcuType_Id
LEFT JOIN [Text] t ON e.FK_NameText_Id = t.PK_TextId
WHERE e.Mnemonic = REPLACE(@EcuMnemonic, 'ECU_NAME_ABSTRACT_', '')";

        private static readonly string GET_ECUS_FROM_GROUP_ID = @"-- GetEcusFromGroupId --
SELECT e.PK_EcuID as PK_EcuID, NULL EcuTypeMnemonic, t.Mnemonic as TextMnemonic, 'ECU_NAME_ABSTRACT_' || e.Mnemonic as EcuMnemonic
FROM Ecu e
INNER JOIN MenuItemECU mie ON e.PK_EcuID =  mie.FK_Ecu_Id
LEFT JOIN [Text] t ON e.FK_NameText_Id = t.PK_TextId
WHERE mie.FK_MenuItem_Id = @GroupId and e.IsPlaceholder = 0
ORDER BY mie.Priority, 'ECU_NAME_ABSTRACT_' || e.Mnemonic";

        private static readonly string GET_ECU_GROUP = @"-- GetEcuGroup --
SELECT eg.Mnemonic, e.PK_EcuId AS FK_Ecu_Id, Priority 
FROM EcuGroup eg
INNER JOIN EcuGroupItem egi ON eg.PK_ID = egi.FK_EcuGroup_Id 
INNER JOIN Ecu e ON egi.FK_Ecu_Id = e.Pk_Id 
WHERE PK_EcuGroupID = @Id";

        private static readonly string GET_ALL_3G_ECUS_FROM_MENU_ID = @"select distinct
e.PK_EcuID as PK_EcuID, 
e.PK_ID as IntId, 
'HEALTHCHECK_' || et.Mnemonic as EcuTypeMnemonic,
t.Mnemonic AS TextMnemonic,
'ECU_NAME_ABSTRACT_' || e.Mnemonic as EcuMnemonic,
egis.Priority,
egis.PhysicalLayers as [3GEcuMnemonicPhysicalLayers],
egis.Protocols as [3GEcuMnemonicProtocols],
e.IsAutodetect as IsAutodetect
from
(
select distinct egi.FK_Ecu_Id,egi.Priority,MenuItemLevel10.PhysicalLayers,MenuItemLevel10.Protocols
from
		  MenuItem AS MenuItemLevel1 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.PK_MenuItemId = MenuItemLevel2.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.PK_MenuItemId = MenuItemLevel3.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.PK_MenuItemId = MenuItemLevel4.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.PK_MenuItemId = MenuItemLevel5.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.PK_MenuItemId = MenuItemLevel6.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.PK_MenuItemId = MenuItemLevel7.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.PK_MenuItemId = MenuItemLevel8.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.PK_MenuItemId = MenuItemLevel9.FK_Parent_Id LEFT OUTER JOIN          
          SystemGroup 
          ON MenuItemLevel9.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId 
          OR MenuItemLevel8.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId 
          OR MenuItemLevel7.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId 
          OR MenuItemLevel6.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId 
          OR MenuItemLevel5.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId 
          OR MenuItemLevel4.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId 
          OR MenuItemLevel3.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId 
          OR MenuItemLevel2.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId 
          OR MenuItemLevel1.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId 
          LEFT OUTER JOIN
          MenuItem MenuItemLevel10 ON SystemGroup.PK_SystemGroupId = MenuItemLevel10.FK_ParentSystemGroup_Id 
 LEFT OUTER JOIN
		  MenuItemEcu egi ON MenuItemLevel10.PK_MenuItemID = egi.FK_MenuItem_Id
where MenuItemLevel1.PK_MenuItemID = @MenuItemId
union
select distinct egi.FK_Ecu_Id,egi.Priority,MenuItemLevel10.PhysicalLayers,MenuItemLevel10.Protocols
from SystemGroup INNER JOIN
MenuItem MenuItemLevel10 ON SystemGroup.PK_SystemGroupId = MenuItemLevel10.FK_ParentSystemGroup_Id LEFT OUTER JOIN
MenuItemEcu egi ON MenuItemLevel10.PK_MenuItemID = egi.FK_MenuItem_Id
where MenuItemLevel10.PK_MenuItemID = @MenuItemId
) as egis
left join Ecu e on e.PK_EcuID = egis.FK_Ecu_Id
left join EcuType et on et.PK_ID = e.FK_EcuType_Id
LEFT JOIN Text t on e.FK_NameText_Id = t.PK_TextID
where PK_EcuID is not null and e.Mnemonic not like 'ECU_H8_%' and e.IsPlaceholder = 0
order by Priority, 'HEALTHCHECK_' || et.Mnemonic, 'ECU_NAME_ABSTRACT_' || e.Mnemonic";

        private static readonly string GET_PHYSICAL_LAYERS_FROM_MENU_ITEM_ID = @"-- GetPhysicalLayerFromMenuItemId --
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
as Protocols
from
		  MenuItem AS MenuItemLevel1 LEFT OUTER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.PK_MenuItemId = MenuItemLevel2.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.PK_MenuItemId = MenuItemLevel3.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.PK_MenuItemId = MenuItemLevel4.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.PK_MenuItemId = MenuItemLevel5.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.PK_MenuItemId = MenuItemLevel6.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.PK_MenuItemId = MenuItemLevel7.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.PK_MenuItemId = MenuItemLevel8.FK_Parent_Id LEFT OUTER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.PK_MenuItemId = MenuItemLevel9.FK_Parent_Id 
where MenuItemLevel1.PK_MenuItemID = @MenuItemId";

        /// <summary>
        /// Returns the ECU's GUID and its mnemonic without the 'ECU_NAME_ABSTRACT_' prefix, with
        /// both layer columns fixed at 0. An ECU whose mnemonic matches 'ECU_H8_%' yields no row,
        /// the same exclusion GET_ALL_3G_ECUS_FROM_MENU_ID applies.
        /// </summary>
        private static readonly string GET_PHYS_LAYERS_FROM_ECU_ID = @"-- GetPhysLayersFromEcuId --
SELECT e.PK_EcuID as PK_EcuID, e.Mnemonic as EcuMnemonic, 0 as [3GEcuMnemonicPhysicalLayers], 0 as [3GEcuMnemonicProtocols]
FROM Ecu e
WHERE e.PK_EcuID = @EcuId
AND e.Mnemonic NOT Like 'ECU_H8_%'";

        private static readonly string GET_ECU_VARIANT = @"-- GetEcuVariant --
SELECT Mnemonic FROM Ecu WHERE PK_EcuID = @VariantId";

        private static readonly string GET_ECU_VARIANTS = @"Not Supported";

        private static readonly string GET_VARIANT_QUALIFIERS = @"-- GetVariantQualifiers --
SELECT q.PK_QualifierID, q.QualifierGroup, qt.Mnemonic, q.DataPos, q.DataValue 
FROM Ecu e
INNER JOIN EcuInstanceQualifier evq ON e.PK_ID = evq.FK_Ecu_Id
INNER JOIN Qualifier q ON evq.FK_Qualifier_Id = q.PK_QualifierID 
INNER JOIN QualifierTest qt ON q.FK_QualifierTest_Id = qt.PK_QualifierTestID 
WHERE e.PK_EcuID = @VariantId ";

        private static readonly string GET_ECU_CONFIGURATION = @"-- GetECUConfiguration --
SELECT 'CurrentDefault' AS [Type], cp.Name AS [Param], cv.Value
FROM EcuConfigValue ecv 
INNER JOIN ConfigValue cv ON ecv.FK_ConfigValue_Id = cv.PK_ID 
INNER JOIN ConfigParam cp ON cv.FK_ConfigParam_Id = cp.PK_ID 
WHERE ecv.FK_Ecu_Id = @EcuId
AND cv.Value IS NOT NULL";

        private static readonly string GET_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST = @"-- GetEcuServiceSupportLiveItemList --
SELECT Mnemonic, Value, LEN(Mnemonic) AS Len, LEN(Mnemonic) - LEN(REPLACE(Mnemonic, '?', '')) AS Wildcards
FROM EcuSupportedLiveItem
WHERE FK_Ecu_Id = @EcuId
    AND Value IS NOT NULL
    AND @Len BETWEEN LEN(RTRIM(REPLACE(Mnemonic, '?', ' '))) AND LEN(Mnemonic)
    AND @Mnemonic LIKE REPLACE(RTRIM(REPLACE(Mnemonic, '?', ' ')), ' ', '_') || '%'
ORDER BY Wildcards, REPLACE(Mnemonic, '?', 'Z')";

        private static readonly string CHECK_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST =
            @"-- CheckEcuServiceSupportLiveItemList --
SELECT COUNT(*) AS COUNTER
FROM EcuSupportedLiveItem
WHERE FK_Ecu_Id = @EcuId
    ";

        private static readonly string GET_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST_FROM_CONFIG = @"-- GetEcuServiceSupportLiveItemListFromConfig --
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
            AND @Mnemonic LIKE REPLACE(RTRIM(REPLACE(REPLACE(NAME, 'ServiceSupportLiveItemsISO_', ''), '?', ' ')), ' ', '_') || '%'
            )
        OR (
            @Len + 29 BETWEEN LEN(RTRIM(REPLACE(NAME, '?', ' ')))
                AND LEN(NAME)
            AND @Mnemonic LIKE REPLACE(RTRIM(REPLACE(REPLACE(REPLACE(NAME, 'ServiceSupportLiveItemsISO_', ''), '_1', ''), '?', ' ')), ' ', '_') || '%'
            )
        )
ORDER BY Wildcards
    ,REPLACE(NAME, '?', 'Z')";

        private static readonly string GET_ECU_CONFIG_VALUE = @"-- GetECUConfigValue --
SELECT cv.Value 
FROM EcuConfigValue ecv 
INNER JOIN ConfigValue cv ON ecv.FK_ConfigValue_Id = cv.PK_ID 
INNER JOIN ConfigParam cp ON cv.FK_ConfigParam_Id = cp.PK_ID 
WHERE ecv.FK_Ecu_Id = @EcuId
AND cp.Name = @Param";

        private static readonly string GET_ECU_SERVICES = @"-- GetECUServices --
SELECT rc.DLLName AS ServiceDLL, rc.Namespace AS ServiceNameSpace, rc.Class AS ServiceClass 
FROM EcuCommsClass ecc
INNER JOIN ReflectedClass rc ON rc.PK_ReflectedClassID = ecc.FK_ClassName_ID
WHERE ecc.FK_Ecu_Id = @EcuID";

        private static readonly string GET_SLAVE_ECUS = @"SELECT es.PK_EcuId, 'ECU_NAME_ABSTRACT_' || es.Mnemonic as Mnemonic, el.IsDefault FROM EcuLink el
INNER JOIN Ecu es ON es.PK_EcuId = el.FK_SlaveEcu_Id
INNER JOIN Ecu em ON em.PK_EcuId = el.FK_MasterEcu_Id
WHERE em.PK_EcuID=@EcuID";

        /// <summary>
        /// Returns the mnemonic with the 'ECU_NAME_ABSTRACT_' prefix, in the same form as GET_ECU's
        /// EcuMnemonic.
        /// </summary>
        private static readonly string GET_MNEMONIC_FROM_ECU_ID =
            @"/* GetMnemonicFromECUId */
SELECT 'ECU_NAME_ABSTRACT_' || Mnemonic as Mnemonic FROM Ecu WHERE PK_EcuId = @EcuId";

        private static readonly string GET_ECU_METADATA =
            @"/* GetEcuMetadata */
SELECT MetadataKey.MetadataKeyName, EcuMetadata.Value
FROM EcuMetadata 
INNER JOIN MetadataKey ON EcuMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
INNER JOIN MenuItemEcu eg ON eg.PK_MenuItemEcuID=EcuMetadata.FK_MenuItemEcu_ID 
WHERE eg.FK_MenuItem_Id = @EcuGroupId
AND  eg.FK_Ecu_id = @EcuId";

        private const string GET_ECU_GUID_FROM_INT = @"-- GetEcuGuidFromInt --
SELECT PK_EcuID
FROM ECU
WHERE PK_ID=@EcuId";

        private static readonly string GET_REQUEST_DATA = @"-- GetRequestData --
SELECT Address FROM Request WHERE PK_RequestID = @RequestId";

        private const string GET_RESPONSE_DATA = @"-- GetResponseData --
SELECT Response FROM Request WHERE PK_RequestID = @RequestId";

        /// <summary>
        /// Returns every menu item whose menu type is described as 'TopLevel', with its key renamed
        /// to PK_MenuListID.
        /// </summary>
        private static readonly string GET_TOP_LEVEL_MENU_LIST =
            @"/* GetTopLevelMenuList */
                SELECT mi.PK_MenuItemID as PK_MenuListID, mi.Mnemonic 
                FROM MenuItem mi
                INNER JOIN MenuType mt ON mi.FK_MenuType_Id = mt.PK_ID
                WHERE mt.MenuTypeDescription = 'TopLevel'";

        private static readonly string GET_MENU_INFO_BY_MENU_ID_WITHOUT_MANUFACTURER =
            @"-- GetMenuInfoByMenuId --
SELECT PK_MenuItemID as PK_MenuListID, Mnemonic FROM MenuItem
WHERE PK_MenuItemID = @MenuId 
UNION 
SELECT FK_SystemGroup_Id as PK_MenuListID, Mnemonic FROM MenuItem
WHERE FK_SystemGroup_Id = @MenuId";

        private static readonly string GET_MENU_ITEMS =
            @"/* GetMenuItems*/
SELECT msl.PK_MenuItemId as PK_MenuItemID, msl.DisplayOrder, 0 as PhysicalLayers, 0 as Protocols,
CASE 
WHEN msl.FK_SystemGroup_Id IS NOT NULL THEN msl.FK_SystemGroup_Id  
WHEN msl.FK_ParentSystemGroup_Id IS NOT NULL THEN NULL  
ELSE msl.PK_MenuItemId  
END AS FK_MenuSubList_Id 
, CASE  
WHEN msl.FK_ParentSystemGroup_Id IS NOT NULL THEN msl.PK_MenuItemId  
ELSE NULL  
END AS FK_EcuGroup_Id,
msl.Mnemonic, msl.FK_Parent_ID AS FK_MenuList_ID
FROM MenuItem msl 
WHERE msl.ThreeGDataType < 4
AND (msl.FK_Parent_ID=@MenuId
OR msl.FK_ParentSystemGroup_Id=@MenuId)
ORDER BY msl.DisplayOrder";

        private static readonly string GET_MENU_ITEM_METADATA =
            @"/* GetMenuItemMetadata */
SELECT MetadataKey.MetadataKeyName, MenuItemMetadata.Value
FROM MenuItemMetadata 
INNER JOIN MetadataKey ON MenuItemMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
INNER JOIN MenuItem ON MenuItemMetadata.FK_MenuItem_Id = MenuItem.FK_Parent_Id
WHERE MenuItem.PK_MenuItemId = @MenuItemId";

        private static readonly string GET_MENU_ITEMS_BY_METADATA =
            @"-- GetMenuItemsByMetadata --
-- may require correction?
SELECT mi.PK_MenuItemID, mi.DisplayOrder,mi.PK_MenuItemID as FK_MenuSubList_ID, 
mie.FK_MenuItem_ID as FK_EcuGroup_Id, mi.Mnemonic, mi.FK_Parent_Id AS FK_MenuList_Id
FROM MenuItem mi
INNER JOIN MenuItemMetadata mimd ON mi.PK_MenuItemID = mimd.FK_MenuItem_Id
LEFT OUTER JOIN MetadataKey mdk ON mimd.FK_MetadataKey_Id = mdk.PK_ID
LEFT OUTER JOIN MenuItemEcu mie ON mi.PK_MenuItemId=mie.FK_MenuItem_Id
WHERE mimd.Value = @MetadataValue 
AND mdk.MetadataKeyName = @MetadataKey
ORDER BY mi.DisplayOrder";

        private static readonly string GET_MENU_ITEM_PARENT_ITEM =
            @"-- GetMenuItemParentItem --
-- may require correction?
SELECT mi.PK_MenuItemID, mi.DisplayOrder, cast(null as uniqueidentifier) as FK_ItemText_Id,
cast(null as nvarchar) as Text, mi.Mnemonic AS TextMnemonic, cast(null as uniqueidentifier) as FK_ItemHelpText_Id,
mi.PK_MenuItemId as FK_MenuSubList_ID,
mie.FK_MenuItem_Id as FK_EcuGroup_Id, mi.Mnemonic, mi.FK_Parent_Id AS FK_MenuList_Id  
FROM MenuItem mi 
LEFT OUTER JOIN MenuItemEcu mie ON mi.PK_MenuItemId=mie.FK_MenuItem_Id
WHERE mi.PK_MenuItemID = @ListId 
ORDER BY mi.DisplayOrder";

        #region Query Constants

        /// <summary>
        /// Set on the first read of TecDocMenu, whether or not the config read succeeds, so the
        /// config file is consulted at most once per instance.
        /// </summary>
        private bool _readTecDocMenuValue = false;
        /// <summary>
        /// Cached TecDocMenu result; it stays false when the setting is missing or cannot be
        /// converted.
        /// </summary>
        private bool _tecDocMenu = false;

        #endregion

        /// <summary>
        /// Fetches one live item by its GUID together with its request address and scaling class.
        /// The inner join on Request drops a live item that has no request. FK_Scaling_Id is
        /// reduced to 1 or NULL as a presence flag, while the scaling class itself comes back as
        /// ScalingDLL, ScalingNameSpace and ScalingClass.
        /// </summary>
        private static readonly string GET_LIVE_ITEM = @"-- GetLiveItem --
SELECT lii.PK_LiveItemID AS LiveItemId, lii.Mnemonic,lii.HelpTextMnemonic, lii.UnitTextMnemonic,
lii.FK_Request_Id, OverrideTX, OverrideRX, lii.LidArrayPosition, lii.LidBitPosition, lii.DataPos, 
lii.DataSize, lii.DataMask, lii.isDigital, lii.isInterpolated, lii.isString, lii.isSigned,
lii.isLittleEndian, lii.SimpleScale, lii.SimpleOffset, lii.ThreeGDataType,
CASE WHEN lii.FK_Scaling_Id IS NULL THEN NULL ELSE 1 END AS FK_Scaling_Id,
lii.MinValue, lii.MaxValue, lii.DecimalPlaces, r.Address,r.PK_RequestId AS PK_RequestID,
rc.DLLName AS ScalingDLL, rc.Namespace AS ScalingNameSpace, rc.Class AS ScalingClass,
lii.FK_liveItemMap_Id AS LiveItemMapId, lii.ObdDongleLiveItemType as ObdDongleLiveItemType
FROM LiveItem AS lii
INNER JOIN Request AS r ON lii.FK_Request_Id = r.PK_RequestID
LEFT JOIN ReflectedClass rc ON lii.FK_Scaling_Id = rc.PK_ReflectedClassID
WHERE lii.PK_LiveItemID =  @LiveItemId;";

        private static readonly string GET_LIVE_ITEM_GROUPS = @"-- GetLiveItemGroups --
SELECT lg.Mnemonic AS TextMnemonic,
lg.PK_LiveGroupID AS GroupId, lgi.FK_LiveItem_Id AS LiveItemId
FROM LiveGroup AS lg 
INNER JOIN LiveGroupItem AS lgi ON lg.PK_LiveGroupID = lgi.FK_LiveGroup_Id
WHERE lg.FK_Ecu_Id = @ecuId";

        private static readonly string GET_ECU_LIVE_ITEM_BY_MNEMONIC = @"-- GetEcuLiveItemByMnemonic --
SELECT lii.PK_LiveItemID AS LiveItemId, lii.Mnemonic,lii.HelpTextMnemonic,  lii.UnitTextMnemonic,
OverrideTX, OverrideRX, lii.LidArrayPosition, lii.LidBitPosition, lii.DataPos, 
lii.DataSize, lii.DataMask, lii.isDigital, lii.isInterpolated, lii.isString, lii.isSigned,
lii.isLittleEndian, lii.SimpleScale, lii.SimpleOffset, lii.ThreeGDataType,
CASE WHEN lii.FK_Scaling_Id IS NULL THEN NULL ELSE 1 END AS FK_Scaling_Id, 
lii.MinValue, lii.MaxValue, lii.DecimalPlaces, r.Address, r.PK_RequestId,
rc.DLLName AS ScalingDLL, rc.Namespace AS ScalingNameSpace, rc.Class AS ScalingClass,
lii.FK_liveItemMap_Id AS LiveItemMapId, lii.ObdDongleLiveItemType as ObdDongleLiveItemType
FROM Ecu e
INNER JOIN LiveSetItem lsi ON lsi.LiveSetId = e.LiveSetId
INNER JOIN LiveItem lii  ON lii.PK_ID = lsi.LiveItemId
INNER JOIN Request AS r ON lii.FK_Request_Id = r.PK_RequestID
LEFT JOIN ReflectedClass rc ON lii.FK_Scaling_Id = rc.PK_ReflectedClassID
WHERE e.PK_EcuID = @FK_Ecu_Id
AND lii.Mnemonic = @Mnemonic";

        private static readonly string GET_ECU_LIVE_ITEMS = @"-- GetEcuLiveItems --
SELECT li.PK_LiveItemID AS LiveItemId, li.Mnemonic AS Mnemonic,li.HelpTextMnemonic,  li.UnitTextMnemonic, PK_RequestId, OverrideTX, OverrideRX, LidArrayPosition,
LidBitPosition, DataPos, DataSize, DataMask, isDigital,isInterpolated, isString, isSigned, isLittleEndian, SimpleScale, SimpleOffset,  ThreeGDataType,
CASE WHEN FK_Scaling_Id IS NULL THEN NULL ELSE 1 END AS FK_Scaling_Id,
 MinValue, MaxValue, Decimalplaces, r.Address,
rc.DLLName AS ScalingDLL, rc.Namespace AS ScalingNameSpace, rc.Class AS ScalingClass,
li.FK_liveItemMap_Id AS LiveItemMapId , li.OBDDongleLiveItemType as OBDDongleLiveItemType
FROM Ecu e
INNER JOIN LiveSetItem lsi ON lsi.LiveSetId = e.LiveSetId
INNER JOIN LiveItem li  ON li.PK_ID = lsi.LiveItemId
INNER JOIN Request r ON li.FK_Request_Id = r.PK_RequestID
LEFT JOIN ReflectedClass rc ON li.FK_Scaling_Id = rc.PK_ReflectedClassID
WHERE e.PK_EcuID = @EcuId";

        /// <summary>
        /// Like GET_ECU_LIVE_ITEMS but limited to live items whose LidArrayPosition is in the list
        /// that replaces the $LIDS$ token, ordered by mnemonic. As stored, IN ($LIDS$) is not valid
        /// SQL, so the token has to be swapped for a comma-separated list of values before
        /// execution; an empty replacement would leave IN () behind.
        /// </summary>
        private static readonly string GET_ECU_SERVICE_SUPPORT_LIVE_ITEMS = @"SELECT li.PK_LiveItemID AS LiveItemId, 
       li.Mnemonic, 
       li.HelpTextMnemonic, 
       li.UnitTextMnemonic, 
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
       ThreeGDataType,
       CASE 
           WHEN FK_Scaling_Id IS NULL THEN NULL 
           ELSE 1 
       END AS FK_Scaling_Id, 
       MinValue, 
       MaxValue, 
       Decimalplaces, 
       r.Address, 
       rc.DLLName AS ScalingDLL, 
       rc.Namespace AS ScalingNameSpace, 
       rc.Class AS ScalingClass, 
       li.FK_liveItemMap_Id AS LiveItemMapId, 
       li.OBDDongleLiveItemType as OBDDongleLiveItemType 
    FROM Ecu e 
       INNER JOIN LiveSetItem lsi ON lsi.LiveSetId = e.LiveSetId 
       INNER JOIN LiveItem li  ON li.PK_ID = lsi.LiveItemId 
       INNER JOIN Request r ON li.FK_Request_Id = r.PK_RequestID 
       LEFT JOIN ReflectedClass rc ON li.FK_Scaling_Id = rc.PK_ReflectedClassID 
    WHERE e.PK_EcuId = @EcuId
       AND LidArrayPosition IN ($LIDS$) 
    ORDER BY li.Mnemonic";

        private static readonly string GET_DIGITAL_DISPLAY_MAPPINGS = @"-- GetDigitalDisplayMappings --
SELECT ldm.MinValue, ldm.MaxValue, ldm.DisplayOrder, ldm.IsDefault, ldm.MapValue, ldm.TextMnemonic
FROM LiveDisplayMap ldm
WHERE ldm.FK_LiveItemMap_Id = @MapID 
ORDER BY ldm.DisplayOrder";

#pragma warning disable 169
        [Obsolete]
        private static readonly string GET_ECU_FORCE_ITEM = @"-- GetEcuForceItem --
SELECT *
FROM Ecu 
WHERE PK_EcuID = NULL";
#pragma warning restore 169

        private static readonly string GET_ECU_FORCE_ITEM_BY_MNEMONIC = @"-- GetEcuForceItemByMnemonic --
SELECT *
FROM Ecu 
WHERE PK_EcuID = NULL";

        private static readonly string GET_ECU_FORCE_ITEMS = @"-- GetEcuForceItems --
SELECT *
FROM Ecu 
WHERE PK_EcuID = NULL";

        private static readonly string GET_FORCE_DIGITAL_DISPLAY_MAPPINGS = @"-- GetForceDigitalDisplayMappings --
SELECT *
FROM Ecu 
WHERE PK_EcuID = NULL";

        private static readonly string GET_ACTIVATION_CLASS = @"-- GetActivationClass --
SELECT d.Name AS DLL, n.Name AS NameSpace, c.Name AS Class
FROM Activation a
INNER JOIN ClassName c ON a.FK_ClassName_Id = c.PK_ClassNameID
INNER JOIN Namespace n ON c.FK_Namespace_Id = n.PK_NamespaceID
INNER JOIN DLLName d   ON n.FK_DLLName_ID = d.PK_DLLNameId
WHERE @ActivationId = PK_ActivationID";

        private static readonly string GET_ACTUATORS_BY_ECU = @"--GET_ACTUATORS_BY_ECU--
    SELECT DISTINCT
    ai.ActArrayPosition as ActArrayPosition, 
    ai.ActBitPosition as ActBitPosition, 
    ai.DataLength as DataLength,
    ActuatorItemPreRoutines.FK_ActuatorItem_Id  as PreRoutineGuid, 
    ActuatorItemPostRoutines.FK_ActuatorItem_Id as PostRoutineGuid,
    ai.DataPosition as DataPosition,
    ai.DefaultForceValue as DefaultForceValue,
    ai.PreActuatorDefaultForceValue as PreActuatorDefaultForceValue,
    ai.PostActuatorDefaultForceValue as PostActuatorDefaultForceValue,
    ReflectedClass.Class as ActuatorClassName,
    ReflectedClass.Namespace as ActuatorNamespaceName,
    ReflectedClass.DLLName as ActuatorDLLName,
    ai.FK_ActItemMap_Id as ActuatorItemMapGuid,
    rq.PK_RequestID as RequestGuid,
    ai.ForceCount as ForceCount,
    ai.IsDigital as IsDigital,
    ai.IsExclusive as IsExclusive, 
    ai.Mask as Mask, 
    ai.Offset as Offset, 
    ai.PK_ActuatorItemID as id,
    ai.PayloadLength as PayloadLength,
    rq.Address as RequestData,
    rq.Mnemonic as RequestMnemonic,
    rq.Response as RequestResponse,
    ai.Scale as Scale,
    ai.ControlType as ControlType,
    ai.Timeout as Timeout,
    ai.Mnemonic as AbstractMnemonic,
    PostActHelpText.Mnemonic as PostHelpTextMnemonic, 
    ai.Mnemonic as Mnemonic,
    ai.MinValue as MinValue, 
    ai.MaxValue as MaxValue,
    UnitText.Mnemonic as UnitTextMnemonic, 
    ai.PK_ActuatorItemID as PK_ActuatorAbstractID,
    HelpText.Mnemonic as HelpTextMnemonic,
    PreActHelpText.Mnemonic as PreActuatorHelpTextMnemonic,
    PostActHelpText.Mnemonic as PostActuatorHelpTextMnemonic,
    ag.Mnemonic as ActuatorDisplayGroupMnemonic,  
    ai.ActuatorRoutineGroup as ActuatorRoutineGroup,
    ai.OBDDongleActuatorItemType as OBDDongleActuatorItemType
FROM EcuActuatorItem eiaii 
    INNER JOIN ECU on eiaii.FK_Ecu_Id = Ecu.PK_EcuID    
    INNER JOIN ActuatorItem ai On eiaii.FK_ActuatorItem_Id = ai.PK_ActuatorItemID
    LEFT OUTER JOIN Request rq On ai.FK_Request_Id = rq. PK_RequestID
    LEFT OUTER JOIN ActuatorGroupItem agi On agi.FK_ActuatorItem_Id = ai.PK_ActuatorItemID
    LEFT OUTER JOIN ActuatorGroup ag On ag.PK_ActuatorGroupID = agi.FK_ActuatorGroup_Id
    LEFT OUTER JOIN Text HelpText
        On HelpText.PK_TextID = FK_HelpText_Id
    LEFT OUTER JOIN Text PreActHelpText 
        On PreActHelpText.PK_TextID = FK_PreActHelpText_Id
    LEFT OUTER JOIN Text PostActHelpText 
        On PostActHelpText.PK_TextID = FK_PostActHelpText_Id
    LEFT OUTER JOIN Text UnitText 
        On UnitText.PK_TextID = FK_UnitText_Id
    LEFT OUTER JOIN ActuatorItemPreRoutines ON ActuatorItemPreRoutines.FK_ActuatorItem_Id = ai.PK_ActuatorItemID
    LEFT OUTER JOIN ActuatorItemPostRoutines ON ActuatorItemPostRoutines.FK_ActuatorItem_Id = ai.PK_ActuatorItemID
    Left OUTER JOIN ReflectedClass on ReflectedClass.PK_ReflectedClassID= ai.FK_ActuatorClassName_Id
WHERE ECU.PK_ID = @EcuIntID";

        private static readonly string GET_ACTUATOR_ITEM_GROUPS = @"SELECT lg.Mnemonic AS TextMnemonic, 
lg.PK_ActuatorGroupID AS GroupId, 
lg.Mnemonic, 
agi.FK_ActuatorItem_Id AS ActuatorItemId
FROM         ActuatorGroup AS lg 
INNER JOIN ActuatorGroupItem AS agi ON lg.PK_ActuatorGroupID = agi.FK_ActuatorGroup_Id 
WHERE  lg.FK_Ecu_Id = @ecuId";

        private static readonly string GET_PRE_ROUTINES_BY_ACTUATOR = @"Select Distinct ActuatorRoutineID as ActuatorRoutineID, FK_ActuatorItem_Id as PrePostRoutineAbstractGuid, 
fn.FunctionName as FunctionName, Class as ClassName, Namespace as NamespaceName,  DllName as DLLName,
PK_LiveItemID as FK_LiveItemAbstract_Id, PK_LiveItemID as ActuatorDataItemGuid, Description as Description, BytePosition as BytePosition,
DataLength as DataLength, Mask as Mask, Scale as Scale, Offset as Offset, ExpectedValueMin as ExpectedValueMin,
ExpectedValueMax as ExpectedValueMax, RoutineOrder as RoutineOrder,  RoutineDelay as RoutineDelay, 
rq.PK_RequestID as RequestGuid, Address as RequestData, rq.Mnemonic as RequestMnemonic, Response as RequestResponse, 
PayloadLength as PayloadLength
From ActuatorItemPreRoutines 
Inner Join ActuatorPrePostRoutines on ActuatorItemPreRoutines.FK_ActuatorPrePostRoutines_Id = ActuatorPrePostRoutines.PK_ActuatorPrePostRoutinesID
LEFT OUTER JOIN LiveItem on ActuatorPrePostRoutines.FK_LiveItem_Id = LiveItem.PK_LiveItemID
Left Outer Join Request rq 
On rq.PK_RequestID = ActuatorPrePostRoutines.FK_Request_Id
Left Outer Join FunctionName fn
On fn.PK_FunctionNameID = FK_FunctionName_Id
Left Outer Join ReflectedClass on ReflectedClass.PK_ReflectedClassID = fn.FK_ClassName_Id
where ActuatorItemPreRoutines.FK_ActuatorItem_Id = @ActuatorPrePostRoutinesAbstractID";

        /// <summary>
        /// Mirror of GET_PRE_ROUTINES_BY_ACTUATOR over ActuatorItemPostRoutines. There is no ORDER
        /// BY, so RoutineOrder is the only ordering information in the result.
        /// </summary>
        private static readonly string GET_POST_ROUTINES_BY_ACTUATOR = @"Select Distinct ActuatorRoutineID as ActuatorRoutineID, FK_ActuatorItem_Id as PrePostRoutineAbstractGuid, 
fn.FunctionName as FunctionName, Class as ClassName, Namespace as NamespaceName,  DllName as DLLName,
PK_LiveItemID as FK_LiveItemAbstract_Id, PK_LiveItemID as ActuatorDataItemGuid, Description as Description, BytePosition as BytePosition,
DataLength as DataLength, Mask as Mask, Scale as Scale, Offset as Offset, ExpectedValueMin as ExpectedValueMin,
ExpectedValueMax as ExpectedValueMax, RoutineOrder as RoutineOrder,  RoutineDelay as RoutineDelay, 
rq.PK_RequestID as RequestGuid, Address as RequestData, rq.Mnemonic as RequestMnemonic, Response as RequestResponse, 
PayloadLength as PayloadLength
From ActuatorItemPostRoutines 
Inner Join ActuatorPrePostRoutines on ActuatorItemPostRoutines.FK_ActuatorPrePostRoutines_Id = ActuatorPrePostRoutines.PK_ActuatorPrePostRoutinesID
LEFT OUTER JOIN LiveItem on ActuatorPrePostRoutines.FK_LiveItem_Id = LiveItem.PK_LiveItemID
Left Outer Join Request rq 
On rq.PK_RequestID = ActuatorPrePostRoutines.FK_Request_Id
Left Outer Join FunctionName fn
On fn.PK_FunctionNameID = FK_FunctionName_Id
Left Outer Join ReflectedClass on ReflectedClass.PK_ReflectedClassID = fn.FK_ClassName_Id
where ActuatorItemPostRoutines.FK_ActuatorItem_Id=  @ActuatorPrePostRoutinesAbstractID";

        /// <summary>
        /// Pairs the actuator's pre- and post-routine ids. The two link tables are joined
        /// independently, so the rows form a cross product: an actuator with 2 pre-routines and 3
        /// post-routines yields 6 rows, and one with neither gives a single row with both ids null.
        /// </summary>
        private static readonly string GET_PRE_POST_ROUTINE_BY_ACTUATOR = @"
Select Distinct ActuatorItem.PK_ActuatorItemID as PK_ActuatorAbstractID, 
PreRoutines.ActuatorRoutineID as PreRoutineID ,
PostRoutines.ActuatorRoutineID   as PostRoutineID
from ActuatorItem 
left outer join ActuatorItemPostRoutines
on ActuatorItem.PK_ActuatorItemID =  ActuatorItemPostRoutines.FK_ActuatorItem_Id
left outer join ActuatorItemPreRoutines
on ActuatorItem.PK_ActuatorItemID =  ActuatorItemPreRoutines.FK_ActuatorItem_Id
left outer join ActuatorPrePostRoutines PreRoutines 
on ActuatorItemPreRoutines.FK_ActuatorPrePostRoutines_Id = PreRoutines.PK_ActuatorPrePostRoutinesID
left outer join ActuatorPrePostRoutines PostRoutines 
on ActuatorItemPostRoutines.FK_ActuatorPrePostRoutines_Id = PostRoutines.PK_ActuatorPrePostRoutinesID
where ActuatorItem.PK_ActuatorItemID = @ActuatorID 
";

		private static readonly string GET_DISPLAY_MAP_DATA = 
            @"SELECT 
    adm.PK_ActuatorDigitalMapID as id, 
    rq.PK_RequestID as RequestGuid, 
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
    tidt.Text as DisplayText,
    adm.FK_Text_Id as DisplayTextGuid, 
    adm.Mnemonic as Mnemonic
FROM ActuatorDigitalItem adi
INNER JOIN ActuatorDigitalMap adm
    ON adm.FK_ActuatorDigitalItem_Id = adi.PK_ActuatorDigitalItemID
LEFT OUTER JOIN Text tidt
    ON tidt.PK_TextID = adm.FK_Text_Id
LEFT OUTER JOIN Request rq
    ON rq.PK_RequestID = adm.FK_Request_Id
WHERE adi.PK_ActuatorDigitalItemID = @ActuatorItemMapID";

        #region Diagnostic Trouble Codes (DTCs)

        private static readonly string ECU_HAS_DTCS = @"SELECT COUNT(*) as DtcCount
FROM        (
    SELECT E.DtcSetId ,dii.PK_ID AS DtcItemId
    FROM EcuVersion E 
    INNER JOIN (
        SELECT DISTINCT EDS.FK_Ecu_Id, DSI.FK_DtcItem_Id AS FK_DtcItem_Id
        FROM EcuDtcSet EDS
        INNER JOIN DtcSet DS ON DS.Id = EDS.FK_DtcSet_Id
        INNER JOIN DtcSetItem DSI on DSI.FK_DtcSet_Id = DS.Id
    ) AS EcuDtcItems ON EcuDtcItems.FK_Ecu_Id = E.PK_EcuID
    INNER JOIN DtcItem dii ON dii.PK_DtcItemID = EcuDtcItems.FK_DtcItem_Id) AS dsi
INNER JOIN  Ecu e ON dsi.DtcSetId = e.DtcSetId
AND         e.PK_EcuID= @EcuId";

        private static readonly string GET_ECU_DTC_LIST =
            @"SELECT    PK_DtcItemID AS DtcId, DtcSignature, DtcDisplayed, isBitEncoded, BytePosition, 
                BitPosition, OverrideTX, OverrideRX, TextMnemonic, FK_PresetTypeText_Id, tityp.Mnemonic as PresetTypeMnemonic,
                FK_PresetStatusText_Id, tists.Mnemonic as PresetStatusMnemonic,
                FK_DtcTypeScaling_Id, FK_DtcStatusScaling_Id, FK_Request_Id
FROM        DtcItem dii
INNER JOIN  (
    SELECT E.DtcSetId ,dii.PK_ID AS DtcItemId
    FROM EcuVersion E 
    INNER JOIN (
        SELECT DISTINCT EDS.FK_Ecu_Id, DSI.FK_DtcItem_Id AS FK_DtcItem_Id
        FROM EcuDtcSet EDS
        INNER JOIN DtcSet DS ON DS.Id = EDS.FK_DtcSet_Id
        INNER JOIN DtcSetItem DSI on DSI.FK_DtcSet_Id = DS.Id
    ) AS EcuDtcItems ON EcuDtcItems.FK_Ecu_Id = E.PK_EcuID
    INNER JOIN DtcItem dii ON dii.PK_DtcItemID = EcuDtcItems.FK_DtcItem_Id) AS dsi ON dii.PK_ID = dsi.DtcItemId 
INNER JOIN  Ecu e ON dsi.DtcSetId = e.DtcSetId
LEFT JOIN   Text tityp on dii.FK_PresetTypeText_Id = tityp.PK_TextID
LEFT JOIN   Text tists on dii.FK_PresetStatusText_Id = tists.PK_TextID
WHERE       e.PK_EcuID = @EcuId
        AND         $DTC_LIST$";

        private static readonly string GET_ECU_DTC = @"-- GET_ECU_DTC--
SELECT      PK_DtcItemID AS DtcId, DtcSignature, DtcDisplayed, isBitEncoded, BytePosition, 
                BitPosition, OverrideTX, OverrideRX, TextMnemonic, FK_PresetTypeText_Id, tityp.Mnemonic as PresetTypeMnemonic,
                FK_PresetStatusText_Id, tists.Mnemonic as PresetStatusMnemonic,
                FK_DtcTypeScaling_Id, FK_DtcStatusScaling_Id, FK_Request_Id
FROM        DtcItem dii
INNER JOIN  (
    SELECT E.DtcSetId ,dii.PK_ID AS DtcItemId
    FROM EcuVersion E 
    INNER JOIN (
        SELECT DISTINCT EDS.FK_Ecu_Id, DSI.FK_DtcItem_Id AS FK_DtcItem_Id
        FROM EcuDtcSet EDS
        INNER JOIN DtcSet DS ON DS.Id = EDS.FK_DtcSet_Id
        INNER JOIN DtcSetItem DSI on DSI.FK_DtcSet_Id = DS.Id
    ) AS EcuDtcItems ON EcuDtcItems.FK_Ecu_Id = E.PK_EcuID
    INNER JOIN DtcItem dii ON dii.PK_DtcItemID = EcuDtcItems.FK_DtcItem_Id) AS dsi ON dii.PK_ID = dsi.DtcItemId 
INNER JOIN  Ecu e ON dsi.DtcSetId = e.DtcSetId
LEFT JOIN   Text tityp on dii.FK_PresetTypeText_Id = tityp.PK_TextID
LEFT JOIN   Text tists on dii.FK_PresetStatusText_Id = tists.PK_TextID
WHERE       e.PK_EcuID = @EcuId
AND         DtcSignature = @dtc";

        private static readonly string GET_VARIANT_DTC = @"";

        private static readonly string GET_ECU_DTCS = @"-- INDIUM GetEcuDtcs --
SELECT      PK_DtcItemID AS DtcId, 
            d.DtcSignature, 
            d.DtcDisplayed, 
            d.isBitEncoded,
            d.BytePosition, 
            d.BitPosition,
            OverrideTX,
            OverrideRX, 
            d.TextMnemonic AS TextMnemonic, 
            FK_PresetTypeText_Id, 
            tityp.Mnemonic as PresetTypeMnemonic,
            FK_PresetStatusText_Id,
            tists.Mnemonic as PresetStatusMnemonic,
            d.FK_DtcTypeScaling_Id,
            d.FK_DtcStatusScaling_Id,
            FK_Request_Id
FROM        DtcItem d
INNER JOIN  (
    SELECT E.DtcSetId ,dii.PK_ID AS DtcItemId
    FROM EcuVersion E 
    INNER JOIN (
        SELECT DISTINCT EDS.FK_Ecu_Id, DSI.FK_DtcItem_Id AS FK_DtcItem_Id
        FROM EcuDtcSet EDS
        INNER JOIN DtcSet DS ON DS.Id = EDS.FK_DtcSet_Id
        INNER JOIN DtcSetItem DSI on DSI.FK_DtcSet_Id = DS.Id
    ) AS EcuDtcItems ON EcuDtcItems.FK_Ecu_Id = E.PK_EcuID
    INNER JOIN DtcItem dii ON dii.PK_DtcItemID = EcuDtcItems.FK_DtcItem_Id) AS dsi ON d.PK_ID = dsi.DtcItemId 
INNER JOIN  Ecu e ON dsi.DtcSetId = e.DtcSetId
LEFT JOIN   Text tityp on d.FK_PresetTypeText_Id = tityp.PK_TextID
LEFT JOIN   Text tists on d.FK_PresetStatusText_Id = tists.PK_TextID
WHERE       e.PK_EcuID = @EcuId";

        private static readonly string GET_VARIANT_DTCS = @"";

        private static readonly string GET_DTC_PARAM_TEXT = @"-- GetDtcParamText --
SELECT      i.FK_Text_Id AS FK_Text_Id, ti.Text AS Text, ti.Mnemonic AS TextMnemonic 
FROM        DtcParamList l
INNER JOIN  DtcParamItem i ON l.PK_DtcParamListID = i.FK_DtcParamList_Id
INNER JOIN  Text ti ON i.FK_Text_Id = ti.PK_TextId
WHERE       l.PK_DtcParamListID = @ParamListId AND i.Value = @ParamValue";

        #endregion

        #region EcuIdentItems

        private static readonly string GET_ECU_IDENT_ITEMS = @"/* GetEcuIdentItems */
SELECT eii.FK_Ecu_Id AS EcuId, PK_InformationItemID AS EcuIdentItemId, ii.Mnemonic,
FK_Request_Id, VehicleInfoDataType, 
DataPos, DataSize,DataMask,DataOrder,isLittleEndian,isUnsolicited,Address 
FROM InformationItem ii
INNER JOIN EcuInformationItem eii ON eii.FK_InformationItem_Id = ii.PK_InformationItemID
INNER JOIN Request r ON ii.FK_Request_Id = r.PK_RequestID
WHERE eii.FK_Ecu_Id = @FK_Ecu
ORDER BY ii.Mnemonic, DataOrder";

        #endregion

        #region Cable/Connector

        private static readonly string GET_CABLE_INFO_BY_MENU_ITEM_ID = @"-- GetMenuItemCableInfo --
SELECT DISTINCT Cable.CableName, Cable.CablePicture, Cable.CableDescriptionText AS CableDescriptionMnemonic, Cable.ConnectorDescriptionText AS ConnectorDescriptionMnemonic
FROM MenuItemCable
INNER JOIN Cable ON MenuItemCable.FK_Cable_Id = Cable.PK_CableID
INNER JOIN MenuItem mi ON mi.PK_MenuItemId=MenuItemCable.FK_MenuItem_Id
WHERE mi.PK_MenuItemId = @menuItemId";

        private static readonly string GET_CABLE_INFO_BY_MENU_ITEM_ID_TECDOC = @"-- GetMenuItemCableInfo2 --
SELECT DISTINCT Cable.CableName
    ,Cable.CablePicture
    ,Cable.CableDescriptionText AS CableDescriptionMnemonic
    ,Cable.ConnectorDescriptionText AS ConnectorDescriptionMnemonic
FROM MenuItemCable
INNER JOIN Cable ON MenuItemCable.FK_Cable_Id = Cable.PK_CableID
WHERE MenuItemCable.FK_MenuItem_Id IN (
        SELECT @menuItemId
        UNION
        SELECT PK_MenuItemID
        FROM MenuItem
        WHERE FK_Parent_Id = @menuItemId
        UNION
        SELECT PK_MenuItemID
        FROM MenuItem
        WHERE FK_Parent_Id IN (
                SELECT PK_MenuItemID
                FROM MenuItem
                WHERE FK_Parent_Id = @menuItemId
                )
        UNION
        SELECT PK_MenuItemID
        FROM MenuItem
        WHERE FK_ParentSystemGroup_Id = (
                SELECT FK_SystemGroup_Id
                FROM MenuItem
                WHERE PK_MenuItemID = @menuItemId
                )
        )
";

        private static readonly string GET_CONNECTOR_LOCATION_INFO_BY_MENU_ITEM_ID = @"-- GetMenuItemConnectorLocationInfo --
SELECT DISTINCT       FK_LocationDescription_Id, Text AS LocationDescriptionText, Text.Mnemonic AS LocationDescriptionMnemonic, ImageName
FROM         MenuItemConnectorLocation INNER JOIN
                      ConnectorLocation ON MenuItemConnectorLocation.FK_ConnectorLocation_Id = ConnectorLocation.PK_ConnectorLocationID INNER JOIN
Text ON ConnectorLocation.FK_LocationDescription_Id = Text.PK_TextId 
WHERE     (MenuItemConnectorLocation.FK_MenuItem_Id = @menuItemId)";

        /// <summary>
        /// Covers the same item set as GET_CABLE_INFO_BY_MENU_ITEM_ID_TECDOC. The description
        /// mnemonic comes from ConnectorLocation itself and no LocationDescriptionText column is
        /// returned, unlike GET_CONNECTOR_LOCATION_INFO_BY_MENU_ITEM_ID.
        /// </summary>
        private static readonly string GET_CONNECTOR_LOCATION_INFO_BY_MENU_ITEM_ID_TECDOC = @"-- GetMenuItemConnectorLocationInfo2 --
SELECT DISTINCT FK_LocationDescription_Id
    ,ConnectorLocation.Mnemonic AS LocationDescriptionMnemonic
    ,ConnectorLocation.ImageName
FROM MenuItemConnectorLocation
INNER JOIN ConnectorLocation ON MenuItemConnectorLocation.FK_ConnectorLocation_Id = ConnectorLocation.PK_ConnectorLocationID
WHERE MenuItemConnectorLocation.FK_MenuItem_Id IN (
        SELECT @menuItemId
        UNION
        SELECT PK_MenuItemID
        FROM MenuItem
        WHERE FK_Parent_Id = @menuItemId
        UNION
        SELECT PK_MenuItemID
        FROM MenuItem
        WHERE FK_Parent_Id IN (
                SELECT PK_MenuItemID
                FROM MenuItem
                WHERE FK_Parent_Id = @menuItemId
                )
        UNION
        SELECT PK_MenuItemID
        FROM MenuItem
        WHERE FK_ParentSystemGroup_Id = (
                SELECT FK_SystemGroup_Id
                FROM MenuItem
                WHERE PK_MenuItemID = @menuItemId
                )
        )
";

        #endregion

        #region Autodetect

        private static readonly string GET_INITIAL_AUTODETECT_STEP = @"-- GetInitialAutodetectStep --
SELECT PK_AutodetectStepID
FROM AutodetectStep 
INNER JOIN AutodetectWakeUpStepInfo ON AutodetectStep.PK_AutodetectStepID = AutodetectWakeUpStepInfo.FK_AutodetectStep_Id
WHERE AutodetectStep.FK_Ecu_Id = @EcuId
AND isInitialStep = 1";

        private static readonly string GET_AUTODETECT_WAKEUP_STEP = @"-- GetAutodetectWakeupStep --
SELECT PK_AutodetectStepID, AutodetectStep.Mnemonic AS Mnemonic, DisplayTextMnemonic, FK_Ecu_Id AS PK_EcuId, 
FK_FailureNextStep_Id, FK_FailureEcu_ID, PK_AutodetectStepID AS PK_AutodetectWakeUpStepInfoID, plc.PK_ReflectedClassID AS  FK_PhysicalLayerClassName_Id,
pc.PK_ReflectedClassID AS FK_ProtocolClassName_Id, sc.PK_ReflectedClassID AS FK_ServiceClassName_Id, FK_SuccessNextStep_Id, FK_SuccessEcu_Id, FailureTextMnemonic,IsInitialStep
FROM AutodetectStep 
INNER JOIN AutodetectWakeUpStepInfo ON AutodetectStep.PK_AutodetectStepID = AutodetectWakeUpStepInfo.FK_AutodetectStep_Id
LEFT OUTER JOIN ReflectedClass plc ON plc.PK_ReflectedClassID=FK_PhysicalLayerClass_Id 
LEFT OUTER JOIN ReflectedClass pc ON pc.PK_ReflectedClassID=FK_ProtocolClass_Id 
LEFT OUTER JOIN ReflectedClass sc ON sc.PK_ReflectedClassID=FK_ServiceClass_Id 
WHERE AutodetectStep.PK_AutodetectStepID = @autodetectStepID";

        /// <summary>
        /// Loads one command step. FK_AutodetectLookupTable_Id is the step id itself, which is what
        /// GET_AUTODETECT_LOOKUP_TABLE compares with FK_AutodetectStep_Id.
        /// </summary>
        private static readonly string GET_AUTODETECT_COMMAND_STEP = @"-- GetAutodetectCommandStep --
SELECT PK_AutodetectStepID, AutodetectStep.Mnemonic AS Mnemonic, DisplayTextMnemonic,
FK_Ecu_Id AS PK_EcuId, FK_FailureNextStep_Id, FK_FailureEcu_Id,
PK_AutodetectStepID AS PK_AutodetectCommandStepInfoID, UseUnsolicited, UseKeyBytes, RequestBytes,
BytePosition,PK_AutodetectStepID AS FK_AutodetectLookupTable_Id,FailureTextMnemonic
FROM AutodetectStep 
INNER JOIN AutodetectCommandStepInfo ON AutodetectStep.PK_AutodetectStepID = AutodetectCommandStepInfo.FK_AutodetectStep_Id
WHERE AutodetectStep.PK_AutodetectStepID = @autodetectStepID";

        /// <summary>
        /// Loads one user-input step; as with the command step, its lookup table id is the step id.
        /// </summary>
        private static readonly string GET_AUTODETECT_USER_INPUT_STEP = @"-- GetAutodetectUserInputStep --
SELECT PK_AutodetectStepID,AutodetectStep.Mnemonic AS Mnemonic, DisplayTextMnemonic, FK_Ecu_ID AS PK_EcuId, FK_FailureNextStep_Id, FK_FailureEcu_Id,
PK_AutodetectStepID AS PK_AutodetectUserInputStepInfoID,PK_AutodetectStepID AS FK_AutodetectLookupTable_Id,FailureTextMnemonic
FROM AutodetectStep 
INNER JOIN AutodetectUserInputStepInfo ON AutodetectStep.PK_AutodetectStepID=AutodetectUserInputStepInfo.FK_AutodetectStep_Id
WHERE AutodetectStep.PK_AutodetectStepID = @autodetectStepID";

        private static readonly string GET_AUTODETECT_LOOKUP_TABLE = @"-- GetAutodetectLookupTable --
SELECT COALESCE(t.Text, ald.ResponseCommand) AS ResponseData, FK_NextStep_Id, FK_Ecu_Id AS PK_EcuId
FROM AutodetectLookupData ald
INNER JOIN AutodetectLookupTable alt ON alt.FK_AutodetectLookupData_ID = ald.PK_AutodetectLookupDataID
LEFT JOIN Text t ON t.PK_TextId = ald.FK_OptionText_Id 
WHERE FK_AutodetectStep_Id = @lookupTableId
ORDER BY LEN(ald.ResponseCommand) DESC, t.Text";
        
        private static readonly string GET_AUTODETECT_WAKEUP_CONFIGURATION = @"-- GetAutodetectWakeupConfiguration --
SELECT 'CurrentDefault' AS [Type], cp.Name AS [Param], cv.Value
FROM AutodetectWakeupEcuConfig awec
INNER JOIN ConfigValue cv ON awec.FK_ConfigValue_Id = cv.PK_ID 
INNER JOIN ConfigParam cp ON cv.FK_ConfigParam_Id = cp.PK_ID 
WHERE awec.FK_AutodetectWakeupStepInfo_Id = @autodetectWakeupStepId";

        /// <summary>
        /// Returns the classes the wakeup step names as protocol, physical layer or service class.
        /// The OR join gives one row per matching class, so up to three rows, and fewer when a
        /// reference is null or two references name the same class.
        /// </summary>
        private static readonly string GET_AUTODETECT_SERVICES = @"-- GetAutodetectServices --
SELECT rc.DllName AS ServiceDLL, rc.Namespace AS ServiceNameSpace, rc.Class AS ServiceClass 
FROM AutodetectWakeUpStepInfo aws INNER JOIN ReflectedClass rc 
ON rc.PK_ReflectedClassID = aws.FK_ProtocolClass_Id 
OR rc.PK_ReflectedClassID = aws.FK_PhysicalLayerClass_Id 
OR rc.PK_ReflectedClassID = aws.FK_ServiceClass_Id
WHERE aws.FK_AutodetectStep_ID = @autodetectWakeupStepId";

        private static readonly string GET_SERVICE = @"--GetService--
SELECT Class as ServiceName
FROM ReflectedClass
WHERE PK_ReflectedClassID = @serviceClassId";

        /// <summary>
        /// Protocol class of a wakeup step; GET_AUTODETECT_PHYSICAL_LAYER does the same lookup
        /// through FK_PhysicalLayerClass_Id. Both give no row when the reference is null, because
        /// the join is inner.
        /// </summary>
        private static readonly string GET_AUTODETECT_PROTOCOL_LAYER = @"-- GetAutodetectProtocolLayer --
SELECT rc.DllName AS DLL, rc.Namespace AS NameSpace, rc.Class AS ClassName 
FROM AutodetectWakeUpStepInfo aws INNER JOIN ReflectedClass rc 
ON rc.PK_ReflectedClassID = aws.FK_ProtocolClass_Id 
WHERE aws.FK_AutodetectStep_ID = @autodetectWakeupStepId";

        private static readonly string GET_AUTODETECT_PHYSICAL_LAYER = @"-- GetAutodetectPhysicalLayer --
SELECT rc.DllName AS DLL, rc.Namespace AS NameSpace, rc.Class AS ClassName 
FROM AutodetectWakeUpStepInfo aws INNER JOIN ReflectedClass rc 
ON rc.PK_ReflectedClassID = aws.FK_PhysicalLayerClass_Id 
WHERE aws.FK_AutodetectStep_ID = @autodetectWakeupStepId";

        #endregion

        #region Guided Routines

        private static readonly string GET_ECU_GUIDED_ROUTINES = @"-- GetEcuGuidedRoutines --
SELECT TitleMnemonic AS TitleTextMnemonic,DescriptionMnemonic AS DescTextMnemonic,Filename, RoutineOrder
FROM EcuGuidedRoutine 
INNER JOIN GuidedRoutine ON EcuGuidedRoutine.FK_GuidedRoutine_Id = GuidedRoutine.PK_GuidedRoutineID
INNER JOIN Ecu e ON e.PK_EcuID=EcuGuidedRoutine.FK_Ecu_id AND e.PK_EcuId = @EcuId";

        private static readonly string GET_GUIDED_ROUTINE = @"-- GetGuidedRoutine --
SELECT XML
FROM GuidedRoutine
WHERE [Filename] = @filename AND XML IS NOT NULL";

        #endregion Guided Routines

        #region System Selection

        private static readonly string GET_SYSTEMSELECTION_TYPES_MANUFACTURER =
            @"SELECT  DISTINCT MenuItemLevel10.Mnemonic AS Mnemonic,
        '00000000-0000-0000-0000-000000000000' AS PK_MenuItemID,
        1 AS DisplayOrder,
        MenuItemLevel10.Mnemonic AS MenuMnemonic,
        MenuItemLevel10.Mnemonic AS TextMnemonic,
         '00000000-0000-0000-0000-000000000000' AS FK_ItemHelpText_Id,
         '00000000-0000-0000-0000-000000000000' AS FK_MenuSubList_Id,
         'FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF' AS FK_EcuGroup_Id
FROM	MenuItem AS MenuItemLevel1 INNER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.PK_MenuItemId = MenuItemLevel2.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.PK_MenuItemId = MenuItemLevel3.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.PK_MenuItemId = MenuItemLevel4.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.PK_MenuItemId = MenuItemLevel5.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.PK_MenuItemId = MenuItemLevel6.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.PK_MenuItemId = MenuItemLevel7.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.PK_MenuItemId = MenuItemLevel8.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.PK_MenuItemId = MenuItemLevel9.FK_Parent_Id INNER JOIN
          SystemGroup ON MenuItemLevel9.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId INNER JOIN
          MenuItem AS MenuItemLevel10 ON SystemGroup.PK_SystemGroupId = MenuItemLevel10.FK_ParentSystemGroup_Id 
          WHERE MenuItemLevel1.PK_MenuItemID = @menuID
ORDER BY MenuItemLevel10.Mnemonic";

        private static readonly string GET_SYSTEMSELECTION_TYPES_MODEL = @"SELECT  DISTINCT MenuItemLevel10.Mnemonic AS Mnemonic,
        '00000000-0000-0000-0000-000000000000' AS PK_MenuItemID,
        MenuItemLevel10.DisplayOrder AS DisplayOrder,
        MenuItemLevel10.Mnemonic as TextMnemonic,
        '00000000-0000-0000-0000-000000000000'  AS FK_ItemHelpText_Id,
        '00000000-0000-0000-0000-000000000000' AS FK_MenuSubList_Id,
        'FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF' AS FK_EcuGroup_Id
FROM	MenuItem AS MenuItemLevel3 INNER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.PK_MenuItemId = MenuItemLevel4.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.PK_MenuItemId = MenuItemLevel5.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.PK_MenuItemId = MenuItemLevel6.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.PK_MenuItemId = MenuItemLevel7.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.PK_MenuItemId = MenuItemLevel8.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.PK_MenuItemId = MenuItemLevel9.FK_Parent_Id INNER JOIN
          SystemGroup ON MenuItemLevel9.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId INNER JOIN
          MenuItem AS MenuItemLevel10 ON SystemGroup.PK_SystemGroupId = MenuItemLevel10.FK_ParentSystemGroup_Id
WHERE MenuItemLevel3.PK_MenuItemID = @menuID
ORDER BY MenuItemLevel10.DisplayOrder, MenuItemLevel10.Mnemonic";

        private static readonly string GET_SYSTEMSELECTION_ECUS_MANUFACTURER =
            @"SELECT DISTINCT Ecu.PK_EcuID AS PK_EcuID,
        EcuType.Mnemonic AS EcuTypeMnemonic,
        NULL AS FK_SupplierText_Id,
        t.Mnemonic AS TextMnemonic,
        Ecu.Mnemonic AS EcuMnemonic,
        mie.[Priority]
FROM	MenuItem AS MenuItemLevel1 
INNER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.PK_MenuItemId = MenuItemLevel2.FK_Parent_Id 
INNER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.PK_MenuItemId = MenuItemLevel3.FK_Parent_Id 
INNER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.PK_MenuItemId = MenuItemLevel4.FK_Parent_Id 
INNER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.PK_MenuItemId = MenuItemLevel5.FK_Parent_Id 
INNER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.PK_MenuItemId = MenuItemLevel6.FK_Parent_Id 
INNER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.PK_MenuItemId = MenuItemLevel7.FK_Parent_Id 
INNER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.PK_MenuItemId = MenuItemLevel8.FK_Parent_Id 
INNER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.PK_MenuItemId = MenuItemLevel9.FK_Parent_Id 
INNER JOIN
          SystemGroup ON MenuItemLevel9.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId 
INNER JOIN
          MenuItem AS MenuItemLevel10 ON SystemGroup.PK_SystemGroupId = MenuItemLevel10.FK_ParentSystemGroup_Id
INNER JOIN
MenuItemEcu mie ON MenuItemLevel10.PK_MenuItemID = mie.FK_MenuItem_Id
INNER JOIN Ecu ON mie.FK_Ecu_Id = Ecu.PK_EcuId
INNER JOIN EcuType ON Ecu.FK_EcuType_Id = EcuType.PK_ID
LEFT JOIN Text t ON Ecu.FK_NameText_Id = t.PK_TextID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic
AND MenuItemLevel1.PK_MenuItemID =  @menuID
ORDER BY mie.[Priority]";

        /// <summary>
        /// Model form of the system-type ECU list, starting at level 3; ties in Priority are broken
        /// by TextMnemonic.
        /// </summary>
        private static readonly string GET_SYSTEMSELECTION_ECUS_MODEL =
            @"SELECT  DISTINCT Ecu.PK_EcuID AS PK_EcuID,
        EcuType.Mnemonic AS EcuTypeMnemonic,
        t.Mnemonic AS TextMnemonic,
        Ecu.Mnemonic AS EcuMnemonic,
        mie.[Priority]
FROM	 MenuItem  AS MenuItemLevel3 INNER JOIN
         MenuItem AS MenuItemLevel4 ON MenuItemLevel3.PK_MenuItemId = MenuItemLevel4.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.PK_MenuItemId = MenuItemLevel5.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.PK_MenuItemId = MenuItemLevel6.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.PK_MenuItemId = MenuItemLevel7.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.PK_MenuItemId = MenuItemLevel8.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.PK_MenuItemId = MenuItemLevel9.FK_Parent_Id INNER JOIN
          SystemGroup ON MenuItemLevel9.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId INNER JOIN
          MenuItem AS MenuItemLevel10 ON SystemGroup.PK_SystemGroupId = MenuItemLevel10.FK_ParentSystemGroup_Id INNER JOIN
          MenuItemEcu mie ON MenuItemLevel10.PK_MenuItemID = mie.FK_MenuItem_Id INNER JOIN
          Ecu ON mie.FK_Ecu_Id = Ecu.PK_EcuID INNER JOIN
          EcuType ON Ecu.FK_EcuType_Id = EcuType.PK_ID
          LEFT JOIN Text t ON Ecu.FK_NameText_Id = t.PK_TextID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic
AND MenuItemLevel3.PK_MenuItemID =  @menuID
ORDER BY mie.[Priority], TextMnemonic";

        private static readonly string GET_SYSTEMSELECTION_MENUITEMMETADATA_MANUFACTURER =
            @"SELECT DISTINCT MetadataKey.MetadataKeyName, MenuItemMetaData.Value
FROM  MenuItem AS MenuItemLevel1 INNER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.PK_MenuItemId = MenuItemLevel2.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.PK_MenuItemId = MenuItemLevel3.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.PK_MenuItemId = MenuItemLevel4.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.PK_MenuItemId = MenuItemLevel5.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.PK_MenuItemId = MenuItemLevel6.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.PK_MenuItemId = MenuItemLevel7.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.PK_MenuItemId = MenuItemLevel8.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.PK_MenuItemId = MenuItemLevel9.FK_Parent_Id INNER JOIN
          SystemGroup ON MenuItemLevel9.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId INNER JOIN
          MenuItem AS MenuItemLevel10 ON SystemGroup.PK_SystemGroupId = MenuItemLevel10.FK_ParentSystemGroup_Id INNER JOIN
          MenuItemMetaData ON MenuItemLevel10.PK_MenuItemID = MenuItemMetaData.FK_MenuItem_Id INNER JOIN
          MetaDataKey ON MenuItemMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
WHERE MenuItemLevel1.PK_MenuItemID = @menuID
AND MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic";

        /// <summary>
        /// Model form of the system type metadata, starting at level 3.
        /// </summary>
        private static readonly string GET_SYSTEMSELECTION_MENUITEMMETADATA_MODEL =
            @"SELECT DISTINCT MetadataKey.MetadataKeyName, MenuItemMetaData.Value
FROM      MenuItem AS MenuItemLevel3 INNER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.PK_MenuItemId = MenuItemLevel4.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.PK_MenuItemId = MenuItemLevel5.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.PK_MenuItemId = MenuItemLevel6.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.PK_MenuItemId = MenuItemLevel7.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.PK_MenuItemId = MenuItemLevel8.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.PK_MenuItemId = MenuItemLevel9.FK_Parent_Id INNER JOIN
          SystemGroup ON MenuItemLevel9.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId INNER JOIN
          MenuItem AS MenuItemLevel10 ON SystemGroup.PK_SystemGroupId = MenuItemLevel10.FK_ParentSystemGroup_Id INNER JOIN
          MenuItemMetaData ON MenuItemLevel10.PK_MenuItemID = MenuItemMetaData.FK_MenuItem_Id INNER JOIN
          MetaDataKey ON MenuItemMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic
AND MenuItemLevel3.PK_MenuItemID =  @menuID";

        private static readonly string GET_SYSTEMSELECTION_ECUMETADATA_MANUFACTURER =
            @"SELECT DISTINCT MetadataKey.MetadataKeyName, EcuMetadata.Value
FROM	  MenuItem AS MenuItemLevel1 INNER JOIN
          MenuItem AS MenuItemLevel2 ON MenuItemLevel1.PK_MenuItemId = MenuItemLevel2.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel3 ON MenuItemLevel2.PK_MenuItemId = MenuItemLevel3.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.PK_MenuItemId = MenuItemLevel4.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.PK_MenuItemId = MenuItemLevel5.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.PK_MenuItemId = MenuItemLevel6.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.PK_MenuItemId = MenuItemLevel7.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.PK_MenuItemId = MenuItemLevel8.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.PK_MenuItemId = MenuItemLevel9.FK_Parent_Id INNER JOIN
          SystemGroup ON MenuItemLevel9.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId INNER JOIN
          MenuItem AS MenuItemLevel10 ON SystemGroup.PK_SystemGroupId = MenuItemLevel10.FK_ParentSystemGroup_Id INNER JOIN
          MenuItemEcu mie ON MenuItemLevel10.PK_MenuItemID = mie.FK_MenuItem_Id INNER JOIN
          Ecu ON mie.FK_Ecu_Id = Ecu.PK_EcuID INNER JOIN
          EcuMetaData ON Ecu.FK_Ecu_Id = EcuMetaData.FK_Ecu_Id INNER JOIN
          MetaDataKey ON EcuMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic
AND MenuItemLevel1.PK_MenuItemID =  @menuID
AND Ecu.PK_EcuID = @EcuId";

        private static readonly string GET_SYSTEMSELECTION_ECUMETADATA_MODEL =
            @"SELECT DISTINCT MetadataKey.MetadataKeyName, EcuMetadata.Value
FROM	  MenuItem AS MenuItemLevel3 INNER JOIN
          MenuItem AS MenuItemLevel4 ON MenuItemLevel3.PK_MenuItemId = MenuItemLevel4.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel5 ON MenuItemLevel4.PK_MenuItemId = MenuItemLevel5.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel6 ON MenuItemLevel5.PK_MenuItemId = MenuItemLevel6.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel7 ON MenuItemLevel6.PK_MenuItemId = MenuItemLevel7.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel8 ON MenuItemLevel7.PK_MenuItemId = MenuItemLevel8.FK_Parent_Id INNER JOIN
          MenuItem AS MenuItemLevel9 ON MenuItemLevel8.PK_MenuItemId = MenuItemLevel9.FK_Parent_Id INNER JOIN
          SystemGroup ON MenuItemLevel9.FK_SystemGroup_Id = SystemGroup.PK_SystemGroupId INNER JOIN
          MenuItem AS MenuItemLevel10 ON SystemGroup.PK_SystemGroupId = MenuItemLevel10.FK_ParentSystemGroup_Id INNER JOIN
          MenuItemEcu mie ON MenuItemLevel10.PK_MenuItemID = mie.FK_MenuItem_Id INNER JOIN
          Ecu ON mie.FK_Ecu_Id = Ecu.PK_EcuID INNER JOIN
          EcuMetaData ON Ecu.FK_Ecu_Id = EcuMetaData.FK_Ecu_Id INNER JOIN
          MetaDataKey ON EcuMetadata.FK_MetadataKey_Id = MetadataKey.PK_ID
WHERE MenuItemLevel10.Mnemonic = @systemTypeTextMnemonic
AND MenuItemLevel3.PK_MenuItemID =  @menuID
AND Ecu.PK_EcuID = @EcuId";

        #endregion System Selection

        #region Automotive

        /// <summary>
        /// Returns the menu items of one fixed menu type, each pointing to itself as its sub-list;
        /// Text, help text, ECU group and ConnectionString are literal nulls.
        /// </summary>
        private static readonly string GET_MANUFACTURER_MENU =
            @"/* GET_MANUFACTURER_MENU */
SELECT  PK_MenuItemID, DisplayOrder, FK_Text_Id as FK_ItemText_Id, null as Text, Mnemonic as TextMnemonic,
        null as FK_ItemHelpText_Id, PK_MenuItemID as FK_MenuSubList_Id, null as FK_EcuGroup_Id, Mnemonic, null as ConnectionString
FROM MenuItem
WHERE FK_MenuType_Id = 2";

        private static readonly string GET_ECUS_BY_KTYPE =
            @"
-- Find a specific set of Ecus for a KType
SELECT E.PK_Id as IntId, E.PK_EcuId as PK_EcuID, et.Mnemonic as EcuTypeMnemonic, T1.Mnemonic as TextMnemonic, E.Mnemonic As EcuMnemonic
FROM ECU as E
INNER JOIN MenuItemEcu AS MIE ON MIE.FK_Ecu_id=E.PK_EcuID
INNER JOIN MenuItem as MIC ON MIC.PK_MenuItemID=MIE.FK_MenuItem_Id
INNER JOIN SystemGroup as SG ON MIC.FK_ParentSystemGroup_Id = SG.PK_SystemGroupId 
INNER JOIN MenuItem as MIP ON SG.PK_SystemGroupId = MIP.FK_SystemGroup_Id
INNER JOIN MenuItem as MIK ON MIP.FK_Parent_Id=MIK.PK_MenuItemID  
INNER JOIN MenuItemMetadata AS MIM ON MIK.PK_MenuItemID=MIM.FK_MenuItem_Id
LEFT OUTER JOIN EcuType et ON et.PK_ID = e.FK_EcuType_Id
LEFT OUTER JOIN Text as T ON MIP.FK_Text_Id=T.PK_TextID
LEFT JOIN Text T1 ON E.FK_NameText_Id = T1.PK_TextID
WHERE Value = @KType
GROUP BY E.PK_ID,E.PK_EcuId,T1.Mnemonic,E.Mnemonic,ET.Mnemonic";

        private static readonly string GET_ECUS_BY_KTYPE_AND_ENGINE_CODE =
            @"
-- Find a specific set of Ecus for an EngineCode or KType
SELECT E.PK_Id as IntId, E.PK_EcuId as PK_EcuID, et.Mnemonic as EcuTypeMnemonic,T1.Mnemonic as TextMnemonic,E.Mnemonic As EcuMnemonic
FROM ECU as E
INNER JOIN MenuItemEcu AS MIE ON MIE.FK_Ecu_id=E.PK_EcuID
INNER JOIN MenuItem as MIC ON MIC.PK_MenuItemID=MIE.FK_MenuItem_Id
INNER JOIN SystemGroup as SG ON MIC.FK_ParentSystemGroup_Id = SG.PK_SystemGroupId 
INNER JOIN MenuItem as MIP ON SG.PK_SystemGroupId = MIP.FK_SystemGroup_Id
INNER JOIN MenuItem as MIK ON MIP.FK_Parent_Id=MIK.PK_MenuItemID  
INNER JOIN MenuItemMetadata AS MIM ON MIK.PK_MenuItemID=MIM.FK_MenuItem_Id
LEFT OUTER JOIN EcuType et ON et.PK_ID = e.FK_EcuType_Id
LEFT OUTER JOIN Text as T ON MIP.FK_Text_Id=T.PK_TextID
LEFT JOIN Text T1 ON E.FK_NameText_Id = T1.PK_TextID
WHERE Value = @KType AND T.Text = @EngineCode
GROUP BY E.PK_ID,E.PK_EcuId,T1.Mnemonic,E.Mnemonic,ET.Mnemonic";

        #endregion Automotive

        #region SQL queries for translations

        private static readonly string GET_TEXT_BY_MNEMONIC =
            @"
SELECT t.Text AS Text
FROM TranslatedText t
INNER JOIN TextMnemonic tm ON t.PK_TextID = tm.PK_TextID
INNER JOIN Language l ON t.LanguageID = l.ID
WHERE tm.Mnemonic = @mnemonic AND l.CultureCode = @culture";

        /// <summary>
        /// Culture codes in Language ID order.
        /// </summary>
        private static readonly string GET_CULTURE_CODES =
            @"SELECT CultureCode FROM Language ORDER BY ID";

        #endregion SQL queries for translations

        public static SqlQueries_IndiumSchema Instance { get { return instance; } }

        /// <summary>
        /// Virtual like the other DTC queries, so a derived class can return a different list
        /// query; the string returned here still contains the $DTC_LIST$ token.
        /// </summary>
        public virtual string GetEcuDtcList { get { return GET_ECU_DTC_LIST; } }

        public string GetEcu { get { return GET_ECU; } }

        public string GetIntIdFromEcuGuid { get { return GET_INT_ID_FROM_ECU_GUID; } }

        public string GetEcuFromMnemonic { get { return GET_ECU_FROM_MNEMONIC; } }

        public string GetEcuVariant { get { return GET_ECU_VARIANT; } }

        public string GetIDFromClassNameID { get; private set; }

        public string GetEcuVariants { get { return GET_ECU_VARIANTS; } }

        public string GetVariantQualifiers { get { return GET_VARIANT_QUALIFIERS; } }

        /// <summary>
        /// Virtual so a derived class can supply its own pattern-matching query; this version reads
        /// EcuSupportedLiveItem, while the FromConfig form reads config parameter names.
        /// </summary>
        public virtual string GetEcuServiceSupportLiveItemList { get { return GET_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST; } }

        public string CheckEcuServiceSupportLiveItemList { get { return CHECK_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST; } }

        public virtual string GetEcuServiceSupportLiveItemListFromConfig { get { return GET_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST_FROM_CONFIG; } }

        public string GetEcuConfiguration { get { return GET_ECU_CONFIGURATION; } }

        public string GetEcuConfigValue { get { return GET_ECU_CONFIG_VALUE; } }

        public string GetEcuServices { get { return GET_ECU_SERVICES; } }

        public string GetEcuGroup { get { return GET_ECU_GROUP; } }

        public string GetRequestData { get { return GET_REQUEST_DATA; } }

        public string GetResponseData { get { return GET_RESPONSE_DATA; } }

        public string GetTopLevelMenuList { get { return GET_TOP_LEVEL_MENU_LIST; } }

        public string GetMenuInfoByMenuIdWithoutManufacturer { get { return GET_MENU_INFO_BY_MENU_ID_WITHOUT_MANUFACTURER; } }

        public string GetMenuItems { get { return GET_MENU_ITEMS; } }

        public string GetMenuItemsByMetadata { get { return GET_MENU_ITEMS_BY_METADATA; } }

        public string GetParentMenuItem { get { return GET_MENU_ITEM_PARENT_ITEM; } }

        public string GetGroupMenuItemsSqlByMetaData(int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            StringBuilder sqlBuilder = new StringBuilder();
            string selectStatement = GetGroupMenuItemsSql(menuDisplayGroup, menuLevels);
            int indexOfLastLevelInGroup = GetIndexOfLastMenuLevelInGroup(menuDisplayGroup, menuLevels);

            // join the metadata table
            sqlBuilder.Append(string.Format(" INNER JOIN MenuItemMetadata mimd ON MenuLevel{0}.PK_MenuItemID = mimd.FK_MenuItem_Id INNER JOIN MetadataKey mdk ON mimd.FK_MetadataKey_Id = mdk.PK_ID WHERE mimd.Value = @MetadataValue  AND mdk.MetadataKeyName = @MetadataKey ORDER BY MenuLevel{0}.DisplayOrder, MenuLevel{0}.Mnemonic", indexOfLastLevelInGroup));
            return selectStatement + sqlBuilder.ToString();
        }


        /// <summary>
        /// Builds the SELECT and FROM part shared by the group menu queries, one MenuLevel alias
        /// per configured level in the group. With DisplayGroups [1,1,2,2,2,3] and group 2, first
        /// is 2 and last is 4: the select returns MenuLevel4.PK_MenuItemID, MenuLevel2.FK_Parent_ID
        /// as PK_MenuListId, DisplayOrder2 to 4 and TextMnemonic2 to 4, and the FROM starts at
        /// MenuItem MenuLevel2 with MenuLevel3 and MenuLevel4 joined parent to child. No WHERE or
        /// ORDER BY is added; each public caller appends its own.
        /// </summary>
        private string GetGroupMenuItemsSql(int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            int indexOfFirstLevelInGroup = GetIndexOfFirstMenuLevelInGroup(menuDisplayGroup, menuLevels);
            int indexOfLastLevelInGroup = GetIndexOfLastMenuLevelInGroup(menuDisplayGroup, menuLevels);
            // The item id comes from the deepest level while the list id is the parent of the
            // shallowest, so each row describes a path from the group's first level down to its
            // last.
            StringBuilder selectStatement = new StringBuilder(string.Format("SELECT MenuLevel{0}.PK_MenuItemID, MenuLevel{1}.FK_Parent_ID as PK_MenuListId, MenuLevel{1}.DisplayOrder DisplayOrder{1}, MenuLevel{1}.Mnemonic AS TextMnemonic{1}", indexOfLastLevelInGroup, indexOfFirstLevelInGroup));
            // Starts one past the first level because the opening format already wrote the first
            // level's DisplayOrder and TextMnemonic; when first and last are equal the loop adds
            // nothing.
            for (int i = indexOfFirstLevelInGroup + 1; i <= indexOfLastLevelInGroup; i++)
            {
                selectStatement.Append(string.Format(", MenuLevel{0}.DisplayOrder DisplayOrder{0}, MenuLevel{0}.Mnemonic AS TextMnemonic{0}", i));
            }
            // Applies the CASE logic of GET_MENU_ITEMS to the last level: {0} is the first index
            // and {1} the last, so the sub-list and ECU-group columns describe the deepest item
            // while the trailing Mnemonic is the shallowest level's. The ECU-group column is named
            // PK_EcuGroupID here rather than FK_EcuGroup_Id.
            selectStatement.Append(string.Format(",CASE WHEN MenuLevel{1}.FK_SystemGroup_Id IS NOT NULL THEN MenuLevel{1}.FK_SystemGroup_Id WHEN MenuLevel{1}.FK_ParentSystemGroup_Id IS NOT NULL THEN NULL ELSE MenuLevel{1}.PK_MenuItemId END AS FK_MenuSubList_Id, CASE WHEN MenuLevel{1}.FK_ParentSystemGroup_Id IS NOT NULL THEN MenuLevel{1}.PK_MenuItemId ELSE NULL END AS PK_EcuGroupID ,MenuLevel{0}.Mnemonic ", indexOfFirstLevelInGroup, indexOfLastLevelInGroup));
            StringBuilder topLevel = new StringBuilder(string.Format(" FROM MenuItem MenuLevel{0}", indexOfFirstLevelInGroup));
            // Each later level is LEFT joined to the one before it, so a path that stops early
            // still yields a row, with nulls for the missing deeper levels.
            for (int i = indexOfFirstLevelInGroup + 1; i <= indexOfLastLevelInGroup; i++)
            {
                topLevel.Append(string.Format(" LEFT OUTER JOIN MenuItem AS MenuLevel{0} ON MenuLevel{1}.PK_MenuItemId = MenuLevel{0}.FK_Parent_Id", i, i - 1));
            }

            // get the first level
            selectStatement.Append(topLevel.ToString());

            return selectStatement.ToString();
        }

        public string GetGroupMenuItemsSqlByMenuId(Guid menuId, int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            string selectStatement = GetGroupMenuItemsSql(menuDisplayGroup, menuLevels);
            int firstlevelIndex = GetIndexOfFirstMenuLevelInGroup(menuDisplayGroup, menuLevels);

            // get the next level
            selectStatement = string.Format("{0} WHERE MenuLevel{1}.FK_Parent_ID=@menuId OR MenuLevel{1}.FK_ParentSystemGroup_Id=@menuId ", selectStatement, firstlevelIndex, menuId);

            return selectStatement;
        }

        public string GetGroupMenuItemsSqlByMenuSubId(Guid menuSubId, int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            // get the first level of the tecdoc schema
            string selectStatement = GetGroupMenuItemsSql(menuDisplayGroup, menuLevels);

            int lastLevelIndex = GetIndexOfLastMenuLevelInGroup(menuDisplayGroup, menuLevels);
            selectStatement = string.Format("{0} WHERE MenuLevel{1}.FK_Parent_ID=@menuSubId", selectStatement, lastLevelIndex, menuSubId);

            return selectStatement;
        }

        /// <summary>
        /// Returns the list index of the first level whose DisplayGroup equals menuDisplayGroup.
        /// When no level has that group, including an empty list, the result is 0, the same as a
        /// match at index 0. IndexOf returns the first equal element, which matches the loop
        /// position as long as no entry appears twice.
        /// </summary>
        public int GetIndexOfFirstMenuLevelInGroup(int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            int indexOfFirstLevelInGroup = 0;
            foreach (TecDocMenuConfigData menuLevelInGroup in menuLevels)
            {
                if (menuLevelInGroup.DisplayGroup == menuDisplayGroup)
                {
                    indexOfFirstLevelInGroup = menuLevels.IndexOf(menuLevelInGroup);
                    break;
                }
            }
            return indexOfFirstLevelInGroup;
        }

        /// <summary>
        /// Returns the index just before the first level with a larger DisplayGroup, which relies
        /// on the list being sorted by DisplayGroup. For groups [1,1,2,2,2,3] and group 2 the loop
        /// reaches index 5, sees 3 &gt; 2 and returns 4; if no larger group follows, the last index
        /// is returned. An empty list gives 0, and a list whose first entry already has a larger
        /// group gives -1.
        /// </summary>
        public int GetIndexOfLastMenuLevelInGroup(int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            int indexOfLastLevelInGroup = 0;
            foreach (TecDocMenuConfigData menuLevelInGroup in menuLevels)
            {
                if (menuLevelInGroup.DisplayGroup > menuDisplayGroup)
                {
                    indexOfLastLevelInGroup = menuLevels.IndexOf(menuLevelInGroup) - 1;
                    break;
                }
                else
                {
                    indexOfLastLevelInGroup = menuLevels.IndexOf(menuLevelInGroup);
                }
            }

            return indexOfLastLevelInGroup;
        }

        public string GetLiveItem { get { return GET_LIVE_ITEM; } }

        public string GetLiveItemGroups { get { return GET_LIVE_ITEM_GROUPS; } }

        public string GetEcuLiveItemByMnemonic { get { return GET_ECU_LIVE_ITEM_BY_MNEMONIC; } }

        public string GetEcuLiveItems { get { return GET_ECU_LIVE_ITEMS; } }

        public string GetEcuServiceSupportLiveItems { get { return GET_ECU_SERVICE_SUPPORT_LIVE_ITEMS; } }

        public string GetDigitalDisplayMappings { get { return GET_DIGITAL_DISPLAY_MAPPINGS; } }

        public string GetEcuForceItemByMnemonic { get { return GET_ECU_FORCE_ITEM_BY_MNEMONIC; } }

        public string GetEcuForceItems { get { return GET_ECU_FORCE_ITEMS; } }

        public string GetForceDigitalDisplayMappings { get { return GET_FORCE_DIGITAL_DISPLAY_MAPPINGS; } }

        public string GetActivationClass { get { return GET_ACTIVATION_CLASS; } }

        public string GetActuatorsByEcu { get { return GET_ACTUATORS_BY_ECU; } }

        public string GetActuatorItemGroups { get { return GET_ACTUATOR_ITEM_GROUPS; } }

        public string GetPreRoutinesByActuator { get { return GET_PRE_ROUTINES_BY_ACTUATOR; } }

        public string GetPostRoutinesByActuator { get { return GET_POST_ROUTINES_BY_ACTUATOR; } }

        public string GetPrePostRoutineByActuator { get { return GET_PRE_POST_ROUTINE_BY_ACTUATOR; } }

        public string GetActuatorDisplayMapData { get { return GET_DISPLAY_MAP_DATA; } }

        public virtual string EcuHasDtcs { get { return ECU_HAS_DTCS; } }

        public virtual string GetEcuDtc { get { return GET_ECU_DTC; } }

        public virtual string GetEcuDtcs { get { return GET_ECU_DTCS; } }

        public string GetDtcParamText { get { return GET_DTC_PARAM_TEXT; } }

        public string GetPhysicalLayersFromMenuItemId { get { return GET_PHYSICAL_LAYERS_FROM_MENU_ITEM_ID; } }

        public string GetEcuIdentItems { get { return GET_ECU_IDENT_ITEMS; } }

        public string GetEcusFromGroupId { get { return GET_ECUS_FROM_GROUP_ID; } }

        public string GetAll3GEcusFromMenuId { get { return GET_ALL_3G_ECUS_FROM_MENU_ID; } }

        public string GetPhysLayersFromEcuId { get { return GET_PHYS_LAYERS_FROM_ECU_ID; } }

        /// <summary>
        /// Returns the slave-ECU query for a master ECU, not a general ECU list.
        /// </summary>
        public string GetEcus { get { return GET_SLAVE_ECUS; } }

        public string GetMnemonicFromECUId { get { return GET_MNEMONIC_FROM_ECU_ID; } }

        public string GetEcuMetadata { get { return GET_ECU_METADATA; } }

        public string GetMenuItemMetadata { get { return GET_MENU_ITEM_METADATA; } }

        /// <summary>
        /// Chooses the cable query by the TecDocMenu setting: when it is on, cables on descendants
        /// and on system-group siblings are included; when it is off, only cables linked to the
        /// item itself. Reading this property triggers the one-time config read in TecDocMenu.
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

        /// <summary>
        /// Returns the wider form whatever the TecDocMenu setting is.
        /// </summary>
        public string GetMenuItemCableInfoTechDoc { get { return GET_CABLE_INFO_BY_MENU_ITEM_ID_TECDOC; } }

        /// <summary>
        /// Same switch as GetMenuItemCableInfo; the two forms also differ in columns, as only the
        /// non-TecDoc one returns LocationDescriptionText.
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

        /// <summary>
        /// Returns the wider form whatever the TecDocMenu setting is.
        /// </summary>
        public string GetMenuItemConnectorLocationInfoTechDoc { get { return GET_CONNECTOR_LOCATION_INFO_BY_MENU_ITEM_ID_TECDOC; } }

        public string GetInitialAutodetectStep { get { return GET_INITIAL_AUTODETECT_STEP; } }

        public string GetAutodetectWakeupStep { get { return GET_AUTODETECT_WAKEUP_STEP; } }

        public string GetAutodetectCommandStep { get { return GET_AUTODETECT_COMMAND_STEP; } }

        public virtual string GetAutodetectLookupTable { get { return GET_AUTODETECT_LOOKUP_TABLE; } }

        public string GetAutodetectWakeupConfiguration { get { return GET_AUTODETECT_WAKEUP_CONFIGURATION; } }

        public string GetAutodetectServices { get { return GET_AUTODETECT_SERVICES; } }

        public string GetService { get { return GET_SERVICE; } }

        public string GetAutodetectProtocolLayer { get { return GET_AUTODETECT_PROTOCOL_LAYER; } }

        public string GetAutodetectPhysicalLayer { get { return GET_AUTODETECT_PHYSICAL_LAYER; } }

        public string GetAutodetectUserInputStep { get { return GET_AUTODETECT_USER_INPUT_STEP; } }

        public string GetEcuGuidedRoutines { get { return GET_ECU_GUIDED_ROUTINES; } }

        public string GetGuidedRoutine { get { return GET_GUIDED_ROUTINE; } }

        public string GetSystemTypesByManufacturerMenuID { get { return GET_SYSTEMSELECTION_TYPES_MANUFACTURER; } }

        public string GetSystemTypesByModelMenuID { get { return GET_SYSTEMSELECTION_TYPES_MODEL; } }

        public string GetSystemECUSByManufacturerMenuID { get { return GET_SYSTEMSELECTION_ECUS_MANUFACTURER; } }

        public string GetSystemECUSByModelMenuID { get { return GET_SYSTEMSELECTION_ECUS_MODEL; } }

        public string GetSystemTypeMenuItemMetadataByManufacturer { get { return GET_SYSTEMSELECTION_MENUITEMMETADATA_MANUFACTURER; } }

        public string GetSystemTypeMenuItemMetadataByModel { get { return GET_SYSTEMSELECTION_MENUITEMMETADATA_MODEL; } }

        public string GetSystemECUMetadataByManufacturer { get { return GET_SYSTEMSELECTION_ECUMETADATA_MANUFACTURER; } }

        public string GetSystemECUMetadataByModel { get { return GET_SYSTEMSELECTION_ECUMETADATA_MODEL; } }

        public string GetManufacturerMenu { get { return GET_MANUFACTURER_MENU; } }

        public string GetEcusByKtype { get { return GET_ECUS_BY_KTYPE; } }

        public string GetEcusByKtypeAndEngineCode { get { return GET_ECUS_BY_KTYPE_AND_ENGINE_CODE; } }

        public bool IsGuid { get { return false; } }

        /// <summary>
        /// Reads the TecDocMenu value from appSettings on first access and keeps it for the life of
        /// this instance.
        /// </summary>
        public bool TecDocMenu
        {
            get
            {
                if (!_readTecDocMenuValue)
                {
                    // Set before the read so that a failing read is not retried; the cached value
                    // then stays false for this instance.
                    _readTecDocMenuValue = true;
                    try
                    {
                        // If the config value arrives as a string, Convert.ToBoolean accepts
                        // 'true' or 'false' in any letter case, returns false for null, and throws
                        // for other text, which the catch turns into a false setting.
                        _tecDocMenu = Convert.ToBoolean(ConfigFileManager.GetConfigAddElement("appSettings", "key", "TecDocMenu", "value"));
                    }
                    catch
                    {
                        // probably no key so ignore
                    }
                }
                return _tecDocMenu;
            }
        }

        public string TecDocMenuColumnDelimiter
        {
            get
            {
                return "#";
            }
        }

        public string GetEcuGuidFromInt
        {
            get { return GET_ECU_GUID_FROM_INT; }
        }

        public string GetTextByMnemonic { get { return GET_TEXT_BY_MNEMONIC; } }

        public string GetSupportedCultureCodes { get { return GET_CULTURE_CODES; } }
    }
}
