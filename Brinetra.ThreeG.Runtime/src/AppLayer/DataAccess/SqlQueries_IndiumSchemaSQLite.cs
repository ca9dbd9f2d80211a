namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    using System.Diagnostics.CodeAnalysis;
    using System.Transactions;
    using DataTypes;
    using DataTypes.Actuators;
    using DataTypes.Autodetect;
    using DataTypes.Errors;
    using DataTypes.Feedback;
    using CommsFramework.Configurations;

    /// <summary>
    /// The 3G Application's queries for connecting to database
    /// </summary>
    /// <remarks>
    /// Extends the <see cref="SqlQueries_IndiumSchema"/> class
    /// </remarks>
    /// <seealso cref="SqlQueries_IndiumSchema" />
    public class SqlQueries_IndiumSchemaSQLite : SqlQueries_IndiumSchema
    {
        /// <summary>
        /// singleton for SqlQueries_IndiumSchemaSQLite
        /// </summary>
        private static readonly SqlQueries_IndiumSchemaSQLite instance = new SqlQueries_IndiumSchemaSQLite();

        /// <summary>
        /// Auto detect SQL looto return a lookup table
        /// </summary>
        private static readonly string GET_AUTODETECT_LOOKUP_TABLE_SQLITE = @"-- GetAutodetectLookupTable --
SELECT COALESCE(t.Text, ald.ResponseCommand) AS ResponseData, FK_NextStep_Id, FK_Ecu_Id AS PK_EcuId
FROM AutodetectLookupData ald
INNER JOIN AutodetectLookupTable alt ON alt.FK_AutodetectLookupData_ID = ald.PK_AutodetectLookupDataID
LEFT JOIN Text t ON t.PK_TextId = ald.FK_OptionText_Id 
WHERE FK_AutodetectStep_Id = @lookupTableId
ORDER BY LENGTH(COALESCE(t.Text, ald.ResponseCommand)) DESC, t.Text";

        /// <summary>
        /// Query to gets the SQL list and value from an available mnemonic and length
        /// </summary>
        private static readonly string GET_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST =
        @"-- GetEcuServiceSupportLiveItemList --
SELECT Mnemonic, Value, LENGTH(Mnemonic) AS Len, LENGTH(Mnemonic) - LENGTH(REPLACE(Mnemonic, '?', '')) AS Wildcards
FROM EcuSupportedLiveItem
WHERE FK_Ecu_Id = @EcuId
    AND Value IS NOT NULL
    AND @Len BETWEEN LENGTH(RTRIM(REPLACE(Mnemonic, '?', ' '))) AND LENGTH(Mnemonic)
    AND @Mnemonic LIKE REPLACE(RTRIM(REPLACE(Mnemonic, '?', ' ')), ' ', '_') || '%'
ORDER BY Wildcards, REPLACE(Mnemonic, '?', 'Z')";

        /// <summary>
        /// Query to gets the SQL list and value from an available mnemonic and length
        /// SQLite version
        /// </summary>
        private static readonly string GET_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST_FROM_CONFIG =
        @"-- GetEcuServiceSupportLiveItemListFromConfig --
SELECT REPLACE(NAME, 'ServiceSupportLiveItemsISO_', '') AS NAME
    ,Value
    ,LENGTH(NAME) - 27 AS Len
    ,LENGTH(NAME) - LENGTH(REPLACE(NAME, '?', '')) AS Wildcards
FROM EcuConfigValue ecv
INNER JOIN ConfigValue cv ON ecv.FK_ConfigValue_Id = cv.PK_ID
INNER JOIN ConfigParam cp ON cv.FK_ConfigParam_Id = cp.PK_ID
WHERE FK_Ecu_Id = @EcuId
    AND
    NAME LIKE 'ServiceSupportLiveItemsISO|_%' ESCAPE '|'
    AND Value IS NOT NULL
    AND (
        (
            @Len + 27 BETWEEN LENGTH(RTRIM(REPLACE(NAME, '?', ' ')))
                AND LENGTH(NAME)
            AND @Mnemonic LIKE REPLACE(RTRIM(REPLACE(REPLACE(NAME, 'ServiceSupportLiveItemsISO_', ''), '?', ' ')), ' ', '_') || '%'
            )
        OR (
            @Len + 29 BETWEEN LENGTH(RTRIM(REPLACE(NAME, '?', ' ')))
                AND LENGTH(NAME)
            AND @Mnemonic LIKE REPLACE(RTRIM(REPLACE(REPLACE(REPLACE(NAME, 'ServiceSupportLiveItemsISO_', ''), '_1', ''), '?', ' ')), ' ', '_') || '%'
            )
        )
ORDER BY Wildcards
    ,REPLACE(NAME, '?', 'Z')";

        /// <summary>
        /// Query to determine if an ECU has DTC s
        /// </summary>
        private static readonly string ECU_HAS_DTCS_SQLITE =
        @"SELECT COUNT(*) as DtcCount
    FROM EcuDtcSet EDS
        INNER JOIN DtcSetItem DSI on DSI.FK_DtcSet_Id = EDS.FK_DtcSet_Id
    WHERE EDS.FK_Ecu_Id = @EcuId";

        /// <summary>
        /// Query to get DTC list based on DTC signature
        /// </summary>
        private static readonly string GET_ECU_DTC_LIST_SQLITE =
        @"SELECT PK_DtcItemID AS DtcId, DtcSignature, DtcDisplayed, isBitEncoded, BytePosition, 
                BitPosition, OverrideTX, OverrideRX, TextMnemonic, FK_PresetTypeText_Id, tityp.Mnemonic as PresetTypeMnemonic,
                FK_PresetStatusText_Id, tists.Mnemonic as PresetStatusMnemonic,
                FK_DtcTypeScaling_Id, FK_DtcStatusScaling_Id, FK_Request_Id
    FROM EcuDtcSet EDS
        INNER JOIN DtcSetItem DSI on DSI.FK_DtcSet_Id = EDS.FK_DtcSet_Id
        INNER JOIN DtcItem d on d.PK_DtcItemID = DSI.FK_DtcItem_Id
        LEFT JOIN   Text tityp on d.FK_PresetTypeText_Id = tityp.PK_TextID
        LEFT JOIN   Text tists on d.FK_PresetStatusText_Id = tists.PK_TextID
    WHERE EDS.FK_Ecu_Id = @EcuId
        AND $DTC_LIST$";

        /// <summary>
        /// Query to get specific DTC based on DTC signature
        /// </summary>
        private static readonly string GET_ECU_DTC_SQLITE =
@"-- GET_ECU_DTC--
SELECT      PK_DtcItemID AS DtcId, DtcSignature, DtcDisplayed, isBitEncoded, BytePosition, 
                BitPosition, OverrideTX, OverrideRX, TextMnemonic, FK_PresetTypeText_Id, tityp.Mnemonic as PresetTypeMnemonic,
                FK_PresetStatusText_Id, tists.Mnemonic as PresetStatusMnemonic,
                FK_DtcTypeScaling_Id, FK_DtcStatusScaling_Id, FK_Request_Id
    FROM EcuDtcSet EDS
        INNER JOIN DtcSetItem DSI on DSI.FK_DtcSet_Id = EDS.FK_DtcSet_Id
        INNER JOIN DtcItem d on d.PK_DtcItemID = DSI.FK_DtcItem_Id
        LEFT JOIN   Text tityp on d.FK_PresetTypeText_Id = tityp.PK_TextID
        LEFT JOIN   Text tists on d.FK_PresetStatusText_Id = tists.PK_TextID
    WHERE FK_Ecu_Id = @EcuId
        AND DtcSignature = @dtc";

        /// <summary>
        /// Query to get ECU DTCS
        /// </summary>
        private static readonly string GET_ECU_DTCS_SQLITE =
@"-- INDIUM GetEcuDtcs --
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
    FROM EcuDtcSet EDS
        INNER JOIN DtcSetItem DSI on DSI.FK_DtcSet_Id = EDS.FK_DtcSet_Id
        INNER JOIN DtcItem d on d.PK_DtcItemID = DSI.FK_DtcItem_Id
        LEFT JOIN   Text tityp on d.FK_PresetTypeText_Id = tityp.PK_TextID
        LEFT JOIN   Text tists on d.FK_PresetStatusText_Id = tists.PK_TextID
    WHERE FK_Ecu_Id = @EcuId";

        /// <summary>
        /// Gets a <see cref="SqlQueries_IndiumSchemaSQLite"/> instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static SqlQueries_IndiumSchemaSQLite Instance
        {
            // The instance is created once by the static field initializer, so every caller shares
            // the same query set.
            get { return instance; }
        }

        /// <summary>
        /// Gets the get auto detect lookup table.
        /// </summary>
        /// <value>
        /// The get auto detect lookup table.
        /// </value>
        public override string GetAutodetectLookupTable
        {
            // Returns the autodetect lookup SQL. Each row's response is the option text when one
            // is linked, otherwise the raw response command. Rows are ordered longest response
            // first, so a longer, more specific response is tried before a shorter one that shares
            // its prefix. Ties are broken by the text.
            get { return GET_AUTODETECT_LOOKUP_TABLE_SQLITE; }
        }

        /// <summary>
        /// Gets the get ecu service support live item list.
        /// </summary>
        /// <value>
        /// The get ecu service support live item list.
        /// </value>
        public override string GetEcuServiceSupportLiveItemList
        {
            // Returns the live item SQL. In a stored Mnemonic, '?' is a wildcard. Trailing '?' are
            // optional: for "AB??", RTRIM leaves "AB", so any @Len from 2 to 4 is accepted and the
            // pattern becomes "AB%". An inner '?' becomes '_' and must match exactly one
            // character: "A?C?" gives "A_C%". Rows with fewer wildcards come first. Within those,
            // '?' sorts as 'Z', so literal characters rank ahead of wildcards.
            get { return GET_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST; }
        }

        /// <summary>
        /// Gets the get ecu service support live item list.
        /// </summary>
        /// <value>
        /// The get ecu service support live item list.
        /// </value>
        public override string GetEcuServiceSupportLiveItemListFromConfig
        {
            // Returns the config-based form of the live item query. The parameter name carries the
            // 27-character prefix "ServiceSupportLiveItemsISO_", so the prefix is stripped from
            // NAME and 27 is added to @Len before lengths are compared. ESCAPE '|' makes the '_'
            // in the LIKE filter a literal underscore instead of a single-character wildcard. The
            // second OR branch also accepts names with a "_1" suffix. It removes that suffix from
            // the pattern and allows for its 2 characters by using 29 instead of 27.
            get { return GET_ECU_SERVICE_SUPPORTED_LIVE_ITEM_LIST_FROM_CONFIG; }
        }

        /// <summary>
        /// Gets the get ecu has DTCs.
        /// </summary>
        /// <value>
        /// The get ecu has DTCs.
        /// </value>
        public override string EcuHasDtcs
        {
            // Returns the DTC count SQL. It counts set items joined to the ECU's DTC sets, so a
            // result of zero means the ECU has no DTC definitions.
            get { return ECU_HAS_DTCS_SQLITE; }
        }

        /// <summary>
        /// Gets the get ECU DTC list.
        /// </summary>
        /// <value>
        /// The get ECU DTC list.
        /// </value>
        public override string GetEcuDtcList
        {
            // Returns the DTC list SQL. The $DTC_LIST$ token is not a bound parameter, so the
            // caller must replace it with a condition before the text is valid SQL.
            get { return GET_ECU_DTC_LIST_SQLITE; }
        }

        /// <summary>
        /// Gets the get ECU DTC.
        /// </summary>
        /// <value>
        /// The get ECU DTC.
        /// </value>
        public override string GetEcuDtc
        {
            // Returns the single-DTC SQL, which matches the signature exactly. The LEFT JOINs keep
            // DTCs that have no preset type or status text; for those rows the mnemonic columns
            // are null.
            get { return GET_ECU_DTC_SQLITE; }
        }

        /// <summary>
        /// Gets the get ECU DTCS.
        /// </summary>
        /// <value>
        /// The get ECU DTCS.
        /// </value>
        public override string GetEcuDtcs
        {
            // Returns every DTC defined for the ECU, with the same columns and joins as the
            // single-DTC query but without a signature filter.
            get { return GET_ECU_DTCS_SQLITE; }
        }
    }
}
