/*
 * Reads diagnostic data such as ECUs, DTCs, live, force and actuator items, autodetect steps,
 * menus and texts from a SQL database into the application's data objects. Instance builds a
 * singleton lazily. Its constructor takes the connection string from the server application
 * configuration, or from the workshop config file with a password extracted from the SplashPath
 * file spliced in. Query texts come from the ISqlQueries set that Queries picks once. Methods bind
 * parameters on dbAccess commands and read rows through helpers that tolerate nulls. Some cache
 * results in MemoryCache or return delegates that query later. Set IsOnServer and SplashPath
 * before the first Instance read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.DataTypes.Autodetect;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Security.Encryption.Utilities;
using Brinetra.ThreeG.Security.Steganography;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Utilities.Parse;


namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    /// <summary>
    /// Concrete implementation of IDBData the handles market variations
    /// of the 3G Data Access Layer.
    /// </summary>
    public class DBData : IDBData
    {
        /// <summary>
        /// Shared by every DBData object. The constructor reads it to choose the connection string
        /// source, and the Queries getter reads it to force the Indium query sets.
        /// </summary>
        static bool _isOnServer;

        /// <summary>
        /// Determines the type of database schema: is the app running on the 3G
        /// Server, or on a workshop machine? This is important as the 3G Server
        /// database contains additional tables not required in a workshop install.
        /// When running on a workshop machine the _isOnServer will always be false.
        /// </summary>
        public static bool IsOnServer
        {
            get => _isOnServer;
            set
            {
                // Only a real change of value discards the singleton. Setting the same value again
                // keeps the existing instance, its open DBAccess and its cached query set.
                if (value != _isOnServer)
                {
                    _isOnServer = value;
                    instance = null; // Create new instance for on the new schema type
                }
            }
        }

        /// <summary>
        /// Backing store for both the protected instance property and the public Instance property.
        /// It is null until first use and again after IsOnServer changes.
        /// </summary>
        static IDBData _instance;

        /// <summary>
        /// Private instance of the singleton class.
        /// </summary>
        protected static IDBData instance
        {
            get => _instance;
            set => _instance = value;
        }

        /// <summary>
        /// Public instance of the singleton DBData class.
        /// </summary>
        public static IDBData Instance
        {
            // Lazy creation: the first read builds a DBData with the current IsOnServer and
            // SplashPath values. Later reads return that object until IsOnServer changes or a
            // caller assigns a replacement.
            get => instance ?? (instance = new DBData());
            // Lets a derived class or a test install its own IDBData. It is kept until the next
            // IsOnServer change, which sets the field back to null.
            set => instance = value;
        }

        /// <summary>
        /// Null until the Queries getter first runs. After that the chosen set is reused for the
        /// life of this object, even if DbAccess is later replaced.
        /// </summary>
        protected ISqlQueries _queries = null;

        /// <summary>
        /// Stays null when no connection string was found. Every query method below dereferences
        /// it, so such an instance fails on its first query.
        /// </summary>
        protected DBAccess dbAccess;

        const string DefaultIdentClassDLLName = "Brinetra.ThreeG.Runtime.AppLayer.IdentDetector";
        const string DefaultIdentClassNameSpace = "Brinetra.ThreeG.Runtime.AppLayer.IdentDetector";
        const string DefaultIdentClassClassName = "NoIdentDetector";
        
        /// <summary>
        /// Determines what schema to use. Defaults to Market Variation if that schema
        /// is named as the DatabaseSchema in the Configuration file. If not
        /// the default workshop schema will be chosed.
        /// </summary>
        /// <remarks>
        /// Derived classes may wish to override this property to provide handling for
        /// additional market variations.
        /// </remarks>
        public ISqlQueries Queries
        { 
            get
            {
                // The decision below is made once per object, so a later change to the
                // DatabaseSchema setting has no effect on an existing instance.
                if (_queries != null)
                    return _queries;

                // && binds tighter than ||, so this reads as "on server, or (key present and equal
                // to indium)". A server install gets the Indium sets whatever the setting says.
                // The comparison is ordinal and case-sensitive, so "Indium" falls through to the
                // default set.
                if (_isOnServer ||
                    ConfigurationSettings.AppSettings.ContainsKey("DatabaseSchema") &&
                    ConfigurationSettings.AppSettings["DatabaseSchema"] == "indium")
                {
                    // The connection type picks between the SQLite and non-SQLite variants of the
                    // Indium queries. dbAccess must already exist here, or this line throws
                    // NullReferenceException.
                    if (dbAccess.ConnectionType == DBAccess.DbConnectionType.Sqlite)
                        return _queries = SqlQueries.IndiumSQLite;
                    else
                        return _queries = SqlQueries.Indium;
                }
                else
                {
                    // The default set, used on a workshop machine whenever DatabaseSchema is
                    // absent or holds any value other than indium.
                    return _queries = SqlQueries.Instance;
                }
            }
            // An assigned set bypasses the selection logic entirely and is returned from then on,
            // as the getter returns any non-null _queries first.
            set => _queries = value;
        }

        /// <summary>
        /// Path of the file the workshop constructor passes to ExtractDBPassword. It must be set
        /// before the first Instance read on a workshop machine, because the password is read only
        /// at construction.
        /// </summary>
        public static string SplashPath { get; set; }

        /// <summary>
        /// Replacing the DBAccess changes the connection used by later queries. It does not change
        /// a query set already cached in _queries, which stays tied to the old connection type.
        /// </summary>
        public DBAccess DbAccess
        {
            get { return dbAccess; }
            set { dbAccess = value; }
        }

        // The protected constructor: called for custom schemas...
        #region Constructors
        /// <summary>
        /// Protected default constructor that may be overridden by derived class.
        /// </summary>
        protected DBData()
        {           
            // The password field is given a value before extraction, so
            // AddConnectionStringPassword has a non-null replacement string even if
            // ExtractDBPassword leaves the ref argument unchanged.
            _dbPassword = string.Empty;
            // While this ECU id is Guid.Empty, the EOBD methods below (GetEOBD_Dtc, GetEOBDDtcs,
            // GetEOBD_LiveItems) return null or only ECU-specific data.
            _currentEobdEcuId = Guid.Empty;
            currentApplicationId = Guid.Empty;
            currentLanguageId = Guid.Empty;
            defaultLanguageId = Guid.Empty;

            string connectionString;
            // The server path reads the standard System.Configuration connectionStrings section
            // and throws if the entry is missing. The workshop path reads the config file through
            // ConfigFileManager and returns null when the entry is missing.
            if (_isOnServer)
            {
                connectionString = GetServerConnectionString();
            }
            else
            {
                // Looks up the add element whose name attribute is DataAccessConnectionString in
                // the connectionStrings section and returns its connectionString attribute.
                connectionString = ConfigFileManager.GetConfigAddElement(
                    "connectionStrings",
                    "name",
                    CONNECTION_STRING_NAME,
                    "connectionString");
            }

            // A missing workshop entry skips password handling and leaves dbAccess null rather
            // than throwing here.
            if (connectionString != null)
            {
                if (!_isOnServer)
                {
                    // Password extraction is done only for workshop installs, and before the
                    // splice below, since AddConnectionStringPassword reads _dbPassword.
                    var securityUtilities = new SecurityUtilities();
                    // Writes the extracted password into _dbPassword through the ref parameter,
                    // using the low merge bits of the SplashPath file.
                    securityUtilities.ExtractDBPassword(SplashPath, ref _dbPassword, MergeBits.Low);
                    // Substitutes the password and expands the common application data folder
                    // token before the connection is opened.
                    connectionString = AddConnectionStringPassword(connectionString);
                }

                // The finished connection string, with password and folder already substituted, is
                // handed to a single DBAccess that every query in this class uses.
                dbAccess = new DBAccess(connectionString, true);
            }
        } 
        #endregion

        string _dbPassword;
        Guid _currentEobdEcuId;
        /// <summary>
        /// Written by ConfigureManufacturer with the selected manufacturer's id.
        /// </summary>
        Guid currentApplicationId;

        Guid currentLanguageId;         // Use the current language code as the default
        Guid defaultLanguageId;         // Use the current language code as the default

        #region Connection strings
        /// <summary>
        /// Name of the connection string entry the workshop constructor looks up.
        /// GetServerConnectionString uses its own constant with the same text.
        /// </summary>
        const string CONNECTION_STRING_NAME = "DataAccessConnectionString";

        /// <summary>
        /// Return the connection string for any server other than the workshop server.
        /// </summary>
        private string GetServerConnectionString()
        {
            const string connectionStringName = "DataAccessConnectionString";

            System.Configuration.ConnectionStringSettings seetings;
            // ConfigurationManager returns null for a name that has no entry, which the check
            // below turns into an exception.
            seetings = System.Configuration.ConfigurationManager.ConnectionStrings[connectionStringName];

            // On a server a missing entry is fatal: construction throws
            // ConfigurationErrorsException, and the Instance getter propagates it.
            if (seetings == null)
                throw new System.Configuration.ConfigurationErrorsException(
                    "There is no DataAccessConnectionString specified in the configuration file");

            return seetings.ConnectionString;
        }

		/// <summary>
		/// Add the database password into the connection string
		/// </summary>
		public string AddConnectionStringPassword(string connString)
		{
            // Every occurrence of the six-character marker in the connection string is replaced by
            // the extracted password. The pattern has no special regex characters, so it matches
            // literally.
            connString = new System.Text.RegularExpressions.Regex("XXXXXX").Replace(connString, _dbPassword);
                                
            // The folder token is expanded to FolderPath.CommonApplicationData so that, for
            // example, a file-based database path can sit under the common application data
            // folder.
            if(connString.IndexOf("%COMMONAPPDATA%") > -1)
                connString = connString.Replace( "%COMMONAPPDATA%", FolderPath.CommonApplicationData );

            return connString;
		}
		#endregion

        /// <summary>
        /// Takes an ECU Mnemonic from the DB and returns the ECU Int ID that is used to communicate /w the Comms Fw.
        /// </summary>
        /// <param name="ecuId">ECU ID.</param>
        /// <returns>ECU Int ID.</returns>
        public int EcuIdFromGuid(Guid ecuId)
        {
            // Translates an ECU GUID into the integer id used by the comms layer.
            // GetActuatorsByEcuGuid calls it first because its actuator query is keyed on the
            // integer id.
            var command = dbAccess.CreateCommand(Queries.GetIntIdFromEcuGuid);
            dbAccess.AddParameter(command, "@EcuID", DbType.Guid, ecuId);

            object returnValue = command.ExecuteScalar();

            // Providers differ in the boxed integer type they return. SQLite returns Int64, so the
            // long is unboxed before narrowing, as unboxing a boxed long straight to int throws
            // InvalidCastException. With no matching row the scalar is null and the unboxing cast
            // throws.
            if (returnValue is long)
                return (int) (long) returnValue;
            else
                return (int)returnValue;
        }

        /// <summary>
        /// take an ECU Int ID that is used to communicate /w the Comms Fw and return the ECU Guid
        /// </summary>
        /// <param name="ecuId">intEcuId</param>
        /// <returns>Guid EcuId</returns>
        public Guid GetEcuGuidFromInt(int ecuId)
        {
            // Reverse of EcuIdFromGuid: looks up the GUID for a comms-layer integer ECU id.
            var command = dbAccess.CreateCommand(Queries.GetEcuGuidFromInt);
            dbAccess.AddParameter(command, "@EcuID", DbType.Int32, ecuId);

            try
            {
                // When no row matches, ExecuteScalar returns null, and unboxing null to Guid
                // throws NullReferenceException. The catch below turns that case into Guid.Empty.
                return (Guid)command.ExecuteScalar();
            }
            catch (NullReferenceException)
            {
                return Guid.Empty;
            }
        }

        #region DataReader helper functions
        /// <summary>
        /// A NULL column reads as false, so a missing flag behaves like an explicit false. A column
        /// name not in the result set still throws from GetOrdinal.
        /// </summary>
        static bool GetBooleanByOrdinalHelper(IDataReader rdr, string colName)
        {
            int ordinal = rdr.GetOrdinal(colName);
            return !rdr.IsDBNull(ordinal) && rdr.GetBoolean(ordinal);
        }

        /// <summary>
        /// Convenience overload: a NULL column reads as 0.
        /// </summary>
        short GetInt16ByOrdinalHelper(IDataReader rdr, string colName)
        {
            const short defaultValue = 0;
            return GetInt16ByOrdinalHelper(rdr, colName, defaultValue);
        }

        /// <summary>
        /// Returns defaultValue for NULL. Otherwise the column must hold a 16-bit integer, because
        /// GetInt16 does not convert from other integer types.
        /// </summary>
        short GetInt16ByOrdinalHelper(IDataReader rdr, string colName, short defaultValue)
        {
            int ordinal = rdr.GetOrdinal(colName);

            if (rdr.IsDBNull(ordinal))
                return defaultValue;

            return rdr.GetInt16(ordinal);
        }

        /// <summary>
        /// Convenience overload: a NULL column reads as 0.
        /// </summary>
        int GetIntByOrdinalHelper(IDataReader rdr, string colName)
        {
            const int defaultValue = 0;
            return GetIntByOrdinalHelper(rdr, colName, defaultValue);
        }

        /// <summary>
        /// Returns defaultValue for NULL and reads the column as a 32-bit integer otherwise.
        /// GetOrdinal throws IndexOutOfRangeException for a column name the result set lacks.
        /// </summary>
        int GetIntByOrdinalHelper(IDataReader rdr, string colName, int defaultValue)
        {
            int ordinal = rdr.GetOrdinal(colName);
            if (rdr.IsDBNull(ordinal))
                return defaultValue;

            return rdr.GetInt32(ordinal);
        }

        /// <summary>
        /// The only helper that also tolerates a missing column: GetOrdinal's
        /// IndexOutOfRangeException is caught and defaultValue returned, so a query set without the
        /// column still yields a value.
        /// </summary>
        static int? GetIntQueryByOrdinalHelper(IDataReader rdr, string colName, int? defaultValue)
        {
            try
            {
                var ordinal = rdr.GetOrdinal(colName);
                return !rdr.IsDBNull(ordinal) ? rdr.GetInt32(ordinal) : defaultValue;
            }
            catch (IndexOutOfRangeException)
            {
                return defaultValue; // a col could be missing when we assign SQL queries from the outside. e.g. SpeedoLiveQuery
            }
        }

        /// <summary>
        /// Convenience overload: a NULL column reads as 0.0.
        /// </summary>
        static double GetDoubleByOrdinalHelper(IDataReader rdr, string colName)
        {
            const double defaultValue = 0.0;
            return GetDoubleByOrdinalHelper(rdr, colName, defaultValue);
        }

        /// <summary>
        /// Reads the column as a single-precision float and widens it to double. A stored 0.1
        /// therefore comes back as about 0.100000001490116, not exactly 0.1.
        /// </summary>
        static double GetDoubleByOrdinalHelper(IDataReader rdr, string colName, double defaultValue)
        {
            int ordinal = rdr.GetOrdinal(colName);
            return rdr.IsDBNull(ordinal)
                       ? defaultValue
                       : rdr.GetFloat(ordinal);
        }

        /// <summary>
        /// NULL reads as Guid.Empty, which callers below test to mean "no linked record".
        /// </summary>
        static Guid GetGuidByOrdinalHelper(IDataReader rdr, string colName)
        {
            int ordinal = rdr.GetOrdinal(colName);
            return rdr.IsDBNull(ordinal)
                       ? Guid.Empty
                       : rdr.GetGuid(ordinal);
        }

        /// <summary>
        /// Convenience overload: a NULL column reads as an empty string.
        /// </summary>
        static string GetStringByOrdinalHelper(IDataReader rdr, string colName)
        {
            const string defaultValue = "";
            return GetStringByOrdinalHelper(rdr, colName, defaultValue);
        }

        /// <summary>
        /// Uses the indexer and ToString, so any column type works: an integer 5 gives "5". Numbers
        /// are formatted with the current culture, so decimals may use a comma on some machines.
        /// </summary>
        protected static string GetStringByOrdinalHelper(IDataReader rdr, string colName, string defaultValue)
        {
            return (rdr.IsDBNull(rdr.GetOrdinal(colName)) ? defaultValue : rdr[colName].ToString());
        }

        /// <summary>
        /// Returns an empty list, not null, for a NULL column. A non-null value must be text of
        /// space-separated hex bytes, or the cast or StringToByteList throws.
        /// </summary>
        protected static List<byte> GetByteListByOrdinalHelper(IDataReader rdr, string colName)
        {
            int ordinal = rdr.GetOrdinal(colName);
            List<byte> bytes = new List<byte>();
            if (!rdr.IsDBNull(ordinal))
            {
                bytes = StringToByteList((string)rdr[ordinal]);
            }
            return bytes;
        }
        #endregion

        #region Generic Actuator Functions

        /// <summary>
        /// The whole row is mapped inside one try. Any exception, such as a missing column or bad
        /// hex, makes the method return null instead of a partly filled item, so callers may
        /// receive null entries.
        /// </summary>
        private ActuatorItem ReadActuatorData(IDataReader results)
        {
            var actuator = new ActuatorItem();

            try
            {
                // The positional fields below come straight from integer columns, and NULL reads
                // as 0.
                actuator.ActuatorArrayPosition = GetIntByOrdinalHelper(results, "ActArrayPosition");
                actuator.ActuatorBitPosition = GetIntByOrdinalHelper(results, "ActBitPosition");
                actuator.Mnemonic = GetStringByOrdinalHelper(results, "AbstractMnemonic");
                actuator.DataLength = GetIntByOrdinalHelper(results, "DataLength");
                actuator.DataPosition = GetIntByOrdinalHelper(results, "DataPosition");
                actuator.DefaultForceValue = GetIntByOrdinalHelper(results, "DefaultForceValue");

                int minValue = GetIntByOrdinalHelper(results, "MinValue");
                actuator.MinValue = minValue;
                int maxValue = GetIntByOrdinalHelper(results, "MaxValue");
                actuator.MaxValue = maxValue;

                // The abstract mnemonic is read again here and passed through Localise to give the
                // display description. Mnemonic itself is overwritten further down from the
                // Mnemonic column.
                string mnemonic = GetStringByOrdinalHelper(results, "AbstractMnemonic");
                actuator.ShortDescription = mnemonic.Localise();

                string helpText = GetStringByOrdinalHelper(results, "HelpTextMnemonic");
                actuator.HelpText = helpText.Localise();

                string postText = GetStringByOrdinalHelper(results, "PostActuatorHelpTextMnemonic");
                actuator.PostHelpText = postText.Localise();

                string preText = GetStringByOrdinalHelper(results, "PreActuatorHelpTextMnemonic");
                actuator.PreHelpText = preText.Localise();

                string unitText = GetStringByOrdinalHelper(results, "UnitTextMnemonic");
                actuator.Units = unitText.Localise();

                ActuatorControlType parseControlType = ActuatorControlType.Unspecified;
                // ControlType text must parse to an ActuatorControlType member. If it does not,
                // the row is rejected and null returned before any later column is read.
                if (EnumUtil.TryParse(GetStringByOrdinalHelper(results, "ControlType"), out parseControlType))
                {
                    actuator.ControlType = parseControlType;
                }
                else
                {
                    return null;
                }

                actuator.IsExclusive = GetBooleanByOrdinalHelper(results, "IsExclusive");
                actuator.Timeout = GetIntByOrdinalHelper(results, "Timeout");
                actuator.ForceCount = GetIntByOrdinalHelper(results, "ForceCount");
                actuator.DefaultForceValue = GetIntByOrdinalHelper(results, "DefaultForceValue");
                actuator.IsDigital = GetBooleanByOrdinalHelper(results, "IsDigital");

                // The signed column is cast to uint. In the default unchecked context a stored -1
                // becomes 0xFFFFFFFF, so full 32-bit masks can be stored as negative integers.
                actuator.Mask = (uint)GetIntByOrdinalHelper(results, "Mask");
                // Scale and offset are read as floats (see GetDoubleByOrdinalHelper) and narrowed
                // back to float.
                actuator.Scale = (float)GetDoubleByOrdinalHelper(results, "Scale");
                actuator.Offset = (float)GetDoubleByOrdinalHelper(results, "Offset");

                actuator.UID = GetGuidByOrdinalHelper(results, "id"); 
                // This assignment replaces the value taken from AbstractMnemonic earlier, so the
                // item ends up with the Mnemonic column's value.
                actuator.Mnemonic = GetStringByOrdinalHelper(results, "Mnemonic");

                // RequestData is optional. When present it is hex text such as "22 F1 90", which
                // becomes a three-byte Message. Invalid text throws and, through the outer catch,
                // drops the whole row.
                int ordinal = results.GetOrdinal("RequestData");
                if (!results.IsDBNull(ordinal))
                {
                    string requestData = (string)results[ordinal];
                    actuator.Request = new Message(StringToByteList(requestData).ToArray());
                }
                actuator.PayloadLength = GetIntByOrdinalHelper(results, "PayloadLength");

                actuator.ActuatorDisplayGroupMnemonic = GetStringByOrdinalHelper(results, "ActuatorDisplayGroupMnemonic");
                actuator.ActuatorRoutineGroup = GetStringByOrdinalHelper(results, "ActuatorRoutineGroup");

                // These ids are copied into locals so the delegates below capture plain Guid
                // values rather than the reader, which has moved on or been closed by the time
                // they run.
                Guid actuatorItemMapGuid = GetGuidByOrdinalHelper(results, "ActuatorItemMapGuid");
                Guid actuatorPostRoutineGuid = GetGuidByOrdinalHelper(results, "PostRoutineGuid");
                Guid actuatorPreRoutineGuid = GetGuidByOrdinalHelper(results, "PreRoutineGuid");

                string dllName = GetStringByOrdinalHelper(results, "ActuatorDLLName");
                string className = GetStringByOrdinalHelper(results, "ActuatorClassName");
                string namespaceName = GetStringByOrdinalHelper(results, "ActuatorNamespaceName");

                // A strategy class is attached only when the DLL, namespace and class names are
                // all non-empty. Otherwise StrategyClass keeps its default.
                if (!string.IsNullOrEmpty(dllName) && !string.IsNullOrEmpty(className) && !string.IsNullOrEmpty(namespaceName))
                {
                    actuator.StrategyClass = new AssemblyClassData(dllName, namespaceName, className);
                }

                // Extended Actuator Data
                actuator.PreDefaultForceValue = GetIntByOrdinalHelper(results, "PreActuatorDefaultForceValue");
                actuator.PostDefaultForceValue = GetIntByOrdinalHelper(results, "PostActuatorDefaultForceValue");

                // Enable Launch of Late Loaded Data
                actuator.DigitalMappingGroupsRetrievalAction = () => GetActuatorMappingGroups(actuatorItemMapGuid);
                actuator.PreRoutinesRetrievalAction = () => GetActuatorPreRoutines(actuatorPreRoutineGuid);
                actuator.PostRoutinesRetrievalAction = () => GetActuatorPostRoutines(actuatorPostRoutineGuid);

                // These columns exist only in some query sets. Failures here are swallowed so the
                // actuator is still returned with default values for them. A failure on
                // RequestGuid also skips the ObdDongle column.
                try
                {
                    Guid requestResponseId = GetGuidByOrdinalHelper(results, "RequestGuid");
                    if (!String.IsNullOrEmpty(requestResponseId.ToString()))
                    {
                        actuator.RequestResponseId = requestResponseId;
                    }

                    // Read after RequestResponseId, so a query set lacking RequestGuid never
                    // reaches this line.
                    actuator.ObdDongleActuatorItemType = GetStringByOrdinalHelper(results, "ObdDongleActuatorItemType");
                }
                catch (Exception)
                {
                }
                
            }
            catch (Exception)
            {
                return null;
            }

            return actuator;
        }

        /// <summary>
        /// Returns a list of actuators for the ECU requested
        /// </summary>
        public List<ActuatorItem> GetActuatorsByEcuGuid(Guid ecuId)
        {
            // The actuator query is keyed by the integer ECU id, so this runs an extra scalar
            // query through EcuIdFromGuid before the main query.
            IDbCommand command = dbAccess.CreateCommand(Queries.GetActuatorsByEcu);
            dbAccess.AddParameter(command, "@EcuIntID", DbType.Int32, EcuIdFromGuid(ecuId));
            

            List<ActuatorItem> actuators = new List<ActuatorItem>();
            using (IDataReader results = command.ExecuteReader())
            {
                while (results.Read())
                {
                    // Rows that ReadActuatorData rejects are added as null, so the returned list
                    // can contain null entries.
                    actuators.Add(ReadActuatorData(results));
                }
            }

            return actuators;
        }

        /// <summary>
        /// Calls the equivlaent routines in DBAccess to populate the map data elements
        /// </summary>
        private List<ActuatorDataMapping> GetActuatorMapList(Guid actuatorItemMapID)
        {
            // Builds the flat list of display mappings for one actuator map.
            // GetActuatorMappingGroups then buckets it by DisplayOrder.
            List<ActuatorDataMapping> mappingItems = new List<ActuatorDataMapping>();
            string query = Queries.GetActuatorDisplayMapData;
            IDbCommand command = dbAccess.CreateCommand(query);

            dbAccess.AddParameter(command, "@ActuatorItemMapID", DbType.Guid, actuatorItemMapID);

            using (IDataReader results = command.ExecuteReader())
            {
                while (results.Read())
                {
                    // GetActuatorDisplayMapData returns null for a row it cannot read, and such a
                    // null goes into the list as is.
                    mappingItems.Add(GetActuatorDisplayMapData(results));
                }
            }

            //Sort so that the items will be returned in order of 
            // DisplayOrder.
            mappingItems.Sort((object1, object2) => object1.DisplayOrder.CompareTo(object2.DisplayOrder));
            // List.Sort is not stable, so rows with equal DisplayOrder may come out in any
            // relative order. GetActuatorMappingGroups re-sorts each bucket by RequestOrder.
            return mappingItems;

        }

        /// <summary>
        /// Target of the DigitalMappingGroupsRetrievalAction delegate. Groups mappings by
        /// DisplayOrder, then orders each group by RequestOrder. Example: (D1,R2), (D1,R1), (D2,R1)
        /// gives {1: [R1, R2], 2: [R1]}.
        /// </summary>
        private Dictionary<int, List<ActuatorDataMapping>> GetActuatorMappingGroups(
            Guid actuatorItemMapGuid)
        {
            List<ActuatorDataMapping> maps = GetActuatorMapList(actuatorItemMapGuid);

            var mappingGroups = new Dictionary<int, List<ActuatorDataMapping>>();

            foreach (var actuatorDataMapping in maps)
            {
                // The first mapping seen for a display order creates its bucket, and later ones
                // with the same order are appended to it.
                if (!mappingGroups.ContainsKey(actuatorDataMapping.DisplayOrder))
                {
                    var list = new List<ActuatorDataMapping> { actuatorDataMapping };
                    mappingGroups.Add(actuatorDataMapping.DisplayOrder, list);
                }
                else
                {
                    mappingGroups[actuatorDataMapping.DisplayOrder].Add(actuatorDataMapping);
                }

            }

            foreach (KeyValuePair<int, List<ActuatorDataMapping>> pair in mappingGroups)
            {
                // Orders the requests within one display slot by RequestOrder. The bucket keys
                // themselves are not sorted here.
                pair.Value.Sort((object1, object2) => object1.RequestOrder.CompareTo(object2.RequestOrder));
            }

            return mappingGroups;
        }

        /// <summary>
        /// Builds one ActuatorItemGroup per distinct GroupId in first-seen row order. The query
        /// returns one row per group member, so group columns repeat on every row.
        /// </summary>
        public List<ActuatorItemGroup> GetActuatorItemGroups(Guid ecuId)
        {

            // Dictionary for lookup by id, list to keep first-seen order, because the dictionary's
            // enumeration order is not relied on.
            var actuatorItemGroupsDict = new Dictionary<Guid, ActuatorItemGroup>();
            var actuatorItemGroups = new List<ActuatorItemGroup>();

            IDbCommand command = dbAccess.CreateCommand(Queries.GetActuatorItemGroups);
            dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);

            IDataReader results = null;
            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    Guid groupId = GetGuidByOrdinalHelper(results, "GroupId");
                    ActuatorItemGroup actuatorItemGroup;
                    if (!actuatorItemGroupsDict.TryGetValue(groupId, out actuatorItemGroup))
                    {
                        // Mnemonic and Description come from the group's first row only. ToString
                        // turns a NULL into an empty string.
                        actuatorItemGroup = new ActuatorItemGroup(groupId, results["Mnemonic"].ToString(),
                            results["Description"].ToString());
                        actuatorItemGroupsDict.Add(groupId, actuatorItemGroup);
                        actuatorItemGroups.Add(actuatorItemGroup);
                    }
                    // Every row, including the one that created the group, contributes its
                    // actuator item id. Duplicate ids are not filtered here.
                    actuatorItemGroup.AddActuatorItem(GetGuidByOrdinalHelper(results, "ActuatorItemId"));

                }

            }
            finally
            {
                // The reader is closed here even if a cast or Read throws.
                if (results != null)
                    results.Close();
            }

            return actuatorItemGroups;
        }

        /// <summary>
        /// Returns the list of pre routines for the associated actuator
        /// </summary>
        private List<ActuatorPrePostRoutine> GetActuatorPreRoutines(Guid preRoutineGuid)
        {
            // Target of PreRoutinesRetrievalAction: loads the pre routines that share the given
            // abstract id and returns them ordered by RoutineOrder.
            List<ActuatorPrePostRoutine> prePostRoutines = new List<ActuatorPrePostRoutine>();
            string query = Queries.GetPreRoutinesByActuator;
            IDbCommand command = dbAccess.CreateCommand(query);

            dbAccess.AddParameter(command, "@ActuatorPrePostRoutinesAbstractID", DbType.Guid, preRoutineGuid);

            using (IDataReader results = command.ExecuteReader())
            {
                while (results.Read())
                {
                    // A row that GetActuatorPrePostData cannot read is added as null.
                    prePostRoutines.Add(GetActuatorPrePostData(results));
                }
            }

            //Sort so that the items will be returned in order of 
            // routine order.
            prePostRoutines.Sort((object1, object2) => object1.RoutineOrder.CompareTo(object2.RoutineOrder));
            // Sort is not stable, so routines with the same RoutineOrder may swap places.
            return prePostRoutines;
        }

        /// <summary>
        /// Returns the list of post routines for the associated actuator
        /// </summary>
        private List<ActuatorPrePostRoutine> GetActuatorPostRoutines(Guid postRoutineGuid)
        {
            // Target of PostRoutinesRetrievalAction. Same shape as GetActuatorPreRoutines, but
            // with the post-routine query.
            List<ActuatorPrePostRoutine> prePostRoutines = new List<ActuatorPrePostRoutine>();
            string query = Queries.GetPostRoutinesByActuator;
            IDbCommand command = dbAccess.CreateCommand(query);


            dbAccess.AddParameter(command, "@ActuatorPrePostRoutinesAbstractID", DbType.Guid, postRoutineGuid);

            using (IDataReader results = command.ExecuteReader())
            {
                while (results.Read())
                {
                    // A row that GetActuatorPrePostData cannot read is added as null.
                    prePostRoutines.Add(GetActuatorPrePostData(results));
                }
            }

            //Sort so that the items will be returned in order of 
            // routine order.
            prePostRoutines.Sort((object1, object2) => object1.RoutineOrder.CompareTo(object2.RoutineOrder));
            // Sort is not stable, so routines with the same RoutineOrder may swap places.
            return prePostRoutines;
        }
        /// <summary>
        /// Maps one pre or post routine row. Any exception while reading returns null for that row
        /// rather than a partly filled object.
        /// </summary>
        private ActuatorPrePostRoutine GetActuatorPrePostData(IDataReader results)
        {
            ActuatorPrePostRoutine routineData = new ActuatorPrePostRoutine();

            try
            {
                routineData.FunctionName = GetStringByOrdinalHelper(results, "FunctionName");
                routineData.ClassName = GetStringByOrdinalHelper(results, "ClassName");
                routineData.NamespaceName = GetStringByOrdinalHelper(results, "NamespaceName");
                routineData.DLLName = GetStringByOrdinalHelper(results, "DLLName");
                routineData.Description = GetStringByOrdinalHelper(results, "Description");
                routineData.BytePosition = GetIntByOrdinalHelper(results, "BytePosition");
                routineData.DataLength = GetIntByOrdinalHelper(results, "DataLength");

                // Signed column cast to uint, so a stored -1 gives 0xFFFFFFFF in the default
                // unchecked context.
                routineData.Mask = (uint)GetIntByOrdinalHelper(results, "Mask");
                routineData.Scale = (float)GetDoubleByOrdinalHelper(results, "Scale");
                routineData.Offset = (float)GetDoubleByOrdinalHelper(results, "Offset");

                // The expected range bounds are read as floats and default to 0.0 when NULL.
                routineData.ExpectedValueMin = (float)GetDoubleByOrdinalHelper(results, "ExpectedValueMin");
                routineData.ExpectedValueMax = (float)GetDoubleByOrdinalHelper(results, "ExpectedValueMax");

                routineData.RoutineOrder = GetIntByOrdinalHelper(results, "RoutineOrder");
                routineData.RoutineDelay = GetIntByOrdinalHelper(results, "RoutineDelay");

                routineData.RequestResponseId = GetGuidByOrdinalHelper(results, "RequestGuid");
                routineData.PrePostId = GetGuidByOrdinalHelper(results, "PrePostRoutineAbstractGuid");
                // The byte list helper returns an empty list for NULL, so the check below passes
                // and a NULL RequestData yields a Message built from an empty array.
                List<byte> requestBytes = GetByteListByOrdinalHelper(results, "RequestData");
                if (requestBytes != null)
                {
                    routineData.Request = new Message(requestBytes.ToArray());
                }
                routineData.PayloadLength = GetIntByOrdinalHelper(results, "PayloadLength");

                // Reading this column still requires it to exist in the result set; if it is
                // missing, the exception makes the whole row return null.
                Guid prePostItemDataGuid = GetGuidByOrdinalHelper(results, "ActuatorDataItemGuid");

            }
            catch (Exception)
            {
                return null;
            }

            return routineData;
        }
        /// <summary>
        /// Maps one actuator display-mapping row. Any exception returns null for that row.
        /// </summary>
        private ActuatorDataMapping GetActuatorDisplayMapData(IDataReader results)
        {
            ActuatorDataMapping displayMapData = new ActuatorDataMapping();

            try
            {
                displayMapData.DisplayOrder = GetIntByOrdinalHelper(results, "DisplayOrder");

                // Display text is built only when the text id, mnemonic and text are all non-NULL.
                // A NULL in any of them leaves DisplayText at its default.
                int ordinal = results.GetOrdinal("DisplayTextGuid");
                if (!results.IsDBNull(ordinal))
                {
                    Guid id = (Guid)results[ordinal];
                    ordinal = results.GetOrdinal("DisplayTextMnemonic");
                    if (!results.IsDBNull(ordinal))
                    {
                        string mnemonic = (string)results[ordinal];
                        ordinal = results.GetOrdinal("DisplayText");
                        if (!results.IsDBNull(ordinal))
                        {
                            string text = (string)results[ordinal];
                            // The TextData's ToString output is what gets stored as the display
                            // string.
                            displayMapData.DisplayText = new TextData(id, mnemonic, text).ToString();
                        }
                    }
                }

                // UID and ActuatorMapId (set below) are both taken from the same id column.
                displayMapData.UID = GetGuidByOrdinalHelper(results, "id");
                displayMapData.OverrideRX = GetStringByOrdinalHelper(results, "OverrideRX");
                displayMapData.OverrideTX = GetStringByOrdinalHelper(results, "OverrideTX");
                displayMapData.PayloadLength = GetIntByOrdinalHelper(results, "PayloadLength");
                displayMapData.Data = GetByteListByOrdinalHelper(results, "Data");
                displayMapData.DataLength = GetIntByOrdinalHelper(results, "DataLength");
                displayMapData.RequestOrder = GetIntByOrdinalHelper(results, "RequestOrder");
                displayMapData.RequestDelay = GetIntByOrdinalHelper(results, "RequestDelay");

                // RequestData combines the request mnemonic with the request and expected response
                // bytes. Each byte column reads as an empty list when NULL.
                displayMapData.RequestData = new Brinetra.ThreeG.DataTypes.Actuators.RequestData
                                                 (GetStringByOrdinalHelper(results, "RequestMnemonic"),
                                                       GetByteListByOrdinalHelper(results, "RequestData"),
                                                       GetByteListByOrdinalHelper(results, "RequestResponse"));
                displayMapData.RequestResponseId =
                    GetGuidByOrdinalHelper(results, "RequestGuid");
                displayMapData.ActuatorMapId = GetGuidByOrdinalHelper(results, "id");
                displayMapData.Mnemonic = GetStringByOrdinalHelper(results, "DisplayTextMnemonic");
            }
            catch (Exception)
            {
                return null;
            }

            return displayMapData;
        }

        /// <summary>
        /// Parses hex bytes separated by single spaces: "0A FF" gives [10, 255]. An empty string or
        /// a double space produces an empty token, and byte.Parse then throws FormatException.
        /// </summary>
        static List<byte> StringToByteList(string inputString)
        {
            List<byte> bytelist = new List<byte>();
            string[] readString = inputString.Split(' ');
            for (int count = 0; count < readString.Length; count++)
            {
                bytelist.Add(byte.Parse(readString[count], NumberStyles.HexNumber));
            }
            return bytelist;
        }

        #endregion

        #region Wake Up Functions
        /// <summary>
        /// Returns wake-up step.
        /// </summary>
        public WakeupStep GetInitialAutodetectStep(Guid ecuId)
        {
            // Two-step lookup. First find the ECU's initial autodetect step id, then load that
            // step as a wakeup step. Returns null when either lookup finds no row.
            string query;
            IDbCommand command;
            IDataReader results = null;
            Guid initialStepID = Guid.Empty;
            WakeupStep wakeupStep = null;

            query = Queries.GetInitialAutodetectStep;
            command = dbAccess.CreateCommand(query);
            dbAccess.AddParameter(command,
                                 "@EcuId",
                                 DbType.Guid,
                                 ecuId);

            try
            {

                // This query is exectued to get the autodetectStepID whose autodetect
                // step class has the IsInitialStep field set to TRUE.
                results = command.ExecuteReader();
                // Only the first row is used. If several steps are flagged initial, the query's
                // row order decides which one wins.
                if (results.Read())
                {
                    initialStepID = GetGuidByOrdinalHelper(results, "PK_AutodetectStepID");
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            // Now that we have the autodetect step ID, use it to populate the
            // wakeup step.
            if (initialStepID == Guid.Empty) return null;

            // Reached only when an initial step id was found. The same wakeup-step query is used
            // by GetAutodetectStep.
            query = Queries.GetAutodetectWakeupStep;
            command = dbAccess.CreateCommand(query);
            dbAccess.AddParameter(command,
                                 "@autodetectStepID",
                                 DbType.Guid,
                                 initialStepID);
            // Cleared so the finally below cannot close the first, already closed reader again if
            // the next ExecuteReader throws.
            results = null;

            try
            {
                results = command.ExecuteReader();
                if (results.Read())
                {
                    wakeupStep = new WakeupStep();
                    // The common step columns are loaded first, then the wakeup-specific ones,
                    // both from the same current row.
                    LoadAutodetectStepData(results, wakeupStep);
                    LoadWakeupStepData(results, wakeupStep);
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            return wakeupStep;           
        }

        /// <summary>
        /// Resolves a step id to its concrete type by trying the wakeup, then the command, then the
        /// user-input query. The first query that returns a row decides the type; null means no
        /// query matched.
        /// </summary>
        public AutodetectStep GetAutodetectStep( Guid autodetectStepID )
        {
            AutodetectStep step = null;

            string query = Queries.GetAutodetectWakeupStep;
            IDbCommand command = dbAccess.CreateCommand(query);
            dbAccess.AddParameter(command,
                                 "@autodetectStepID",
                                 DbType.Guid,
                                 autodetectStepID);
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();
                if (results.Read())
                {
                    step = new WakeupStep();
                    LoadAutodetectStepData(results, step);
                    // The step was created as a WakeupStep just above, so this cast cannot fail.
                    LoadWakeupStepData(results, (WakeupStep)step);
                }
                else
                {
                    // This is not a wakeup step, see if it is a command tep

                    results.Close();
                    // Each query in the cascade gets a new command. The previous reader is closed
                    // first so only one reader is open at a time on the connection.
                    query = Queries.GetAutodetectCommandStep;
                    command = dbAccess.CreateCommand(query);
                    dbAccess.AddParameter(command,
                                         "@autodetectStepID",
                                         DbType.Guid,
                                         autodetectStepID);
                    results = command.ExecuteReader();

                    if (results.Read())
                    {
                        step = new CommandStep();
                        LoadAutodetectStepData(results, step);
                        // LoadCommandStepData closes the reader itself before loading the lookup
                        // table, and the finally below closes it again.
                        LoadCommandStepData(results, (CommandStep)step);
                    }
                    else
                    {
                        // Not a wakeup step and not a command step
                        // This must be a userinput step
                        results.Close();
                        // The last type tried. If this query also returns no row, step stays null.
                        query = Queries.GetAutodetectUserInputStep;
                        command = dbAccess.CreateCommand(query);
                        dbAccess.AddParameter(command,
                                            "@autodetectStepID",
                                            DbType.Guid,
                                            autodetectStepID);

                        results = command.ExecuteReader();

                        if (results.Read())
                        {
                            step = new UserInputStep();
                            LoadAutodetectStepData(results, step);
                            // LoadUserInputStepData may close the reader when it follows a lookup
                            // table link.
                            LoadUserInputStepData(results, (UserInputStep)step);
                        }
                    }
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }
            return step;
        }

        /// <summary>
        /// Fills the fields shared by every step type. The display and failure texts are resolved
        /// through LanguageManager at load time, so they are in the language current when the step
        /// is read.
        /// </summary>
        void LoadAutodetectStepData(IDataReader results, AutodetectStep autodetectStep)
        {
            autodetectStep.AutodetectStepID = GetGuidByOrdinalHelper(results, "PK_AutodetectStepID");
            autodetectStep.Mnemonic = GetStringByOrdinalHelper(results, "Mnemonic");

            autodetectStep.EcuID = GetGuidByOrdinalHelper(results, "PK_EcuId");

            // Now get the display text. First process the display mnemonic and get
            // the text for that. Then process the failure mnemonic if there is one
            // and get the text or the failure ECU mnemonic.
            autodetectStep.DisplayMnemonic = GetStringByOrdinalHelper(results, "DisplayTextMnemonic");
            autodetectStep.DisplayText = LanguageManager.Instance.GetString(autodetectStep.DisplayMnemonic);

            // A failure path can lead to a next step or straight to an ECU. Either id reads as
            // Guid.Empty when NULL.
            autodetectStep.FailureNextStepId = GetGuidByOrdinalHelper(results, "FK_FailureNextStep_Id");
            autodetectStep.FailureEcuId = GetGuidByOrdinalHelper(results, "FK_FailureEcu_Id");

            autodetectStep.FailureEcuMnemonic = GetStringByOrdinalHelper(results, "FailureTextMnemonic");
            autodetectStep.FailureEcuText =
                LanguageManager.Instance.GetString(autodetectStep.FailureEcuMnemonic);


        }

        /// <summary>
        /// Fills the wakeup-specific fields: layer class ids and the success branch.
        /// </summary>
        void LoadWakeupStepData(IDataReader results, WakeupStep wakeupStep)
        {
            wakeupStep.WakeupStepID = GetGuidByOrdinalHelper(results, "PK_AutodetectWakeUpStepInfoID");

            wakeupStep.PhysicalLayerClassID = GetGuidByOrdinalHelper(results, "FK_PhysicalLayerClassName_Id");
            wakeupStep.ProtocolLayerClassID = GetGuidByOrdinalHelper(results, "FK_ProtocolClassName_Id");
            wakeupStep.ServiceClassID = GetGuidByOrdinalHelper(results, "FK_ServiceClassName_Id");

            wakeupStep.SuccessNextStepId = GetGuidByOrdinalHelper(results, "FK_SuccessNextStep_Id");
            wakeupStep.SuccessEcuId = GetGuidByOrdinalHelper(results, "FK_SuccessEcu_Id"); 

            try
            {
                // IsInitialStep is optional: a result set without the column gives false instead
                // of an error.
                int ordinal = results.GetOrdinal("IsInitialStep");
                wakeupStep.IsInitialStep = results.GetBoolean(ordinal);
            }
            catch (IndexOutOfRangeException)
            {
                wakeupStep.IsInitialStep = false;
            }
        }

        /// <summary>
        /// Reads all command-step columns, then closes the reader before GetAutodetectLookupTable
        /// runs a second query. Any column read must therefore stay above the Close call.
        /// </summary>
        void LoadCommandStepData(IDataReader results, CommandStep commandStep)
        {
            commandStep.CommandStepID = GetGuidByOrdinalHelper(results, "PK_AutodetectCommandStepInfoID");

            commandStep.RequestBytes = GetStringByOrdinalHelper( results, "RequestBytes");
            commandStep.UseUnsolicited = GetBooleanByOrdinalHelper(results, "UseUnsolicited");
            commandStep.UseKeyBytes = GetBooleanByOrdinalHelper(results, "UseKeyBytes");

            commandStep.BytePosition = GetIntByOrdinalHelper(results, "BytePosition");
            
            // Read before the reader is closed; Guid.Empty means the step has no lookup table.
            Guid lookupTableId = GetGuidByOrdinalHelper(results, "FK_AutodetectLookupTable_Id");
            results.Close();

            if (lookupTableId != Guid.Empty)
            {
                commandStep.LookupTable = GetAutodetectLookupTable(lookupTableId);
            }
        }

        /// <summary>
        /// Like LoadCommandStepData. The reader is closed only when a lookup table id is present,
        /// and it must not be used after that.
        /// </summary>
        void LoadUserInputStepData(IDataReader results, UserInputStep userInputStep)
        {

            int ordinal = results.GetOrdinal("PK_AutodetectUserInputStepInfoID");
            if ( ! results.IsDBNull(ordinal) )
            {
                userInputStep.UserInputStepID = results.GetGuid(ordinal);
            }

            ordinal = results.GetOrdinal("FK_AutodetectLookupTable_Id");
            if (!results.IsDBNull(ordinal))
            {
                // Captured before the reader closes, because the next query needs its own reader.
                Guid lookupTableId = results.GetGuid(ordinal);
                results.Close();
                userInputStep.LookupTable = GetAutodetectLookupTable(lookupTableId);
            }
            
        }

        /// <summary>
        /// Returns a table whose LookupData is an empty list, not null, when no rows match, so
        /// callers can iterate without a null check.
        /// </summary>
        public AutodetectLookupTable GetAutodetectLookupTable(Guid lookupTableId)
        {
            AutodetectLookupTable lookupTable = new AutodetectLookupTable()
            {
                LookupTableID = lookupTableId,
                LookupData = new List<AutodetectLookupDataItem>()
            };

            string query = Queries.GetAutodetectLookupTable;
            IDbCommand command = dbAccess.CreateCommand(query);
            dbAccess.AddParameter(command,
                                 "@lookupTableId",
                                 DbType.Guid,
                                 lookupTableId);

            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {

                    AutodetectLookupDataItem lookupData = new AutodetectLookupDataItem()
                    {
                        ResponseData = GetStringByOrdinalHelper(results, "ResponseData").Trim(),
                        StepId = GetGuidByOrdinalHelper(results, "FK_NextStep_Id"),
                        EcuId = GetGuidByOrdinalHelper(results, "PK_EcuId")
                    };

                    lookupTable.LookupData.Add(lookupData);
                }

            }
            finally
            {
                if (results != null)
                    results.Close();
            }            

            return lookupTable;
        }

        /// <summary>
        /// Gathers type/parameter/value triples for one wakeup step into a Configuration. Rows
        /// whose value is NULL, not text, or empty are skipped.
        /// </summary>
        public Configuration GetAutodetectWakeupConfiguration(Guid autodetectWakeupStepId)
        {
            Configuration config;

            string query = Queries.GetAutodetectWakeupConfiguration;
            IDbCommand command = dbAccess.CreateCommand(query);
            dbAccess.AddParameter(command,
                                 "@autodetectWakeupStepId",
                                 DbType.Guid,
                                 autodetectWakeupStepId);

            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                // Config Types can be a pop-up Dialog, a physical layer or a protocol
                config = new Configuration();

                while (results.Read())
                {

                    // NULL or non-text columns become empty strings here, so a NULL Type or Param
                    // is added under an empty key.
                    var configType = ReadStringMightBeNull(results, "Type");
                    var parameter = ReadStringMightBeNull(results, "Param");
                    var paramValue = ReadStringMightBeNull(results, "Value");
                    // The empty test comes before Trim, so a value of "   " passes and is added as
                    // an empty string.
                    if (paramValue != string.Empty)
                    {
                        config.Add(configType, parameter, paramValue.Trim());
                    }
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            return config;
        }

        /// <summary>
        /// Returns the column as text only when it actually holds a string. DBNull or a number both
        /// give an empty string.
        /// </summary>
        static string ReadStringMightBeNull(IDataReader rdr, string column)
        {
            var result = rdr[column];
            return (result is string) ? (string)result : string.Empty;
        }

        /// <summary>
        /// Every row overwrites the result, so with several rows the last one wins. With none, null
        /// is returned. A NULL ServiceName makes the cast throw.
        /// </summary>
        public string GetService(Guid serviceClassId)
        {
            string query = Queries.GetService;
            IDbCommand command = dbAccess.CreateCommand(query);
        
            string service = null;
            dbAccess.AddParameter(command, "@serviceClassId", DbType.Guid, serviceClassId);
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();
                while (results.Read())
                {
                    service = (string)results["ServiceName"];
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            return service;
        }

        /// <summary>
        /// Returns services information.
        /// </summary>
        public List<AssemblyClassData> GetAutodetectServices(Guid autodetectWakeupStepId)
        {
            List<AssemblyClassData> serviceList = new List<AssemblyClassData>();
            string query = Queries.GetAutodetectServices;
            IDbCommand command = dbAccess.CreateCommand(query);

            dbAccess.AddParameter(command, "@autodetectWakeupStepId", DbType.Guid, autodetectWakeupStepId);
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();
                while (results.Read())
                {
                    AssemblyClassData service = new AssemblyClassData((string)results["ServiceDLL"],
                                                                     (string)results["ServiceNameSpace"],
                                                                     (string)results["ServiceClass"]);


                    serviceList.Add(service);
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            return serviceList;
        }


        /// <summary>
        /// Returns null when the query finds no row, because GetAssemblyClassData assigns only on a
        /// hit.
        /// </summary>
        public AssemblyClassData GetAutodetectProtocolLayer(Guid autodetectWakeupStepId)
        {
            AssemblyClassData autodetectProtocolLayer = null;
            GetAssemblyClassData(Queries.GetAutodetectProtocolLayer, 
                autodetectWakeupStepId, 
                ref autodetectProtocolLayer);
            return autodetectProtocolLayer;
        }
        
        /// <summary>
        /// Returns null when the query finds no row, because GetAssemblyClassData assigns only on a
        /// hit.
        /// </summary>
        public AssemblyClassData GetAutodetectPhysicalLayer(Guid autodetectWakeupStepId)
        {
            AssemblyClassData autodetectPhysicalLayer = null;
            GetAssemblyClassData(Queries.GetAutodetectPhysicalLayer,
                autodetectWakeupStepId,
                ref autodetectPhysicalLayer);
            return autodetectPhysicalLayer;
        }

        /// <summary>
        /// Shared by the protocol and physical layer lookups. classData is assigned only when a row
        /// exists, so callers keep their null otherwise. A NULL name column becomes an empty
        /// string.
        /// </summary>
        void GetAssemblyClassData(string commandString, Guid autodetectWakeupStepId, ref AssemblyClassData classData)
        {
            IDbCommand command = dbAccess.CreateCommand(commandString);
            dbAccess.AddParameter(command, "@autodetectWakeupStepId", DbType.Guid, autodetectWakeupStepId);

            using (IDataReader results = command.ExecuteReader(CommandBehavior.SingleResult))
            {
                if (results.Read())
                {
                    var dllName = GetStringByOrdinalHelper(results, "DLL");
                    var nameSpace = GetStringByOrdinalHelper(results, "NameSpace");
                    var className = GetStringByOrdinalHelper(results, "ClassName");

                    classData = new AssemblyClassData(
                        dllName,
                        nameSpace,
                        className);
                }
            }
        }

        #endregion

        #region Ecu Configuration Functions
        /// <summary>
        /// Returns the integer ID that corresponds to the class name ID.
        /// </summary>
        /// <param name="classNameId">Class name ID</param>
        /// <returns>Integer ID</returns>
        public int GetIDFromClassNameID(Guid classNameId)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetIDFromClassNameID);
            dbAccess.AddParameter(command,
                                 "@PKID",
                                 DbType.Guid,
                                 classNameId);
            IDataReader results = null;
            int PK_ID = 0;
            try
            {

                results = command.ExecuteReader();
                if (results.Read())
                {
                    PK_ID = GetIntByOrdinalHelper(results, "PK_ID");
                }

            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            return PK_ID;
        }
        #endregion

        #region Manufacturer Home Screen

        #region Cable Information
        /// <summary>
        /// Returns a list of Cable information for the ECU and active location menu item 
        /// configured to display on the machine
        /// </summary>
        /// <returns>A list of cable information</returns>
        public List<CableItem> GetMenuItemCableInfo(Guid menuItemId)
        {
            IDbCommand command;
            // When the provider can't bind parameters inside a nested subquery, the id is inlined
            // as a quoted literal. Guid.ToString yields only hex digits and hyphens, so the
            // literal cannot contain a quote.
            if (dbAccess.SupportsParametersOnNestedSubQuery)
            {
                command = dbAccess.CreateCommand(Queries.GetMenuItemCableInfo);
                dbAccess.AddParameter(command, "@menuItemId", DbType.Guid, menuItemId);
            }
            else
            {
                // In SQLite we don't want a parameter as a query parameter, we'll want it embedded directly as a constant
                string queryString = Queries.GetMenuItemCableInfo.Replace("@menuItemId", "'" + menuItemId + "'");
                command = dbAccess.CreateCommand(queryString);
            }
            
            // Both branches finish with a ready command, and UnpackCableItemList executes it.
            return UnpackCableItemList(command);
        }

        List<CableItem> UnpackCableItemList(IDbCommand command)
        {
            // One CableItem per row, in query order. An empty result gives an empty list.
            List<CableItem> cableInfo = new List<CableItem>();
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    CableItem cableItem = UnpackCableItem(results);
                    cableInfo.Add(cableItem);
                }
            }
            finally
            {
                results.Close();
            }

            return cableInfo;
        }


        /// <summary>
        /// CablePartNumber is filled from the CableName column. Every field defaults to an empty
        /// string when NULL.
        /// </summary>
        CableItem UnpackCableItem(IDataReader rdr)
        {
            return new CableItem()
            {
                CableDescriptionMnemonic = GetStringByOrdinalHelper(rdr, "CableDescriptionMnemonic"),
                ConnectorDescriptionMnemonic = GetStringByOrdinalHelper(rdr, "ConnectorDescriptionMnemonic"),
                CablePartNumber = GetStringByOrdinalHelper(rdr, "CableName"),
                CablePicture = GetStringByOrdinalHelper(rdr, "CablePicture")
            };
        }

        #endregion

        #region ECU Connector Information
        /// <summary>
        /// Returns a list of ECU connectors information that are displayed on the Menu Screen
        /// </summary>
        /// <returns>A list of ECU Connector Location Information</returns>
        public List<ConnectorLocationItem> GetMenuItemConnectorLocationInfo(Guid menuItemId)
        {
            List<ConnectorLocationItem> connectorInfo = new List<ConnectorLocationItem>();
            IDbCommand command;

            // Same inlining rule as GetMenuItemCableInfo for providers that can't bind parameters
            // in nested subqueries.
            if (dbAccess.SupportsParametersOnNestedSubQuery)
            {
                command = dbAccess.CreateCommand(Queries.GetMenuItemConnectorLocationInfo);
                dbAccess.AddParameter(command, "@menuItemId", DbType.Guid, menuItemId);
            }
            else
            {
                // In SQLite we don't want a parameter as a query parameter, we'll want it embedded directly as a constant
                string queryString = Queries.GetMenuItemConnectorLocationInfo.Replace("@menuItemId", "'" + menuItemId + "'");
                command = dbAccess.CreateCommand(queryString);
            }

            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    // Each row becomes one location. The picture field takes the ImageName column,
                    // and NULLs become empty strings.
                    ConnectorLocationItem location = new ConnectorLocationItem();
                    location.ConnectorLocationDescription = GetStringByOrdinalHelper(results, "LocationDescriptionText");
                    location.ConnectorLocationDescriptionMnemonic = GetStringByOrdinalHelper(results, "LocationDescriptionMnemonic");
                    location.ConnectorLocationPicture = GetStringByOrdinalHelper(results, "ImageName");
                    connectorInfo.Add(location);
                }
            }
            finally
            {
                results.Close();
            }

            return connectorInfo;
        }

        #endregion

        #endregion Manufacturer Home Screen

        #region Dtc Functions

        

        

        /// <summary>
        /// Private helper function to remove any duplicate DTC found in multiple results tables (ie ECU & OBD
        /// Note this only de-dups on bit encoded and normal dtc's.  PresetTestDtc's are only returned from ECU Dtc table and will be bit-encoded
        /// so will always be unique (as far as I understand).
        /// </summary>
        /// <param name="inputList">The unmodified list of DTC read from the tables</param>
        /// <returns>An untouched list of DTCs read from the tables, but with all the duplicates removed</returns>
        #region Dtc De-dup Helper Function
        public static List<DTCData> removeDuplicates(List<DTCData> inputList)
        {
            // An object to keep track of unique entries
            Dictionary<DTCData, int> uniqueNamesDictionary = new Dictionary<DTCData, int>(new DtcComparer());

            // A list to keep track of the ordering with de-duped numbers
            List<DTCData> uniqueNamesList = new List<DTCData>();

            // Read all the DTC's and check the dictionary for duplicates
            foreach (DTCData dtcData in inputList)
            {
                // check if the dictionary already contains the entry
                if (!uniqueNamesDictionary.ContainsKey(dtcData))
                {
                    // this IS a unique entry so keep track of it in the dictionary and the list to orginal ooder of the entries remain
                    uniqueNamesDictionary.Add(dtcData, 0);
                    // Keeps the first occurrence of each DTC and drops later ones equal under
                    // DtcComparer, keeping input order. Example: A(sig P0100), B(bit-encoded, byte
                    // 2 bit 3, request R), C(sig P0100) gives [A, B].
                    uniqueNamesList.Add(dtcData);
                }
            }

            // if there are duplicates then the Count of uniqueName will be less than firstNames.Count
            return uniqueNamesList;
        }

        #region Dtc Comparer
        /// <summary>
        /// Equality for de-duplication. Bit-encoded DTCs match on byte position, bit position and
        /// request id. Others match on signature text alone, and a bit-encoded DTC never equals a
        /// non-bit-encoded one.
        /// </summary>
        private class DtcComparer : IEqualityComparer<DTCData>
        {
            public bool Equals(DTCData dtc1, DTCData dtc2)
            {
                //ReferenceEquals determines whether the specified Object instances are the same instance. (from MSDN)
                if (ReferenceEquals(dtc1, dtc2))
                    return true;

                if (dtc1 == null || dtc2 == null)
                    return false;

                // Mixed encodings are treated as different DTCs, even if their signatures happen
                // to match.
                if (dtc1.isBitEncoded != dtc2.isBitEncoded)
                {
                    return false;
                }
                   
                // Bit-encoded DTCs are the same only when byte and bit positions match and either
                // both requests are null or both requests carry the same Id.
                if (dtc1.isBitEncoded)
                {
                    if (dtc1.BytePosition == dtc2.BytePosition && dtc1.BitPosition == dtc2.BitPosition)
                    {
                        // Requests must be same reference and not null
                        if (dtc1.Request == null && dtc2.Request != null ||
                            dtc1.Request != null && dtc2.Request == null)
                            return false;
                        else if(dtc1.Request == null && dtc2.Request == null) 
                            return true;

                        // Compare Request GUIDs
                        return  dtc1.Request.Id == dtc2.Request.Id;
                    }
                    else
                        return false;
                }
                // String == compares ordinally and case-sensitively, so "p0100" and "P0100" are
                // different DTCs.
                if (dtc1.DtcSignature == dtc2.DtcSignature) // assume Bit Encodes is false
                    return true;

                return false;
            }

            /// <summary>
            /// Consistent with Equals: equal DTCs share byte/bit or signature. Requests are left
            /// out, and XOR is symmetric, so byte 2/bit 3 and byte 3/bit 2 hash alike; Equals
            /// separates such collisions.
            /// </summary>
            public int GetHashCode(DTCData dtc)
            {
                if (dtc.isBitEncoded)
                    return dtc.BytePosition.GetHashCode() ^ dtc.BitPosition.GetHashCode();
                return dtc.DtcSignature.GetHashCode();
            }
        }
        #endregion // end Dtc Comparer
        #endregion // End of Dtc De-dup Helper Function
        
        /// <summary>
        /// Returns the DTC of the specified ECU with the specified signature.
        /// </summary>
        /// <param name="ecuId">ID of the ECU</param>
        /// <param name="dtcSig">DTC Signature</param>
        /// <returns>A Dtc object</returns>
        public DTCData GetDtc(Guid ecuId, string dtcSig)
        {
            // Equivalent to the three-argument overload with Guid.Empty as the variant id.
            return GetDtc(ecuId, Guid.Empty, dtcSig);
        }

        public DTCData GetDtc(Guid ecuId, Guid variantId, string dtcSig)
        {
            DTCData dtc;
            
            // The ECU's own DTC table is searched first, and the EOBD ECU only when that finds
            // nothing, so an ECU-specific definition wins.
            dtc = GetEcuDtc(ecuId, dtcSig);
            if (dtc != null)
                return dtc;

            dtc = GetEOBD_Dtc(ecuId, dtcSig);
            if (dtc != null)
                return dtc;
                                    
            return null;
        }

        public DTCData GetEcuDtc(Guid ecuId, string dtc)
        {
            // Wraps the single signature in a one-element list. When several rows match, the first
            // row in query order is returned.
            var result = GetEcuDtcList(ecuId, new List<string> { dtc });
            if (result.Count > 0)
                return result[0];
            return null;
        }

        /// <summary>
        /// Builds an OR clause matching any of the signatures and splices it into the $DTC_LIST$
        /// marker of the query text. The ECU id stays a bound parameter.
        /// </summary>
        public List<DTCData> GetEcuDtcList(Guid ecuId, List<string> dtcSignatures)
        {
            StringBuilder builder = new StringBuilder();
            
            for (int index = 0; index < dtcSignatures.Count; index++)
            {
                // A null signature is treated as empty, and embedded quotes are doubled for SQL.
                // ["P0100", "O'X"] becomes "DtcSignature = 'P0100' OR DtcSignature = 'O''X'".
                var item = dtcSignatures[index] ?? string.Empty;
                builder.Append(String.Format("DtcSignature = '{0}'", item.Replace("'", "''")));

                // Need this so we don't add an 'OR' on the last item
                if (index < dtcSignatures.Count - 1)
                {
                    builder.Append(" OR ");
                }
            }

            // With an empty signature list the marker is replaced by nothing at all.
            var queryString = Queries.GetEcuDtcList.Replace("$DTC_LIST$", builder.ToString());
            
            IDbCommand command = dbAccess.CreateCommand(queryString);
            dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);

            return ReadDtcQueryResults(command);
        }

        [Obsolete("Don't call GetVariantDtc. There are no variants, there is only one instance of each ECU")]
        public DTCData GetVariantDtc(Guid variantId, string dtc)
        {
            throw new NotImplementedException("The concepts of Variant DTCs is now obselete.");
        }

        /// <summary>
        /// Returns the DTC data from OBD_dtc table.
        /// </summary>
        /// <returns>Dtc data of the corresponding DTC signature in the OBD_dtc table.</returns>
        public DTCData GetEOBD_Dtc(Guid ecuId, string dtcSig)
        {
            // Convert.ToBoolean returns false for a null string (no such config row), parses
            // "true"/"false" in any case, and throws FormatException for other text.
            string sSupports = GetECUConfigValue(ecuId, "CurrentDefault", "EOBDSupport");
            if (!Convert.ToBoolean(sSupports) || _currentEobdEcuId == Guid.Empty) return null;

            // The lookup runs against the shared EOBD ECU, not the ECU passed in; that ECU only
            // gates whether EOBD is used.
            return GetEcuDtc(_currentEobdEcuId, dtcSig);
        }


        /// <summary>
        /// Takes an SQL command and creates a list of DTCs based on the results
        /// </summary>
        /// <returns>List of DTCs from query</returns>
        #region ReadDtcQueryResults
        private List<DTCData> ReadDtcQueryResults(IDbCommand command)
        {
            // Maps each DTC row. Request carries only the request id, and DtcText only a mnemonic;
            // the text itself is not loaded here.
            List<DTCData> listOfDtcData = new List<DTCData>();
            IDataReader results = command.ExecuteReader();

            while (results.Read())
            {
                DTCData item = new DTCData
                                   {
                                       Id = GetGuidByOrdinalHelper(results, "DtcId"),
                                       DtcSignature = GetStringByOrdinalHelper(results, "DtcSignature"),
                                       DtcDisplay = GetStringByOrdinalHelper(results, "DtcDisplayed"),
                                       isBitEncoded = GetBooleanByOrdinalHelper(results, "isBitEncoded"),
                                       BytePosition = GetInt16ByOrdinalHelper(results, "BytePosition"),
                                       BitPosition = GetInt16ByOrdinalHelper(results, "BitPosition"),
                                       Request = new RequestData(GetGuidByOrdinalHelper(results, "FK_Request_Id")),
                                       PresetTypeText = new TextData
                                                            {
                                                                Id =
                                                                    GetGuidByOrdinalHelper(results,
                                                                                           "FK_PresetTypeText_Id"),
                                                                Mnemonic =
                                                                    GetStringByOrdinalHelper(results,
                                                                                             "PresetTypeMnemonic")
                                                            },
                                       PresetStatusText = new TextData
                                                              {
                                                                  Id =
                                                                      GetGuidByOrdinalHelper(results,
                                                                                             "FK_PresetStatusText_Id"),
                                                                  Mnemonic =
                                                                      GetStringByOrdinalHelper(results,
                                                                                               "PresetStatusMnemonic")
                                                              },
                                       OverrideTX = GetStringByOrdinalHelper(results, "OverrideTX"),
                                       OverrideRX = GetStringByOrdinalHelper(results, "OverrideRX"),
                                       DtcText = new TextData
                                                     {
                                                         Mnemonic = GetStringByOrdinalHelper(results, "TextMnemonic")
                                                     },
                                       DtcParamTypeList = GetGuidByOrdinalHelper(results, "FK_DtcTypeScaling_Id"),
                                       DtcParamStatusList = GetGuidByOrdinalHelper(results, "FK_DtcStatusScaling_Id"),
                                   };
                                        
                listOfDtcData.Add(item);
            }
            // The reader is closed after the whole result set has been read.
            results.Close();

            return listOfDtcData;
        }
        #endregion

        /// <summary>
        /// Returns a list of all the Dtcs for the specified ECU.
        /// </summary>
        /// <param name="ecuId">ID of the ECU</param>
        /// <returns>List of Dtc objects</returns>
        public List<DTCData> GetAllDtcs(Guid ecuId)
        {
            // Same result as GetEcuDtcs; the EOBD DTCs are not included.
            return GetEcuDtcs(ecuId);
        }

        public DTCData GetEOBD_Dtc(string dtc)
        {
            // Goes through GetDtc, so the EOBD ECU's own table is tried first. After that its own
            // EOBDSupport setting decides whether the EOBD lookup runs again.
            if (_currentEobdEcuId == Guid.Empty) return null;
            return GetDtc(_currentEobdEcuId, dtc);
        }
        
        public List<DTCData> GetEcuDtcs(Guid ecuId)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuDtcs);
            dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);

            // Returns an empty list when the ECU has no DTC rows.
            return ReadDtcQueryResults(command);
        }

        [Obsolete("Don't call GetVariantDtcs. There are no variants, there is only one instance of each ECU")]
        public List<DTCData> GetVariantDtcs(Guid variantId)
        {
            throw new NotImplementedException("The concepts of Variant DTCs is now obselete.");
        }

        
        public List<DTCData> GetAllEOBD_Dtcs(Guid ecuId)
        {
            // Get ECU-Specific Dtcs
            var ecuSpecificDtcs = GetEcuDtcs(ecuId);

            // Add the generic EOBD Dtcs
            var eobdDtcs = GetEOBDDtcs(ecuId);

            // Finally, remove any duplicates and return 
            var allEobdDtcs = new List<DTCData>();
            // ECU-specific DTCs go in first, so removeDuplicates keeps them over an equal generic
            // EOBD DTC.
            allEobdDtcs.AddRange(ecuSpecificDtcs);
            allEobdDtcs.AddRange(eobdDtcs);

            // Duplicates are judged by DtcComparer: signature for plain DTCs, byte/bit/request for
            // bit-encoded ones.
            return removeDuplicates(allEobdDtcs);
        }





        /// <summary>
        /// Returns all EOBD DTC from the OBD_dtc table.
        /// </summary>
        /// <returns>List of DTC -> Status strings</returns>
        public List<DTCData> GetEOBDDtcs(Guid ecuId)
        {
            // Empty, not null, when EOBD is unsupported or no EOBD ECU is set.
            List<DTCData> dtcs = new List<DTCData>();

            string sSupports = GetECUConfigValue(ecuId, "CurrentDefault", "EOBDSupport");
            // The support flag is read from the ECU's CurrentDefault configuration on each call;
            // GetECUConfigValue does not cache it.
            if (Convert.ToBoolean(sSupports) && _currentEobdEcuId != Guid.Empty)
            {
                dtcs = GetEcuDtcs(_currentEobdEcuId);
            }

            return dtcs;
        }
        #endregion DTC Functions

        #region Dtc Data Functions
        /// <summary>
        /// Return the descriptive status texts for the DTC.  
        /// </summary>
        /// <param name="paramListId"></param>
        /// <param name="paramValue"></param>
        /// <returns>TextData object containing mnemonic and description text of the DTC status</returns>
        public TextData GetDtcParamText(Guid paramListId, string paramValue)
        {
            // Returns null when no row matches the parameter list and value. SingleRow asks the
            // provider for at most one row.
            TextData textData;
            IDbCommand command = dbAccess.CreateCommand(Queries.GetDtcParamText);

            dbAccess.AddParameter(command, "@ParamListId", DbType.Guid, paramListId);
            dbAccess.AddParameter(command, "@ParamValue", DbType.String, paramValue);

            using (IDataReader results = command.ExecuteReader(CommandBehavior.SingleRow))
            {
                if (results.Read())
                {
                    Guid textId = GetGuidByOrdinalHelper(results, "FK_Text_Id");
                    // "as string" turns a NULL mnemonic or text into null instead of throwing.
                    string mnemonic = results["TextMnemonic"] as string;
                    string text = results["Text"] as string;
                    textData = new TextData(textId, mnemonic, text);
                }
                else
                {
                    textData = null;
                }
            }

            return textData;
        }

        #endregion // Dtc Data Functions


        /// <summary>
        /// Checks the ECU and every related instance from GetEcus, one count query each. It stops
        /// at the first instance with DtcCount above 0, and an empty ECU id gives false.
        /// </summary>
        public bool EcuHasDtcs(Guid ecuId)
        {
            // Get the ECUs list of Ecus instances
            var ecus = GetEcus(ecuId);

            foreach (var id in ecus.Values)
            {
                IDbCommand command = dbAccess.CreateCommand(Queries.EcuHasDtcs);

                dbAccess.AddParameter(command, "@EcuId", DbType.Guid, id);

                using (IDataReader results = command.ExecuteReader())
                {
                    // The count query is expected to return exactly one row; the result of Read is
                    // not checked before the column is read.
                    results.Read();
                    if (GetIntByOrdinalHelper(results, "DtcCount") > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Set as a side effect of GetEcus to the mnemonic of the default ECU instance.
        /// </summary>
        public string DefaultEcuInstance { get; set; }
        #region ECU Functions

        public ECUData GetECU(Guid ecuId)
        {
            ECUData ecuData = null;

            // Looks in MemoryCache first, keyed by the ECU id string. On a miss it queries and
            // caches the result, including a null result for an unknown id.
            if (!MemoryCache.Get(MemoryCache.CacheType.Ecu, ecuId.ToString(), ref ecuData))
            {
                // Not in Cache - Hit Data Access Layer
                IDbCommand command = dbAccess.CreateCommand(Queries.GetEcu);
                dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);

                IDataReader result = null;
                try
                {
                    result = command.ExecuteReader(CommandBehavior.SingleRow);
                    // Passing false makes UnpackEcuData call Read itself. It returns null when
                    // there is no row.
                    ecuData = UnpackEcuData(result, false);    
                }
                finally
                {
                    if (result != null)
                        result.Close();
                }    
                
                // Cache Result
                MemoryCache.Set(MemoryCache.CacheType.Ecu, ecuId.ToString(), ecuData);                
            }

            return ecuData;
        }

        /// <summary>
        /// Returns the list of ECUs found in the specified group ID.
        /// </summary>
        /// <param name="groupdId">ECU Group ID</param>
        /// <returns>List of ECUs</returns>

        public List<ECUData> GetECUSFromGroupId(Guid groupdId)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcusFromGroupId);

            dbAccess.AddParameter(command, "@GroupId", DbType.Guid, groupdId);

            // GetEcusData maps every row into an ECUData, in query order.
            return GetEcusData(command);
        }


        public List<ECUData> GetEcusByKtypeAndEngineCode(string kType, string engineCode)
        {
            // An empty engine code counts as absent, which selects the K-type-only query and binds
            // only @KType.
            bool useEngineCode = !string.IsNullOrEmpty(engineCode);
            var query = useEngineCode ? Queries.GetEcusByKtypeAndEngineCode : Queries.GetEcusByKtype;
            IDbCommand command = dbAccess.CreateCommand(query);

            dbAccess.AddParameter(command, "@KType", DbType.String, kType);
            if (useEngineCode)
            {
                dbAccess.AddParameter(command, "@EngineCode", DbType.String, engineCode);
            }

            return GetEcusData(command);
        }

        private List<ECUData> GetEcusData(IDbCommand command)
        {
            List<ECUData> eculist = new List<ECUData>();
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    // The reader is already on a row, so true tells UnpackEcuData not to advance
                    // it again.
                    var ecuData = UnpackEcuData(results, true);
                    eculist.Add(ecuData);
                }
            }
            finally
            {
                results.Close();
            }

            return eculist;
        }

        /// <summary>
        /// Unlike GetECU this lookup is not cached. It returns null when no ECU has the mnemonic.
        /// </summary>
        public ECUData GetECUFromMnemonic(string ecuMnemonic)
        {
            ECUData ecuData;
           
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuFromMnemonic);

            dbAccess.AddParameter(command, "@EcuMnemonic", DbType.String, ecuMnemonic);

            IDataReader result = null;

            try
            {
                result = command.ExecuteReader(CommandBehavior.SingleRow);
                ecuData = UnpackEcuData(result, false);
            }
            finally
            {
                if (result != null)
                    result.Close();
            }

            return ecuData;
        }

        /// <summary>
        /// Returns the Eobd Ecu.
        /// </summary>
        /// <returns>The Eobd ECU as an ECU object</returns>
        public ECUData GetEOBD_ECU()
        {
            // Delegates to GetECU, so the EOBD ECU is cached like any other. With no EOBD ECU set
            // it queries Guid.Empty.
            return GetECU(_currentEobdEcuId);
        }



        [Obsolete("Don't call GetECUVariants it never returns any variants, there is only one instance of Each ECU")]
        public List<ECUVariantData> GetECUVariants(Guid ecuId)
        {
            throw new NotImplementedException("No ECUInstances exist");
        }


        [Obsolete("No qualifiers exist because there are no variants")]
        public List<IdentMatchGroup> GetVariantQualifiers(Guid ecuId, Guid variantId)
        {
            throw new NotImplementedException("No qualifiers exist because there are no variants");
        }

        #endregion

        #region ECU Config Functions

        /// <summary>
        /// Virtual hook that derived classes may override. Returns an empty case-insensitive
        /// dictionary when EnableFastCommsMode is absent or unparseable. Otherwise returns one
        /// entry whose value is "true" only for the text TRUE in any case, and "false" otherwise.
        /// </summary>
        protected virtual Dictionary<string,string> ConfigureEnableFastCommsMode()
        {
            Dictionary<string, string> EnableFastCommsMode = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (ConfigurationSettings.AppSettings.ContainsKey("EnableFastCommsMode"))
            {
                Boolean fastModeOn;
               
                if (ParseUtil.TryParse(ConfigurationSettings.AppSettings["EnableFastCommsMode"], out fastModeOn))
                {
                    // The text itself is compared again so the stored value is the lower-case
                    // "true" or "false" string rather than the parsed bool.
                    if (String.Compare(ConfigurationSettings.AppSettings["EnableFastCommsMode"], "TRUE", StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        EnableFastCommsMode = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase) { { "EnableFastCommsMode", "true" } };
                    }
                    else
                    {
                        EnableFastCommsMode = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "EnableFastCommsMode", "false" } };
                    }
                }
            }
            return EnableFastCommsMode;
        }

        /// <summary>
        /// Returns the ECU configuration settings.
        /// </summary>
        /// <param name="ecuId">ECU ID</param>
        /// <returns>Configuration pertaining to the ECU.</returns>
        public Configuration GetECUConfiguration(Guid ecuId)
        {
            Configuration config = null;

            // First Check the memory cache
            if (MemoryCache.Get(MemoryCache.CacheType.EcuConfig, ecuId.ToString(), ref config))
                return config;

            // Unpack in a custom way to preserve the legacy interface
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuConfiguration);
            dbAccess.AddParameter(command,
                                  "@EcuId",
                                  DbType.Guid,
                                  ecuId);

            // Two-level, case-insensitive map of type to parameter to value. Example: rows
            // (CurrentDefault, EOBDSupport, True) and (currentdefault, eobdsupport, False) keep
            // only True, because the first value for a parameter wins.
            Dictionary<string, Dictionary<string, string>> customDict = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            using (IDataReader results = command.ExecuteReader())
            {
                while (results.Read())
                {
                    // Each of the three columns must be non-NULL text, or the cast throws and no
                    // configuration is built.
                    string type  = (string)results["Type"];
                    string param = (string)results["Param"];
                    string value = (string)results["Value"];
                    if (customDict.ContainsKey(type))
                    {
                        if (!customDict[type].ContainsKey(param))
                        {
                            customDict[type].Add(param, value);
                        }
                    }
                    else
                    {
                        customDict.Add(type, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { param, value } });
                    }
                }
                
            }

            Dictionary<string, string> enableFastCommsConfig = ConfigureEnableFastCommsMode();
            // The app setting is merged only into an existing CurrentDefault type and only when
            // the database has not set EnableFastCommsMode. A database value therefore wins over
            // the config file.
            if ((enableFastCommsConfig.Count > 0) && (customDict.ContainsKey("CurrentDefault")))
            {
                if (!customDict["CurrentDefault"].ContainsKey("EnableFastCommsMode"))
                {
                    customDict["CurrentDefault"].Add("EnableFastCommsMode", enableFastCommsConfig["EnableFastCommsMode"]);
                }
           }

            config = new Configuration(customDict );
            // The built configuration, including any fast-comms entry, is cached per ECU for later
            // calls.
            MemoryCache.Set(MemoryCache.CacheType.EcuConfig, ecuId.ToString(), config);

            return config;

        }

        /// <summary>
        /// Single scalar lookup with no caching. It returns null when no row matches or when the
        /// value is not text.
        /// </summary>
        public string GetECUConfigValue(Guid ecuId, string configType, string configParam)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuConfigValue);

            dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);
            dbAccess.AddParameter(command, "@Type", DbType.String, configType);
            dbAccess.AddParameter(command, "@Param", DbType.String, configParam);

            return command.ExecuteScalar() as string;
        }
        #endregion

        #region ECU Service Locator Functions
        /// <summary>
        /// Returns a list of services for the requested ECU.
        /// </summary>
        /// <param name="ecuId">ECU ID</param>
        /// <returns>AssemblyClassData of the service.</returns>

        public List<AssemblyClassData> GetECUServices(Guid ecuId)
        {
            // One AssemblyClassData per service row, in query order.
            List<AssemblyClassData> services = new List<AssemblyClassData>();

            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuServices);

            dbAccess.AddParameter(command, "@EcuID", DbType.Guid, ecuId);

            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    AssemblyClassData data = UnpackAssemblyClassDataHelper(results);

                    services.Add(data);
                }
            }
            finally
            {
                results.Close();
            }

            return services;
        }

        [Obsolete("GetECUService is obsolete")]
        public AssemblyClassData GetECUService(Guid ecuId, string dllName, string nameSpace)
        {
            throw new NotImplementedException("GetECUService is not implemented");
        }

        /// <summary>
        /// All three columns must be non-NULL text, or the casts throw.
        /// </summary>
        private AssemblyClassData UnpackAssemblyClassDataHelper(IDataReader rdr)
        {
            return new AssemblyClassData(
                (string) rdr["ServiceDLL"],
                (string) rdr["ServiceNameSpace"],
                (string) rdr["ServiceClass"]);

        }
        #endregion

        #region ECU Identification Info
        /// <summary>
        /// Loads the ECU identification data returned by the command.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private List<IdentMatchGroup> LoadECUIdentTestData(IDbCommand command)
        {
            // Groups consecutive rows by QGroup and VariantId into IdentMatchGroups. It relies on
            // the query's ordering: rows (q1,v), (q1,v), (q2,v), (q1,v) give three groups, because
            // non-adjacent equal keys are not merged.
            List<IdentMatchGroup> identList = null;

            //keep track of the current qualifier and variants
            //that all records from one call to the function can
            // be kept together in one identMatchGroup
            IdentMatchGroup identMatchGroup = null;

            IDataReader results = null;
            try
            {
                results = command.ExecuteReader();

                identList = new List<IdentMatchGroup>();

                // Sentinel that makes the first row start a group, as long as its QGroup is not -1
                // or its variant is not Guid.Empty.
                int currentQGroup = -1;
                Guid currentVariantId = Guid.Empty;
                while (results.Read())
                {
                    Guid ecuId = GetGuidByOrdinalHelper(results, "EcuId");
                    Guid variantId = GetGuidByOrdinalHelper(results, "VariantId");
                    int inputOffset = GetIntByOrdinalHelper(results, "Position");
                    IdentMatchType matchType;
                    try
                    {
                        // An unknown or invalid TestType text becomes IdentMatchType.Invalid
                        // rather than failing the load.
                        matchType = EnumUtil.Parse<IdentMatchType>((string) results["TestType"]);
                    }
                    catch (ArgumentException)
                    {
                        matchType = IdentMatchType.Invalid;
                    }
                    string value = results["Value"] as string;
                    int qGroup = GetIntByOrdinalHelper(results, "QGroup");

                    //Create a new identMatchGroup if the qualifier has changed
                    if (qGroup != currentQGroup || variantId != currentVariantId)
                    {
                        currentQGroup = qGroup;
                        currentVariantId = variantId;
                        // The finished group is stored only when the key changes. The final group
                        // is added after the loop.
                        if (identMatchGroup != null)
                        {
                            identList.Add(identMatchGroup);
                        }
                        identMatchGroup = new IdentMatchGroup(ecuId, variantId);
                    }

                    identMatchGroup.Add(new IdentMatch(inputOffset, matchType, value));
                }
            }
            finally
            {
                results.Close();
            }

            //add the last internal idents qualifiers to the outer qualifiers
            if (identMatchGroup != null)
            {
                // Adds the group still open when the rows ran out; with no rows identList stays
                // empty.
                identList.Add(identMatchGroup);
            }
            return identList;
        }
        #endregion


        #region Ecu Group
        /// <summary>
        /// Returns an EcuGroup object with all records from the EcuGroup specified.
        /// </summary>
        /// <param name="ecuId">The Group ID</param>
        /// <returns>An EcuGroup object with all the records added to the list</returns>
        #region GetEcuGroup
        public EcuGroup GetEcuGroup(Guid ecuId)
        {
            // Builds an EcuGroup whose ecuList maps a unique priority to an ECU id. Mnemonic is
            // rewritten on each row, so the last row's value remains.
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuGroup);
            dbAccess.AddParameter(command, "@Id", DbType.Guid, ecuId);

            EcuGroup ecuGroup = new EcuGroup();

            ecuGroup.Id = ecuId;

            IDataReader result = null;

            try
            {
                result = command.ExecuteReader();

                while (result.Read())
                {
                    int priority;

                    try
                    {
                        //First try with a named Mnemonic
                        ecuGroup.Mnemonic = GetStringByOrdinalHelper(result, "Mnemonic");
                        // A result set lacking the Mnemonic or Priority column takes the fallback:
                        // mnemonic "All ECUs" and priority 0 for every row.
                        priority = GetIntByOrdinalHelper(result, "Priority");
                    }
                    catch (IndexOutOfRangeException)
                    {
                        //No Name exists, so just set "All".               
                        ecuGroup.Mnemonic = "All ECUs";
                        priority = 0;
                    }
                    

                    // NULL ECU ids are stored as Guid.Empty entries.
                    Guid currentEcuId = GetGuidByOrdinalHelper(result, "FK_Ecu_Id");

                    //Doesn't Deal with idential Priorities.  Need the loop to stop the Add exception.
                    while (ecuGroup.ecuList.ContainsKey(priority))
                        priority++;

                    // Equal priorities are moved up to the next free key. Priorities 1, 1, 2
                    // become keys 1, 2 and 3.
                    ecuGroup.ecuList.Add(priority, currentEcuId);
                }
                               

            }
            finally
            {
                result.Close();
            }

            

            return ecuGroup;
        }
        #endregion

        
        /// <summary>
        /// Every row overwrites the fields, so the last row wins. With no rows a default
        /// EcuGroupItem is returned.
        /// </summary>
        public EcuGroupItem GetPhysLayersFromEcuId(Guid ecuId)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetPhysLayersFromEcuId);
            dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);

            EcuGroupItem retVal = new EcuGroupItem();
            
            using (IDataReader result = command.ExecuteReader())
            {
                while (result.Read())
                {
                    retVal.Priority = GetIntByOrdinalHelper(result, "Priority");
                    retVal.EcuMnemonicPhysicalLayers = GetIntByOrdinalHelper(result, "3GEcuMnemonicPhysicalLayers");
                    retVal.EcuMnemonicProtocols = GetIntByOrdinalHelper(result, "3GEcuMnemonicProtocols");
                }
            }
            return retVal;
        }

        public List<EcuDataGroup> GetAll3GEcusAngGroupsFromMenuId(Guid menuItemId)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetAll3GEcusFromMenuId);
            dbAccess.AddParameter(command, "@MenuItemId", DbType.Guid, menuItemId);

            var returnVal = new List<EcuDataGroup>();

            using (var result = command.ExecuteReader())
            {
                while (result.Read())
                {
                    // The reader already points at a row, so UnpackEcuData must not read again.
                    // Both objects come from the same row.
                    ECUData ecu = UnpackEcuData(result,true); // (result.Read() = true
                    EcuGroupItem group = UnpackEcuGroupItem(result);
                    returnVal.Add(new EcuDataGroup
                                      {
                                          ecuData = ecu,
                                          ecuGroupItem = group
                                      }
                        );
                }
            }

            // The query returns one row per ECU and group pairing. Coalescing reduces that to one
            // entry per ECU.
            return CoalescePhysicalLayersAndProtocols(returnVal);    
        }

        /// <summary>
        /// GroupBy keeps the order in which each ECU id first appears. For each ECU the first row
        /// is kept, and its group item is overwritten with the combined physical layer and protocol
        /// masks.
        /// </summary>
        private static List<EcuDataGroup> CoalescePhysicalLayersAndProtocols(IEnumerable<EcuDataGroup> ecuList)
        {
            var distinctEcus = new List<EcuDataGroup>();
            foreach (var ecuGroup in ecuList.GroupBy(ecuDataGroup => ecuDataGroup.ecuData.Id))
            {
                var leastSpecificPhysicalLayerSet = FindLeastSpecificPhysicalLayerSet(ecuGroup);
                var leastSpecificProtocolSet = FindLeastSpecificProtocolSet(ecuGroup);

                var toAdd = ecuGroup.First();
                // This modifies the group item of the first row in place. Priority and the other
                // fields still come from that first row.
                toAdd.ecuGroupItem.EcuMnemonicPhysicalLayers = leastSpecificPhysicalLayerSet;
                toAdd.ecuGroupItem.EcuMnemonicProtocols = leastSpecificProtocolSet;
                distinctEcus.Add(toAdd);
            }

            return distinctEcus;
        }

        /// <remarks>
        /// For example Physical layers can be specified for each of:
        ///     2004 (all physical layers)
        ///     1997 (UsbJ2534)
        ///     Special Case (Ftdi)
        /// 
        /// Given the above physical layer specifications: 
        ///     If a machine type of 2004 or 1997 is in use, the result will be UsbJ2534
        ///     If a machine type os "Special Case" is in use, th result will be Ftdi
        ///     If any other machine type is in use, the result will be all physical layers (2004)
        /// </remarks>
        private static int FindLeastSpecificPhysicalLayerSet(IEnumerable<EcuDataGroup> ecuGroup)
        {
            // ORs the physical-layer masks of all rows for one ECU, so 2 and 8 give 10. A zero
            // mask means "no restriction" and makes the result 0 at once, so 2 then 0 gives 0.
            var leastSpecificPhysicalLayerSet = 0;
            foreach (var ecu in ecuGroup)
            {
                // If there is no specific physical layer, then no subsequent specification 
                // can be less specific, so stop searching
                if (ecu.ecuGroupItem.EcuMnemonicPhysicalLayers == 0)
                {
                    return 0;
                }
                leastSpecificPhysicalLayerSet |= ecu.ecuGroupItem.EcuMnemonicPhysicalLayers;
            }
            return leastSpecificPhysicalLayerSet;
        }

        /// <remarks>
        /// For example protocols can be specified for each of:
        ///     254 (All protocols)
        ///     128 (Keyword2000)
        ///     2 (UDS)
        /// 
        /// Given the above protocols specifications: 
        ///     If a machine type of 128 is in use, the result will be Keyword2000
        ///     If a machine type of 2 is in use, the result will be UDS
        ///     If any other machine type is in use, the result will be all protocols (254)
        /// </remarks>
        private static int FindLeastSpecificProtocolSet(IEnumerable<EcuDataGroup> ecuGroup)
        {
            // Same rule as for physical layers: masks 128 and 2 give 130, and any 0 yields 0.
            var leastSpecificProtocolSet = 0;
            foreach (var ecu in ecuGroup)
            {
                // If there is no specific protocol, then no subsequent specification 
                // can be less specific, so stop searching
                if (ecu.ecuGroupItem.EcuMnemonicProtocols == 0)
                {
                    return 0;
                }
                leastSpecificProtocolSet |= ecu.ecuGroupItem.EcuMnemonicProtocols;
            }
            return leastSpecificProtocolSet;
        }

        /// <summary>
        /// Combines the PhysicalLayers masks of all rows for a menu item by OR. A 0 in any row
        /// returns 0, and no rows also returns 0.
        /// </summary>
        public int GetPhysicalLayersFromMenuItemId(Guid menuItemId)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetPhysicalLayersFromMenuItemId);

            dbAccess.AddParameter(command, "@MenuItemId", DbType.Guid, menuItemId);
            
            int retVal = 0;
            using (IDataReader result = command.ExecuteReader())
            {
                while (result.Read())
                {
                    int physicalLayers = GetIntByOrdinalHelper(result, "PhysicalLayers");
                    if (physicalLayers == 0)
                    {
                        // Returning inside the using block still disposes the reader.
                        return physicalLayers;
                    }
                    retVal |= physicalLayers;
                }
            }
            return retVal;
        }
        #endregion


        /// <summary>
        /// Converts an ECU instance to a dictionary of all its ECU instances, including this one.
        /// </summary>
        /// <param name="ecuId">The ECU ID (Description Code)</param>
        /// <returns>A dictionary of the mnemonics and IDs of the ECU instances.</returns>
        #region GetEcus
        public Dictionary<string, Guid> GetEcus(Guid ecuId)
        {
            // Returns a dictionary of mnemonic to id for the ECU and its related instances, and
            // sets DefaultEcuInstance as a side effect. An empty ECU id returns an empty
            // dictionary and leaves DefaultEcuInstance unchanged.
            Dictionary<string, Guid> ecus = new Dictionary<string, Guid>();

            if (ecuId != System.Guid.Empty)
            {
                // Try Cached Values
                if (MemoryCache.Get(MemoryCache.CacheType.Ecus, ecuId.ToString(), ref ecus))
                {
                    // A cached single-entry result sets the default to the ECU's own mnemonic,
                    // which costs one mnemonic query. With more entries a cache hit leaves
                    // DefaultEcuInstance at its last value.
                    if (ecus.Count == 1)
                    {
                        DefaultEcuInstance = GetMnemonicFromECUId(ecuId);
                    }

                    return ecus;
                }
                else
                {
                    // Query the DB
                    // the current ECU must always be in the list
                    string defaultMnemonic = GetMnemonicFromECUId(ecuId);
                    // The ECU itself is added first, so the dictionary is never empty for a
                    // non-empty id, even when the query returns no rows.
                    ecus.Add(defaultMnemonic, ecuId);

                   


                    IDbCommand command = dbAccess.CreateCommand(Queries.GetEcus);

                    dbAccess.AddParameter(command,
                                          "@EcuId",
                                          DbType.Guid,
                                          ecuId);
                    using (IDataReader results = command.ExecuteReader())
                    {




                        while (results.Read())
                        {
                            // Dictionary.Add throws ArgumentException on a repeated mnemonic. The
                            // query's mnemonics must differ from one another and from the ECU's
                            // own.
                            ecus.Add(results["Mnemonic"] as string,
                                      (Guid)(results["PK_EcuId"]));

                            // A row flagged IsDefault makes its mnemonic the default. With several
                            // flagged rows the last one wins.
                            if (GetBooleanByOrdinalHelper(results, "IsDefault"))
                                DefaultEcuInstance = results["Mnemonic"] as string;
                        }

                        // Put the dictionary into memory cache
                        MemoryCache.Set(MemoryCache.CacheType.Ecus, ecuId.ToString(), ecus);
                    }

                    // Make sure default is set
                    if (ecus.Count == 1)
                        DefaultEcuInstance = defaultMnemonic;
                }
            }
            
            return ecus;
        }
        #endregion

        #region GetMnemonicFromECUId
        public string GetMnemonicFromECUId(Guid ecuId)
        {
            // An empty string when no row matches; a NULL mnemonic in a found row gives null
            // through "as string".
            string mnemonic = string.Empty;
            IDbCommand command;
            IDataReader results = null;

            command = dbAccess.CreateCommand(Queries.GetMnemonicFromECUId);

            dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);
            try
            {

                results = command.ExecuteReader(CommandBehavior.SingleResult);

                if (results.Read())
                {
                    mnemonic = results["Mnemonic"] as string;
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            return mnemonic;
        }
        #endregion

        #region Database Objects
        /// <summary>
        /// rdrIsCheckedValid tells whether the caller has already called Read. With false this
        /// method reads one row itself and returns null when none exists.
        /// </summary>
        private ECUData UnpackEcuData(IDataReader rdr, bool rdrIsCheckedValid)
        {
            if (rdrIsCheckedValid || rdr.Read())
            {                
                Guid ecuGuid = GetGuidByOrdinalHelper(rdr, "PK_EcuID");
                // -1 is kept when IntId is missing from the result set, because that exception is
                // swallowed. 0 means the column exists but is NULL.
                int ecuId = -1;
                try
                {
                    ecuId = GetIntByOrdinalHelper(rdr, "IntId", 0);
                }
                catch (Exception)
                {

                }
                string ecuMnemonic = GetStringByOrdinalHelper(rdr, "EcuMnemonic");
                string ecuType = GetStringByOrdinalHelper(rdr, "EcuTypeMnemonic");
                string ecuInstance = string.Empty;

                string mnemonic = GetStringByOrdinalHelper(rdr, "TextMnemonic");

                // The display mnemonic falls back to the ECU mnemonic when TextMnemonic is NULL or
                // empty.
                if (string.IsNullOrEmpty(mnemonic))
                {
                    mnemonic = ecuMnemonic;
                }
                try
                {
                    // A missing IsAutodetect column throws inside the try and falls through to the
                    // constructor without the autodetect flag.
                    if (rdr.GetOrdinal("IsAutodetect") != -1)
                    {
                        bool isAutoDetect = GetBooleanByOrdinalHelper(rdr, "IsAutodetect");
                        return new ECUData(ecuGuid, ecuId, ecuType, ecuInstance, mnemonic, ecuMnemonic, isAutoDetect);
                    }
                }
                catch (Exception)
                {

                }
                return new ECUData(ecuGuid, ecuId, ecuType, ecuInstance, mnemonic, ecuMnemonic);

            }
            return null;
        }

        /// <summary>
        /// Reads the priority and the two bitmasks from the current row, with NULL giving 0.
        /// CoalescePhysicalLayersAndProtocols later merges the masks.
        /// </summary>
        EcuGroupItem UnpackEcuGroupItem(IDataReader rdr)
        {
            return new EcuGroupItem
                   {
                       Priority = GetIntByOrdinalHelper(rdr, "Priority"),
                       EcuMnemonicPhysicalLayers = GetIntByOrdinalHelper(rdr, "3GEcuMnemonicPhysicalLayers"),
                       EcuMnemonicProtocols = GetIntByOrdinalHelper(rdr, "3GEcuMnemonicProtocols")
                   };
        }
        
        #endregion // End Database Objects



        /// <summary>
        /// Gets the metadata (key-value pairs) associated with the supplied ECU and ECU group.
        /// </summary>
        /// <param name="ecuId"></param>
        /// <param name="ecuGroupId">
        /// The ecu group ID. Used to select metadata that may be applicable to a particular ECU group.
        /// </param>
        /// <returns>The metadata, encapsulated in a list of key-value <see cref="KeyValuePair{TKey,TValue}"/>s.</returns>
        public List<KeyValuePair<string, string>> GetEcuMetadata(Guid ecuId, Guid ecuGroupId)
        {
            // Returns key/value pairs in query order. Duplicate keys are kept, because a list is
            // used rather than a dictionary.
            List<KeyValuePair<string, string>> metadata = new List<KeyValuePair<string, string>>();

            string query = Queries.GetEcuMetadata;

            IDbCommand command = dbAccess.CreateCommand(query);
            dbAccess.AddParameter(command,
                                 "@EcuId",
                                 DbType.Guid,
                                 ecuId);
            dbAccess.AddParameter(command,
                                  "@EcuGroupId",
                                  DbType.Guid,
                                  ecuGroupId);
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    // The key becomes null when NULL. The value goes through ToString, so a NULL
                    // value becomes an empty string and a number becomes its text.
                    metadata.Add(new KeyValuePair<string, string>
                                 (results["MetadataKeyName"] as string,
                                  results["Value"].ToString()));
                }

            }
            finally
            {
                results.Close();
            }

            return metadata;
        }

        public bool TecDocMenu
        {
            // Reported by the selected query set; see Queries for how it is chosen.
            get { return Queries.TecDocMenu; }
        }

        public string TecDocMenuColumnDelimiter
        {
            // The delimiter GetGroupMenuItems puts between the visible level texts.
            get { return Queries.TecDocMenuColumnDelimiter; }
        }



        #region ECU Ident Functions
        

      

        [Obsolete("GetEcuIdentItem - Did this ever work?")]
        public EcuIdentData GetEcuIdentItem(Guid ecuIdentItemId)
        {
            throw new NotImplementedException();
        }

        public List<EcuIdentData> GetEcuIdentItems(Guid ecuId)
        {
            // One EcuIdentData per row, in query order.
            List<EcuIdentData> ecuIdentItems = new List<EcuIdentData>();

            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuIdentItems);

            dbAccess.AddParameter( command, "@FK_Ecu", DbType.Guid, ecuId );

            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    ecuIdentItems.Add(LoadEcuIdentItem(results));
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            return ecuIdentItems;
        }

        private EcuIdentData LoadEcuIdentItem(IDataReader results)
        {
            // Mnemonic must be non-NULL text or the cast throws. The placeholder Request is
            // replaced a few lines below.
            EcuIdentData ecuIdentData = new EcuIdentData
                {
                    EcuIdentId = GetGuidByOrdinalHelper(results, "EcuIdentItemId"),
                    Mnemonic = (string) results["Mnemonic"],
                    Request = new RequestData()
                };

            Guid request_id = GetGuidByOrdinalHelper(results, "FK_Request_Id");
            // The request id and the message built from the Address text are combined into the
            // final request.
            ecuIdentData.Request = new RequestData(request_id)
                {
                    Msg = new Message(GetStringByOrdinalHelper(results, "Address"))
                };

            
            // Only the mnemonic is set; the text is left null here.
            ecuIdentData.ItemText = new TextData(
                Guid.Empty,
                ecuIdentData.Mnemonic,
                null);

            ecuIdentData.DataType = GetStringByOrdinalHelper(results, "VehicleInfoDataType");
            ecuIdentData.DataPos = GetInt16ByOrdinalHelper(results, "DataPos");
            ecuIdentData.DataSize = GetInt16ByOrdinalHelper(results, "DataSize");
            // Signed column cast to uint, so -1 gives 0xFFFFFFFF in the default unchecked context.
            ecuIdentData.DataMask = (uint)GetIntByOrdinalHelper(results, "DataMask");
            ecuIdentData.DataOrder = GetInt16ByOrdinalHelper(results, "DataOrder");
            ecuIdentData.isLittleEndian = GetBooleanByOrdinalHelper(results, "isLittleEndian");
            ecuIdentData.isUnsolicited = GetBooleanByOrdinalHelper(results, "isUnsolicited");
            return ecuIdentData;
        }

        #endregion

        #region Force Functions
        
        /// <summary>
        /// Maps one force item row. A row with an activation class gets only its raw request text
        /// and request id. A row without one gets a parsed message plus positional, timing and
        /// display fields.
        /// </summary>
        ForceData readForceItemData(IDataReader results)
        {
            ForceData data = new ForceData();

            data.Id = GetGuidByOrdinalHelper(results, "PK_ActivationItemID");
            // Mnemonic and TextMnemonic are required text; NULL makes the casts throw.
            data.Mnemonic = (string)results["Mnemonic"];

            string mnemonic = (string)results["TextMnemonic"];
            data.ItemText = new TextData(Guid.Empty, mnemonic, null);

            data.UnitText = new TextData();
            data.UnitText.Mnemonic = GetStringByOrdinalHelper(results, "UnitTextMnemonic");
            
            data.ActivationClassID = GetGuidByOrdinalHelper(results, "FK_Activation_Id");

            // Activation-class items keep the request as raw text, for the activation class to
            // interpret, rather than parsing it into a Message.
            if (data.ActivationClassID != Guid.Empty)
            {
                int ordinal = results.GetOrdinal("Data");

                if (!results.IsDBNull(ordinal))
                {
                    data.Request = new RequestData();
                    data.Request.Raw = (string)results[ordinal];
                    data.Request.Id = GetGuidByOrdinalHelper(results, "PK_RequestID");
                }
            }
            else
            {
                data.Request = new RequestData();

                int ordinal = results.GetOrdinal("Data");

                if (!results.IsDBNull(ordinal))
                {
                    data.Request.Msg = new Message((string)results[ordinal]);
                }

                // The positional columns exist only in query sets where IsGuid is false. Read
                // failures are ignored and leave the positions at their defaults.
                if (!Queries.IsGuid)
                {
                    try
                    {
                        data.ActArrayPosition = GetIntByOrdinalHelper(results, "ActArrayPosition");
                        data.ActBitPosition = GetIntByOrdinalHelper(results, "ActBitPosition");
                    }
                    catch
                    { }
                }
                
                data.DataPos = GetIntByOrdinalHelper(results, "DataPos");
                data.DataSize = GetIntByOrdinalHelper(results, "DataSize");
                // Signed column cast to uint in the default unchecked context.
                data.DataMask = (uint)GetIntByOrdinalHelper(results, "DataMask");


                data.Timeout = GetIntByOrdinalHelper(results, "Timeout");
                data.IsExclusive = GetBooleanByOrdinalHelper(results, "isExclusive");
                data.IsForceOnce = GetBooleanByOrdinalHelper(results, "isForceOnce");

                data.DefaultForceValue = GetIntByOrdinalHelper(results, "DefaultForceValue");

                data.DisplayOffset = GetIntByOrdinalHelper(results, "DisplayOffset");
                data.DisplayScale = GetIntByOrdinalHelper(results, "DisplayScale");
                data.ValueOffset = GetIntByOrdinalHelper(results, "ValueOffset");
                data.NumGraduations = GetIntByOrdinalHelper(results, "NumGraduations");
            }

            return data; 
        }

        /// <summary>
        /// Returns the Force item data found by mnemonic in the supplied ECU.  
        /// </summary>
        /// <param name="ecuId">ID of the ECU</param>
        /// <param name="forceItemMnemonic">Force Item Mnemonic</param>
        /// <returns>Force object containing Force Item Data. </returns>
        public ForceData GetForceItem(Guid ecuId, string forceItemMnemonic)
        {
            // Same result as GetEcuForceItem.
            return GetEcuForceItem(ecuId, forceItemMnemonic);
        }


        /// <summary>
        /// Binds the ECU id to an already prepared command and maps only the first row. Display
        /// mappings are loaded after the reader closes, because they need their own query.
        /// </summary>
        ForceData GetEcuForceItem(IDbCommand command, Guid ecuId)
        {
            dbAccess.AddParameter(command, "@FK_Ecu_Id", DbType.Guid, ecuId);

            ForceData forceData = null;
            IDataReader results = null;

            try
            {
                // SingleResult limits the command to its first result set; only the first row of
                // it is mapped.
                results = command.ExecuteReader(CommandBehavior.SingleResult);
                if (results.Read())
                {
                    forceData = readForceItemData(results);
                }
            }
            finally
            {
                results.Close();
            }

            // Display mappings are attached only when an item was found; otherwise null is
            // returned.
            if (forceData != null)
            {
                forceData.DisplayMappingList = GetForceDigitalDisplayMappings(forceData.Id);
            }

            return forceData;
        }

        /// <summary>
        /// Returns the Force item data found by mnemonic in the supplied ECU (variants not supported at the moment)
        /// </summary>
        /// <param name="ecuId">ID of the ECU</param>
        /// <param name="forceItemMnemonic">Force Item Mnemonic</param>
        /// <returns>Force object containing Force Item Data. </returns>
        public ForceData GetEcuForceItem(Guid ecuId, string forceItemMnemonic)
        {
            // Binds the mnemonic here and the ECU id in the shared overload, then maps the first
            // matching row.
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuForceItemByMnemonic);

            dbAccess.AddParameter(command, "@Mnemonic", DbType.String, forceItemMnemonic);

            return GetEcuForceItem(command, ecuId);
        }

        /// <summary>
        /// Return a list of all the Force data items for the specified ECU.
        /// </summary>
        /// <param name="ecuId">ID of the ECU</param>
        /// <returns>List of all the available Force items for the ECU</returns>
        public List<ForceData> GetForceItems(Guid ecuId)
        {
            // Same result as GetEcuForceItems.
            return GetEcuForceItems(ecuId);
        }

        public List<ForceData> GetEcuForceItems(Guid ecuId)
        {
            List<ForceData> forceList = new List<ForceData>();

            // The ECU must exist: GetECU returns null for an unknown id, and reading Mnemonic then
            // throws. The result comes from the ECU cache when present.
            var ecuMnemonic = GetECU(ecuId).Mnemonic;
            
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuForceItems);
            dbAccess.AddParameter(command, "@FK_Ecu", DbType.Guid, ecuId);

            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    ForceData data = readForceItemData(results);
                    // Each item is labelled with the owning ECU's mnemonic, which the row itself
                    // does not carry.
                    data.EcuMnemonic = ecuMnemonic;
                    forceList.Add(data);
                }
            }
            finally
            {
                results.Close();
            }

            // One extra query per item, run after the list reader is closed so that each mapping
            // query has the connection to itself.
            foreach (ForceData forceData in forceList)
            {
                forceData.DisplayMappingList = GetForceDigitalDisplayMappings(forceData.Id);
            }

            return forceList;
        }

        /// <summary>
        /// Gets the display strings that are used to display the results of a force test with digital results.
        /// </summary>
        /// <param name="forceItemId"></param>
        /// <returns></returns>
        private List<ActivationDisplayMapData> GetForceDigitalDisplayMappings(Guid forceItemId)
        {
            // Loads the display mappings of one force item, one per row in query order.
            List<ActivationDisplayMapData> displayItems = new List<ActivationDisplayMapData>();

            IDbCommand command = dbAccess.CreateCommand(Queries.GetForceDigitalDisplayMappings);

            dbAccess.AddParameter(command, "@PK_ActivationItemID", DbType.Guid, forceItemId);
 
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    ActivationDisplayMapData data = new ActivationDisplayMapData();

                    data.id = GetGuidByOrdinalHelper(results, "PK_ActivationItemMapID");

                    data.Mnemonic = GetStringByOrdinalHelper(results, "Mnemonic");

                    string simpleRequest = GetStringByOrdinalHelper(results, "Request");
                    data.Request = new RequestData();
                    data.Request.Msg = new Message(simpleRequest);

                    int ordinal = results.GetOrdinal("PayloadData");

                    if (!results.IsDBNull(ordinal))
                    {
                        // Payload is hex text split on commas and spaces: "01,02" or "01 02" gives
                        // {0x01, 0x02}. A comma followed by a space leaves an empty token between
                        // them, which is not a valid hex number.
                        string[] payloadString = ((string)results[ordinal]).Trim().Split(new char[] { ',', ' ' });

                        byte[] payload = new byte[payloadString.Length];
                        for (int i = 0; i < payloadString.Length; i++)
                        {
                            payload[i] = Convert.ToByte(payloadString[i], 16);
                        }

                        data.Payload = payload;
                    }
                    else
                    {
                        // A NULL payload becomes a zero-length array rather than null.
                        data.Payload = new byte[0];
                    }

                    // Override columns exist only when IsGuid is false. Read errors are ignored
                    // and leave the overrides unset.
                    if (!Queries.IsGuid)
                    {
                        try
                        {
                            data.OverrideTX = GetStringByOrdinalHelper(results, "OverrideTX");
                            data.OverrideRX = GetStringByOrdinalHelper(results, "OverrideRX");
                        }
                        catch
                        { }
                    }

                    data.DisplayOrder = GetIntByOrdinalHelper(results, "DisplayOrder");

                    string displayText = GetStringByOrdinalHelper(results, "TextMnemonic");
                    data.DisplayText = new TextData(
                        Guid.Empty,
                        displayText,
                        null);

                    displayItems.Add(data);
                }

            }
            finally
            {
                results.Close();
            }

            return displayItems;
        }
        #endregion

        #region Activation Functions
        public AssemblyClassData GetActivationClass(Guid activationId)
        {
            // Fallback class used when the database gives no activation class or gives one with a
            // missing part.
            const string defaultDllName = "Brinetra.ThreeG.Runtime.AppLayer.ForceOutput.dll";
            const string defaultNamespace = "Brinetra.ThreeG.Runtime.AppLayer.ForceOutput";
            const string defaultClassName = "Renault_actcomp_cmd_single_req";

            IDbCommand command = dbAccess.CreateCommand(Queries.GetActivationClass);

            dbAccess.AddParameter(command,
                                 "@ActivationId",
                                 DbType.Guid,
                                 activationId);
            IDataReader results = command.ExecuteReader();
            AssemblyClassData assClass = null;
            // Every row replaces the previous one, so the last row wins. NULL columns become null
            // names through the helper's default argument.
            while (results.Read())
            {
                assClass = new AssemblyClassData(GetStringByOrdinalHelper(results, "DLL", null),
                                                 GetStringByOrdinalHelper(results, "NameSpace", null),
                                                 GetStringByOrdinalHelper(results, "Class", null));
                    
            }

            results.Close();

            // A missing row or any null name part switches to the built-in default, so callers
            // always get a full class description.
            if ( (assClass == null) ||
                 (assClass.ClassName == null) ||
                 (assClass.NameSpace == null) ||
                 (assClass.DLLName == null)  )
            {
                assClass = new AssemblyClassData(defaultDllName,
                                                 defaultNamespace,
                                                 defaultClassName);    
            }

            return assClass;
        }


        #endregion

        #region Guided Routine Functions

        /// <summary>
        /// returns a list of Guided Routines for an ECU
        /// </summary>        
        public List<GuidedRoutineDataItem> GetECUGuidedRoutines(Guid ecuId)
        {
            List<GuidedRoutineDataItem> guidedRoutineData = new List<GuidedRoutineDataItem>();
                     
            string query = Queries.GetEcuGuidedRoutines;
            IDbCommand command = dbAccess.CreateCommand(query);
            dbAccess.AddParameter(command, "@ecuId", DbType.Guid, ecuId);
            IDataReader results = null;

            try
            {
                // Items are numbered 0, 1, 2 and so on in query order. That index is separate from
                // the RoutineOrder column.
                int index = 0;
                results = command.ExecuteReader();
                while (results.Read())
                {
                    GuidedRoutineDataItem gr = new GuidedRoutineDataItem(index++,
                                                                         ecuId,
                                                                         string.Empty,
                                                                         GetStringByOrdinalHelper(results, "TitleTextMnemonic"),
                                                                         GetStringByOrdinalHelper(results, "DescTextMnemonic"),
                                                                         GetStringByOrdinalHelper(results, "Filename"),
                                                                         GetIntByOrdinalHelper(results, "RoutineOrder"));

                    guidedRoutineData.Add(gr);
                }
            }
            finally
            {
                results.Close();
            }

            return guidedRoutineData; 
        }

        /// <summary>
        /// gets the guided routine content from the database based on the give filename
        /// </summary>
        /// <param name="filename">filename</param>
        /// <returns>guided routine string</returns>
        public string GetGuidedRoutineContent(string filename)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetGuidedRoutine);
            dbAccess.AddParameter(command, "@filename", DbType.String, filename);
            string routine = string.Empty;

            try
            {
                object result = command.ExecuteScalar();

                if (result != null)
                {
                    routine = (string)result;
                }
            }
            catch (Exception)
            {
                // do nothing if no data found            
            }

            return routine;
        }
        #endregion
        #region Live Routine Functions

        /// <summary>
        /// Returns the Live item data found by mnemonic in the supplied ECU.  
        /// Returns null if no Live Item is found
        /// </summary>
        /// <param name="ecuId">ID of the ECU</param>
        /// <param name="liveItemMnemonic">Live Item Mnemonic</param>
        /// <returns>LiveItem containing all the settings for requesting and displaying Live data item </returns>
        public LiveDataItem GetLiveItem(Guid ecuId, string liveItemMnemonic)
        {
            // Same result as GetEcuLiveItem.
            return GetEcuLiveItem(ecuId, liveItemMnemonic);
        }

        /// <summary>
        /// Gets a list of available live item groups for the ECU
        /// </summary>
        /// <param name="ecuId">The ECU Id</param>
        /// <returns>A list of Live Item groups</returns>
        public List<LiveItemGroup> GetLiveItemGroups(Guid ecuId)
        {
            // Groups live items by GroupId in first-seen order, in the same way as
            // GetActuatorItemGroups. The group's text mnemonic is required text, and its
            // description is left null.
            var retVal = new List<LiveItemGroup>();
            IDbCommand command = dbAccess.CreateCommand(Queries.GetLiveItemGroups);
            dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);

            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();
                var liveItemGroupsDict = new Dictionary<Guid, LiveItemGroup>();
                while (results.Read())
                {
                    LiveItemGroup group = null;
                    Guid groupId = GetGuidByOrdinalHelper(results, "GroupId");
                    if ( !liveItemGroupsDict.TryGetValue(groupId, out group))
                    {
                        group = new LiveItemGroup(groupId,
                            (string) results["TextMnemonic"],
                            null);

                        liveItemGroupsDict.Add( groupId, group);
                        retVal.Add(group);                        
                    }
                    // Every row adds its live item id to the group, including the row that created
                    // it.
                    group.AddLiveItem(GetGuidByOrdinalHelper(results, "LiveItemId"));
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }
            return retVal;
        }

        /// <summary>
        /// Returns the Live item data found by live item id.  
        /// Returns null if no Live Item is found
        /// </summary>
        /// <param name="liveItemId">Live Item Guid</param>
        /// <returns>LiveItem containing all the settings for requesting and displaying Live data item </returns>
        public LiveDataItem GetLiveItem(Guid liveItemId)
        {
            // Looks up one live item by its id. Returns null when no row matches.
            IDbCommand command = dbAccess.CreateCommand(Queries.GetLiveItem);
            dbAccess.AddParameter(command, "@LiveItemId", DbType.Guid, liveItemId);
            return LoadEcuLiveItem(command);
        }

        /// <summary>
        /// Looks up a live item by ECU and mnemonic. Only the first matching row is used.
        /// </summary>
        public LiveDataItem GetEcuLiveItem(Guid ecuId, string liveItemMnemonic)
        {
            string query = Queries.GetEcuLiveItemByMnemonic;

            IDbCommand command = dbAccess.CreateCommand(query);

            dbAccess.AddParameter(command, "@FK_Ecu_Id", DbType.Guid, ecuId);
            dbAccess.AddParameter(command, "@Mnemonic", DbType.String, liveItemMnemonic);

            return LoadEcuLiveItem(command);
        }

        /// <summary>
        /// Maps only the first row; with no row null is returned. An exception from
        /// LoadLiveDataItem propagates, unlike in GetLiveItemResults.
        /// </summary>
        LiveDataItem LoadEcuLiveItem(IDbCommand command)
        {
            LiveDataItem ecuLiveItem = null;
            using (IDataReader results = command.ExecuteReader(CommandBehavior.SingleResult))
            {
                if (results.Read())
                {
                    ecuLiveItem = LoadLiveDataItem(results);
                }
            }

            return ecuLiveItem;
        }

        /// <summary>
        /// Returns a list of all the Live Item data for the specified ECU.
        /// </summary>
        /// <param name="ecuId">ID of the ECU</param>
        /// <returns>List of all the available Lives items for the ECU</returns>
        public List<LiveDataItem> GetLiveItems(Guid ecuId)
        {
            // Same result as GetEcuLiveItems, including its caching.
            return GetEcuLiveItems(ecuId);
        }

        /// <summary>
        /// Returns every item matching the mnemonic, not just the first. A row that fails to load
        /// throws instead of being skipped.
        /// </summary>
        public List<LiveDataItem> GetEcuLiveItemsByMnemonic(Guid ecuId, string liveItemMnemonic)
        {
            List<LiveDataItem> liveItems;

            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuLiveItemByMnemonic);

            dbAccess.AddParameter(command, "@FK_Ecu_Id", DbType.Guid, ecuId);
            dbAccess.AddParameter(command, "@Mnemonic", DbType.String, liveItemMnemonic);

            liveItems = new List<LiveDataItem>();
            using (IDataReader results = command.ExecuteReader())
            {
                while (results.Read())
                {
                    liveItems.Add(LoadLiveDataItem(results));
                }
            }

            return liveItems;
        }

        public List<LiveDataItem> GetEcuLiveItems(Guid ecuId)
        {
            // First Check the memory cache
            List<LiveDataItem> liveItems = null;
            // Cached per ECU id string. A hit returns the cached list object itself, which is why
            // GetEOBD_LiveItems copies it before changing it.
            if (MemoryCache.Get(MemoryCache.CacheType.EcuLiveItems, ecuId.ToString(), ref liveItems))
                return liveItems;

            // Go to DataLayer
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuLiveItems);
            dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);

            // Rows that fail to load are skipped silently, so the cached list may be shorter than
            // the raw result.
            liveItems = GetLiveItemResults(command);

            // Put the Live Data items in memory cache
            MemoryCache.Set(MemoryCache.CacheType.EcuLiveItems, ecuId.ToString(), liveItems);
            
            return liveItems;
        }

        /// <summary>
        /// Validates if the ECU supports GetEcuServiceSupportedLiveItems 
        /// </summary>
        /// <param name="ecuId">ID of the ECU</param>
        /// <returns>true if the ECU supports it</returns>
        public bool CheckEcuServiceSupportedLiveItems(Guid ecuId)
        {
            // False when the query finds no row or a zero COUNTER, or when anything throws, for
            // example when the selected query set lacks the query.
            bool resultFlag = false;
            try
            {
                IDbCommand command = dbAccess.CreateCommand(Queries.CheckEcuServiceSupportLiveItemList);
                dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);
            
                using (IDataReader results = command.ExecuteReader())
                {
                    if (results.Read() == false)
                        resultFlag = false;
                    else if (GetIntByOrdinalHelper(results, "COUNTER") == 0)
                        resultFlag = false;
                    else
                        resultFlag = true;
                }
            }
            catch(Exception)
            {
                resultFlag = false;
            }
            return resultFlag;
        }

        /// <summary>
        /// Gets the supported live items to add to the existing ones
        /// </summary>
        /// <param name="ecuId">ID of the ECU</param>
        /// <param name="responseString">The value that came back on the 0x40 request</param>
        /// <returns>List of all the available Lives items for the ECU but based on a previous request</returns>
        public List<LiveDataItem> GetEcuServiceSupportLiveItems(Guid ecuId, string responseString)
        {
            // First Check the memory cache
            List<LiveDataItem> liveItems = null;
            // Shares the EcuLiveItems cache type with GetEcuLiveItems. The key is the ECU id text
            // directly followed by the response text, so different responses are cached
            // separately.
            if (MemoryCache.Get(MemoryCache.CacheType.EcuLiveItems, ecuId + responseString, ref liveItems))
                return liveItems;

            string LidList = GetEcuServiceSupportLiveItemList(ecuId,  responseString);
            
            // No supported LIDs gives a new empty list, and that result is not cached.
            if ( String.IsNullOrEmpty( LidList))
                return new List<LiveDataItem>();

            // Go to DataLayer
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuServiceSupportLiveItems.Replace("$LIDS$",LidList));
            dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);

            liveItems = GetLiveItemResults(command);

            // Put the Live Data items in memory cache
            MemoryCache.Set(MemoryCache.CacheType.EcuLiveItems, ecuId + responseString, liveItems);

            return liveItems;
        }

        /// <summary>
        /// Turns the response into a comma-separated LID list. It tries the main query first and,
        /// on any exception, a config-table query that can join a first row with a continuation
        /// row.
        /// </summary>
        string GetEcuServiceSupportLiveItemList(Guid ecuId, string responseString)
        {
            try
            {

                IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuServiceSupportLiveItemList);
                dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);
                // The response length is bound as a 16-bit integer alongside the response text
                // itself.
                dbAccess.AddParameter(command, "@Len", DbType.Int16, responseString.Length);
                dbAccess.AddParameter(command, "@Mnemonic", DbType.String, responseString);

                using (IDataReader results = command.ExecuteReader())
                {
                    if (!results.Read())
                        return string.Empty;

                    // Pipes become commas and outer commas are trimmed: "|1|2|3|" becomes
                    // ",1,2,3," and then "1,2,3".
                    var LidList = GetStringByOrdinalHelper(results, "Value").Replace('|', ',').Trim(new char[] { ',' });
                    return LidList;               
                }
            }
            catch (Exception)
            {
                // Fallback query, reached when the main query throws for any reason.
                IDbCommand command = dbAccess.CreateCommand( Queries.GetEcuServiceSupportLiveItemListFromConfig);
                dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);
                dbAccess.AddParameter(command, "@Len", DbType.Int16, responseString.Length);
                dbAccess.AddParameter(command, "@Mnemonic", DbType.String, responseString);

                using (IDataReader results = command.ExecuteReader())
                {
                    if (!results.Read())
                        return string.Empty;
                    var config = GetStringByOrdinalHelper(results, "Name"); //First config 0x06n (First LIDs for service 06)
                    var LidList = GetStringByOrdinalHelper(results, "Value").Replace('|', ',').Trim(new char[] { ',' });
                    // A second row is appended only when its Name is the first Name plus "_1".
                    // Rows "X" = "1|2" and "X_1" = "3|4" give "1,2,3,4"; any other second name is
                    // ignored.
                    if (results.Read())
                    {
                        if (GetStringByOrdinalHelper(results, "Name") == (config + "_1"))
                        {
                            LidList = LidList + "," + GetStringByOrdinalHelper(results, "Value").Replace('|', ',').Trim(new char[] { ',' });
                        }
                    }

                    return LidList; 
                }
            }
        }

        /// <summary>
        /// Parses the LID list into integers, skipping tokens that are not decimal integers.
        /// "1,2,x" gives [1, 2].
        /// </summary>
        public List<int> GetEcuServiceSupportLiveItemLIDs( Guid ecuId, string responseString )
        {
            var iLIDs = new List<int>();

            var LIDS = GetEcuServiceSupportLiveItemList(ecuId, responseString);
            if (String.IsNullOrEmpty(LIDS))
                return iLIDs;
            
            var results = LIDS.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var result in results)
            {
                int iLID;
                if (int.TryParse(result, out iLID))
                {
                    iLIDs.Add(iLID);
                }
            }

            return iLIDs;
        }

        /// <summary>
        /// Maps every row with LoadLiveDataItem. A row that throws is dropped, so the list holds
        /// only items that loaded fully.
        /// </summary>
        List<LiveDataItem> GetLiveItemResults(IDbCommand command)
        {
            var liveItems = new List<LiveDataItem>();
            using (IDataReader results = command.ExecuteReader())
            {
                while (results.Read())
                {
                    try
                    {
                        LiveDataItem ecuLiveItem = LoadLiveDataItem(results);

                        liveItems.Add(ecuLiveItem);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return liveItems;
        }

        /// <summary>
        /// Maps one live item row. Scaling falls into two paths: with no scaling id, the request is
        /// built from Address and default scaling is created. Otherwise a scaling class is named
        /// and, off the server, instantiated.
        /// </summary>
        LiveDataItem LoadLiveDataItem(IDataReader results)
        {
            LiveDataItem ecuLiveItem = new LiveDataItem
                                       {
                                           UID = GetGuidByOrdinalHelper(results, "LiveItemId"),                                           
                                           Mnemonic = (string) results["Mnemonic"],
                                           EcuMnemonic = string.Empty
                                       };
            // The mnemonic is localised here for the short description; Mnemonic itself must be
            // non-NULL text or the cast above throws.
            ecuLiveItem.ShortDescription = ecuLiveItem.Mnemonic.Localise();
            ecuLiveItem.MoreDetail = GetStringByOrdinalHelper(results, "HelpTextMnemonic").Localise();
            ecuLiveItem.UnitsMnemonic = GetStringByOrdinalHelper(results, "UnitTextMnemonic");
            ecuLiveItem.Units = GetStringByOrdinalHelper(results, "UnitTextMnemonic").Localise();
            ecuLiveItem.LidArrayPosition = GetIntByOrdinalHelper(results, "LidArrayPosition");
            ecuLiveItem.LidBitPosition = GetIntByOrdinalHelper(results, "LidBitPosition");
            ecuLiveItem.OverrideTX = GetStringByOrdinalHelper(results, "OverrideTX");
            ecuLiveItem.OverrideRX = GetStringByOrdinalHelper(results, "OverrideRX");
            ecuLiveItem.DataPosition = GetInt16ByOrdinalHelper(results, "DataPos");
            ecuLiveItem.DataWidth = GetInt16ByOrdinalHelper(results, "DataSize");
            ecuLiveItem.Mask = (uint)GetIntByOrdinalHelper(results, "DataMask");
            ecuLiveItem.IsDigital = GetBooleanByOrdinalHelper(results, "isDigital");
            ecuLiveItem.IsString = GetBooleanByOrdinalHelper(results, "isString");
            ecuLiveItem.IsSigned = GetBooleanByOrdinalHelper(results, "isSigned");
            ecuLiveItem.IsLittleEndian = GetBooleanByOrdinalHelper(results, "isLittleEndian");
            ecuLiveItem.Scaler = GetDoubleByOrdinalHelper(results, "SimpleScale");
            // -1 when the scaling id is NULL. Further down, -1 chooses the simple scaling path.
            ecuLiveItem.ScalingId = GetIntByOrdinalHelper(results, "FK_Scaling_Id", -1);
            ecuLiveItem.DecimalPlaces = GetIntByOrdinalHelper(results, "DecimalPlaces");
            ecuLiveItem.MinValue = GetDoubleByOrdinalHelper(results, "MinValue");
            ecuLiveItem.MaxValue = GetDoubleByOrdinalHelper(results, "MaxValue");
            ecuLiveItem.IsInterpolated = GetBooleanByOrdinalHelper(results, "isInterpolated");

            ecuLiveItem.Offset = GetDoubleByOrdinalHelper(results, "SimpleOffset");

            // The check uses the singleton's query set through Instance, not this object's
            // Queries. A missing column or any other failure sets the type to 0.
            try
            {
                // *NOTE: This works for SQLite too which is implementing SqlQueries_IndiumSchema, but will need to be revised when we go fully the SQLite route
                if ((Instance.Queries.GetType() == typeof(SqlQueries_IndiumSchema)) ||
                    (Instance.Queries.GetType() == typeof(SqlQueries_IndiumSchemaSQLite)))
                {
                    ecuLiveItem.ThreeGDataType = GetIntByOrdinalHelper(results, "ThreeGDataType");
                }
            }
            catch(Exception) 
            {
                ecuLiveItem.ThreeGDataType = 0;
            }

            try
            {
                // The value is taken only when the column's type name contains the lower-case text
                // "char", as in varchar or nvarchar. Other types, NULL or a missing column give an
                // empty string.
                var columnOrdinal = results.GetOrdinal("ObdDongleLiveItemType");
                if (!results.IsDBNull(columnOrdinal)
                    && results.GetDataTypeName(columnOrdinal).Contains("char"))
                {
                    ecuLiveItem.ObdDongleLiveItemType = results.GetString(columnOrdinal);
                }
                else
                {
                    ecuLiveItem.ObdDongleLiveItemType = string.Empty;
                }
            }
            catch (Exception)
            {
                ecuLiveItem.ObdDongleLiveItemType = string.Empty;
            }

            ecuLiveItem.RequestId = GetGuidByOrdinalHelper(results, "PK_RequestId");
            // A request message is built from Address only when the row links to a request id.
            if (ecuLiveItem.RequestId != Guid.Empty)
            {
                ecuLiveItem.Request = new Message(GetStringByOrdinalHelper(results, "Address"));
            }

           
            if (ecuLiveItem.ScalingId == -1)
            {
                // Simple items may also take their request from Address here even without a
                // request id. CreateDefaultScaling then uses the fields read above.
                LoadSimpleLiveDataItem (results, ref ecuLiveItem);
                ecuLiveItem.CreateDefaultScaling();
            }
            else
            {
                // On the server no scaler object is created; only the class name below is
                // recorded.
                if(!IsOnServer )
                { 
                    ecuLiveItem.ScalerClass = (IScaling)Scaling.CreateScaling(GetStringByOrdinalHelper(results, "ScalingDLL"),
                                                                                   GetStringByOrdinalHelper(results, "ScalingNameSpace"),
                                                                                   GetStringByOrdinalHelper(results, "ScalingClass"),
                                                                                   ecuLiveItem);
                }

                ecuLiveItem.RvdScalingClassName = GetStringByOrdinalHelper(results, "ScalingClass");
            }

            // A NULL map id becomes -1, which is passed unchanged to GetDigitalDisplayMappings
            // when the delegate runs.
            int mappingId = GetIntByOrdinalHelper(results, "LiveItemMapId", -1);
            // The closure captures the int value, so the mappings are queried only when the
            // display needs them, with no reference to the reader.
            ecuLiveItem.DisplayMappingsRetrievalAction = () => GetDigitalDisplayMappings(mappingId);

            return ecuLiveItem;
        }

        /// <summary>
        /// Sets the request from Address when the column exists and is non-NULL. A missing column
        /// is ignored.
        /// </summary>
        private void LoadSimpleLiveDataItem(IDataReader results, ref LiveDataItem liveItem)
        {
            try
            {
                int ordinal = results.GetOrdinal("Address");
                if (!results.IsDBNull(ordinal))
                {
                    liveItem.Request = new Message(results.GetString(ordinal));
                }
            }
            catch (IndexOutOfRangeException)
            {
            }

        }

        /// <summary>
        /// Returns a list of all the EOBD Live Item data from the specified ECU
        /// </summary>
        /// <returns>List of all the available EOBD Lives items for the ECU</returns>
        /// <param name="ecuId">ID of the ECU</param>

        public List<LiveDataItem> GetEOBD_LiveItems(Guid ecuId)
        {
            // A copy, since GetLiveItems returns the list held in the live item cache for this ECU.
            var ecuLiveItems = new List<LiveDataItem>(GetLiveItems(ecuId));

            // EOBD items are added only when the ECU's CurrentDefault EOBDSupport is true and an
            // EOBD ECU is set. Otherwise the copy of the ECU's own items is returned.
            string sSupports = GetECUConfigValue(ecuId, "CurrentDefault", "EOBDSupport");
            if (Convert.ToBoolean(sSupports) && _currentEobdEcuId != Guid.Empty)
            {
                // A copy, so the removals below leave the EOBD ECU's cached list whole.
                var eobdLiveItems = new List<LiveDataItem>(GetLiveItems(_currentEobdEcuId));

                // Remove any duplicates that may be found in the ECU dataset
                foreach (var item in ecuLiveItems)
                {
                    // Example: ECU items [A, B] and EOBD items [B, C, B] leave EOBD [C, B] after
                    // this loop, so the result is [A, B, C, B].
                    var mnemonic = item.Mnemonic;

                    // Only the first EOBD item with the same mnemonic is removed, so ECU-specific
                    // items replace generic ones.
                    for (int i = 0; i < eobdLiveItems.Count; i++)
                    {
                        if (mnemonic == eobdLiveItems[i].Mnemonic)
                        {
                            eobdLiveItems.RemoveAt(i);
                            break;
                        }
                    }
                }

                // Generic EOBD items follow the ECU-specific ones in the result.
                ecuLiveItems.AddRange(eobdLiveItems);
            }

            return ecuLiveItems;
        }

        /// <summary>
        /// Returns the digital mappings for use when the digital live is displayed.
        /// </summary>
        /// <param name="mapId"></param>
        /// <returns></returns>
        public List<LiveDataMapping> GetDigitalDisplayMappings(int mapId)
        {
            // Loads value-range to text mappings for one live item map, in query order. Each text
            // is localised at load time.
            List<LiveDataMapping> bitMapList = new List<LiveDataMapping>();
            IDbCommand command = dbAccess.CreateCommand(Queries.GetDigitalDisplayMappings);

            dbAccess.AddParameter(command, "@MapID", DbType.Int32, mapId);
 
            using (IDataReader results = command.ExecuteReader())
            {
                while (results.Read())
                {
                    LiveDataMapping dataMapping = new LiveDataMapping
                                                  {
                                                      MinValue = GetDoubleByOrdinalHelper(results, "MinValue"),
                                                      MaxValue = GetDoubleByOrdinalHelper(results, "MaxValue"),
                                                      DisplayOrder = GetIntByOrdinalHelper(results, "DisplayOrder"),
                                                      MapValue = GetIntByOrdinalHelper(results, "MapValue"),
                                                      IsDefault = GetBooleanByOrdinalHelper(results, "IsDefault")
                                                  };
                    // The raw mnemonic is kept next to the localised text so the display can be
                    // localised again later.
                    string textMnemonic = GetStringByOrdinalHelper(results, "TextMnemonic");
                    dataMapping.DisplayTextMnemonic = textMnemonic;
                    dataMapping.DisplayText = textMnemonic.Localise();
                    bitMapList.Add(dataMapping);
                }
            }

            return bitMapList;
        }

        /// <summary>
        /// Returns list of all the Info Item data for a given ECU ID that would be displayed on a workshop machine.
        /// </summary>
        /// <param name="ecuId">ECU ID</param>
        /// <returns>A list of LiveData objects that are read by the caller at their pleasure.</returns>
        public List<LiveDataItem> GetEcuInfoItems(Guid ecuId)
        {           
            // Same query as GetEcuLiveItems but without the cache, so every call returns newly
            // loaded objects.
            IDbCommand command = dbAccess.CreateCommand(Queries.GetEcuLiveItems);

            dbAccess.AddParameter(command, "@EcuId", DbType.Guid, ecuId);
            return GetLiveItemResults(command);
        }


       
        #endregion

        #region Menu Info


        /// <summary>
        /// Sets the selected Manufacturer
        /// </summary>
        public void ConfigureManufacturer(Guid manufacturerId)
        {
            // Stores the selected manufacturer's id in currentApplicationId.
            currentApplicationId = manufacturerId;
        }
      

        /// <summary>
        /// True when the object is null or any of its three name parts is null. Empty strings count
        /// as present.
        /// </summary>
        bool AssemblyClassDataIsEmpty(AssemblyClassData toCheck)
        {
            return (toCheck == null) ||
                   (toCheck.DLLName == null) ||
                   (toCheck.NameSpace == null) ||
                   (toCheck.ClassName == null);
        }

        /// <summary>
        /// NULL name columns become null, so AssemblyClassDataIsEmpty can detect them.
        /// </summary>
        AssemblyClassData UnPackAssemblyClassData(IDataReader rdr)
        {
            return new AssemblyClassData(
                GetStringByOrdinalHelper(rdr, "DLL", null),
                GetStringByOrdinalHelper(rdr, "NameSpace", null),
                GetStringByOrdinalHelper(rdr, "Class", null));
        }

        public MenuData GetTopLevelList()
        {
            string query = Queries.GetTopLevelMenuList;
            IDbCommand command = dbAccess.CreateCommand(query);

            // Only the first row is used; null when the query returns none.
            return GetMenuData(command);
        }

        public MenuData GetMenuInfo(Guid menuId)
        {
            // Looks up one menu by id; null when not found.
            IDbCommand command = dbAccess.CreateCommand(Queries.GetMenuInfoByMenuIdWithoutManufacturer);

            // Get all  the manufacturer menus           
            dbAccess.AddParameter(command, "@MenuId", DbType.Guid, menuId);

            return GetMenuData(command);
        }

        List<MenuItemData> GetMenuItemData(IDbCommand command)
            {
            // One MenuItemData per row, in query order. The fields come from UnpackMenuItemData.
            List<MenuItemData> ret = new List<MenuItemData>();
            IDataReader results = null;

                try
                {
                    results = command.ExecuteReader();

                while (results.Read())
                    {
                    MenuItemData data = UnpackMenuItemData(results);

                    ret.Add(data);
                    }
                }
                finally
                {
                    results.Close();
                }

            return ret;
            }

        MenuItemData UnpackMenuItemData(IDataReader rdr)
        {
            // Fills ids, order and the layer and protocol masks; ItemText and HelpText are not set
            // here.
            return new MenuItemData()
            {
                Id = GetGuidByOrdinalHelper(rdr, "PK_MenuItemID"),
                Mnemonic = GetStringByOrdinalHelper(rdr, "Mnemonic"),
                DisplayOrder = GetIntByOrdinalHelper(rdr, "DisplayOrder"),
                menuListId = GetGuidByOrdinalHelper(rdr, "FK_MenuList_Id"),
                SubMenuId = GetGuidByOrdinalHelper(rdr, "FK_MenuSubList_Id"),
                ecuGroupId = GetGuidByOrdinalHelper(rdr, "FK_EcuGroup_Id"),
                PhysicalLayers = GetIntByOrdinalHelper(rdr, "PhysicalLayers"),
                Protocols = GetIntByOrdinalHelper(rdr, "Protocols")
            };
        }

        public List<MenuItemData> GetMenuItems(Guid menuId)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetMenuItems);

            // Get all  the manufacturer menus           
            dbAccess.AddParameter(command, "@MenuId", DbType.Guid, menuId);

            return GetMenuItemData(command);
        }

        /// <summary>
        /// Returns the menu item's metadata pairs in query order. A NULL key or value becomes null.
        /// </summary>
        public List<KeyValuePair<string, string>> GetMenuItemMetadata(Guid menuItemId)
        {
            List<KeyValuePair<string, string>> metadata = new List<KeyValuePair<string, string>>();

            IDbCommand command = dbAccess.CreateCommand(Queries.GetMenuItemMetadata);
            dbAccess.AddParameter(command, "@MenuItemId", DbType.Guid, menuItemId);
            IDataReader results = null;
            
            try
            {
                results = command.ExecuteReader();
                while (results.Read())
                {
                    KeyValuePair<string, string> pair = new KeyValuePair<string, string>
                                (results["MetadataKeyName"] as string,
                                 results["Value"] as string);
                    metadata.Add(pair);
                }

            }
            finally
            {
                results.Close();
            }

            return metadata;
        }

        public List<MenuItemData> GetMenuItems(KeyValuePair<string, string> menuMetadata)
        {

            // Finds menu items whose metadata key matches the given key and value. Both are bound
            // as parameters.
            IDbCommand command = dbAccess.CreateCommand(Queries.GetMenuItemsByMetadata);
            
            dbAccess.AddParameter(command, "@MetadataValue", DbType.String, menuMetadata.Value);
            dbAccess.AddParameter(command, "@MetadataKey", DbType.String, menuMetadata.Key);

            return GetMenuItemData(command);
        }

        /// <summary>
        /// The stack holds the matched items at the bottom and each ancestor above them, so popping
        /// yields the topmost ancestor first. Only the first matched item's parent chain is
        /// followed.
        /// </summary>
        public Stack<List<MenuItemData>> GetMenuItemsAndAllParentMenuItems( KeyValuePair<string, string> menuMetadata)
        {
            List<MenuItemData> menuItems;
            Stack<List<MenuItemData>> menuItemsStack = new Stack<List<MenuItemData>>();

            menuItems = GetMenuItems(menuMetadata);

            if (menuItems.Count > 0)
            {
                menuItemsStack.Push(menuItems);

                // Climbs one level per call until GetParentMenuItem finds no parent. Each ancestor
                // is pushed as a one-element list.
                MenuItemData parentItem = GetParentMenuItem(menuItems[0]);
                while (parentItem != null)
                {
                    menuItems = new List<MenuItemData>();
                    menuItems.Add( parentItem);
                    menuItemsStack.Push(menuItems);
                    parentItem = GetParentMenuItem(menuItems[0]);
                }
            }
            return menuItemsStack;

        }

        /// <summary>
        /// Builds one stack per matched item, with the item at the bottom and its ancestors above.
        /// Optionally it puts AutoSearch menu items that share a list with any level of those
        /// chains in front of them.
        /// </summary>
        public List<Stack<MenuItemData>> GetMenuItems(
            KeyValuePair<string, string> menuMetadata,
            bool includeAutosearchItems)
        {
            List<MenuItemData> currentItems = new List<MenuItemData>();
            Stack<MenuItemData> currentStack = new Stack<MenuItemData>();
            List<Stack<MenuItemData>> stackList = new List<Stack<MenuItemData>>();

            currentItems.AddRange(GetMenuItems(menuMetadata));

            List<MenuItemData> autoSearchParents = new List<MenuItemData>();
            List<MenuItemData> autoSearchItems = new List<MenuItemData>();

            if (includeAutosearchItems)
            {
                // All items carrying the AutoSearch metadata key with an empty value. These are
                // the candidates matched against each chain below.
                autoSearchParents.AddRange( GetMenuItems(new KeyValuePair<string, string>("AutoSearch", "")));
            }


            foreach (MenuItemData mid in currentItems)
            {
                MenuItemData parentItem = mid;
                do
                {                    
                    if (includeAutosearchItems)
                    {
                        foreach (MenuItemData asp in autoSearchParents)
                        {
                            // The same AutoSearch item can be collected several times, once for
                            // each chain level that shares its list; duplicates are removed below.
                            if ( asp.menuListId == parentItem.menuListId)
                            {
                                autoSearchItems.Add(asp);
                            }
                        }
                    }

                    // The item is pushed before its parent, so the finished stack pops from the
                    // top ancestor down to the matched item.
                    currentStack.Push(parentItem);
                    parentItem = GetParentMenuItem(parentItem);
                }
                while (parentItem != null);

                stackList.Add(currentStack);
                currentStack = new Stack<MenuItemData>();

            }

            if (includeAutosearchItems)
            {
                // Drops repeated AutoSearch items while keeping the order in which they were first
                // found.
                Dictionary<MenuItemData, int> uniqueDictionary = new Dictionary<MenuItemData, int>();  // keep track in one list
                List<MenuItemData> uniqueList = new List<MenuItemData>();  // keep track in one list. Order must match
                // Read all the menu items and check the dictionary for duplicates
                foreach (MenuItemData mid in autoSearchItems)
                {
                    // check if the dictionary already contains the entry
                    if ( !uniqueDictionary.ContainsKey(mid))
                    {
                        // this IS a unique entry so keep track of it in the dictionary and the list to orginal ooder of the entries remain
                        uniqueDictionary.Add(mid, 0);
                        uniqueList.Add(mid);
                    }
                }

                foreach (MenuItemData asp in uniqueList)
                {
                    MenuItemData parentItem = asp;                    
                    do
                    {
                        currentStack.Push(parentItem);
                        parentItem = GetParentMenuItem(parentItem);
                    }
                    while (parentItem != null);
                    // Each AutoSearch stack is inserted at the front, so they end up in reverse of
                    // uniqueList order and ahead of the metadata stacks. Items [P, Q] give stacks
                    // [Q, P, then the metadata stacks].
                    stackList.Insert(0, currentStack);
                    currentStack = new Stack<MenuItemData>();
                }

            }

            return stackList;


        }

        /// <summary>
        /// Returns the *Top Level* parent menu item givem a child
        /// </summary>
        /// <param name="menuitem"></param>
        /// <returns></returns>
        MenuItemData GetParentMenuItem(MenuItemData menuitem)
        {
            int columnOrdinal;
            MenuItemData mid = null;
            string queryText = Queries.GetParentMenuItem;
            IDbCommand command = dbAccess.CreateCommand(queryText);
            dbAccess.AddParameter(command, "@ListId", DbType.Guid, menuitem.menuListId);
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader(CommandBehavior.SingleRow);

                if (results.Read())
                {
                    mid = new MenuItemData();
                    mid.Id = GetGuidByOrdinalHelper(results, "PK_MenuItemID");

                    columnOrdinal = results.GetOrdinal("Mnemonic");
                    if (!results.IsDBNull(columnOrdinal))
                    {
                        mid.Mnemonic = results.GetString(columnOrdinal);
                    }

                    mid.DisplayOrder = GetIntByOrdinalHelper(results, "DisplayOrder");

                    // ItemText and HelpText are always created, so callers can read their fields
                    // even when the text columns are NULL.
                    mid.ItemText = new TextData();
                    columnOrdinal = results.GetOrdinal("FK_ItemText_Id");
                    if (!results.IsDBNull(columnOrdinal))
                    {
                        mid.ItemText.Id = results.GetGuid(columnOrdinal);
                    }

                    columnOrdinal = results.GetOrdinal("TextMnemonic");
                    if (!results.IsDBNull(columnOrdinal))
                    {
                        mid.ItemText.Mnemonic = results.GetString(columnOrdinal);
                    }

                    columnOrdinal = results.GetOrdinal("Text");

                    if (!results.IsDBNull(columnOrdinal))
                    {
                        mid.ItemText.Text = results.GetString(columnOrdinal);
                    }

                    columnOrdinal = results.GetOrdinal("FK_MenuList_Id");
                    if (!results.IsDBNull(columnOrdinal))
                    {
                        mid.menuListId = results.GetGuid(columnOrdinal);
                    }

                    mid.HelpText = new TextData();
                    columnOrdinal = results.GetOrdinal("FK_ItemHelpText_Id");

                    if (!results.IsDBNull(columnOrdinal))
                    {
                        mid.HelpText.Id = results.GetGuid(columnOrdinal);
                    }

                    columnOrdinal = results.GetOrdinal("FK_MenuSubList_Id");
                    if (!results.IsDBNull(columnOrdinal))
                    {
                        mid.SubMenuId = results.GetGuid(columnOrdinal);
                    }

                    columnOrdinal = results.GetOrdinal("FK_EcuGroup_Id");
                    if (!results.IsDBNull(columnOrdinal))
                    {
                        mid.ecuGroupId = results.GetGuid(columnOrdinal);
                    }
                }
            }
            finally
            {
                results.Close();
            }
            return mid;
        }

        MenuItemData GetGroupParentMenuItem(MenuItemData menuitem, int displayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            List<MenuItemData> mid = null;
            MenuItemData rtnVal = null;

            // A display group of 0 or below is the top, so there is no parent group to look up.
            if (displayGroup <= 0)
                return rtnVal;
            
            // The query text is generated from the list id, group and level configuration. The
            // list id is also bound as @menuSubId.
            string queryText = Queries.GetGroupMenuItemsSqlByMenuSubId(menuitem.menuListId,displayGroup,menuLevels);
            IDbCommand command = dbAccess.CreateCommand(queryText);
            dbAccess.AddParameter(command, "@menuSubId", DbType.Guid, menuitem.menuListId);
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();
                mid = GetGroupMenuItems(results, displayGroup, menuLevels);
                results.Close();


            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                results.Close();
            }

            if ((mid != null) && mid.Count > 0)
            {
                // Only the first generated item is used as the parent; null when there are none.
                rtnVal = mid[0];
            }
            return rtnVal;
        }

        /// <summary>
        /// Runs the generated group query for a menu and maps its rows with the Web variant of
        /// GetGroupMenuItems.
        /// </summary>
        public List<MenuItemData> GetGroupMenuItemsWeb(Guid menuId, int displayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            List<MenuItemData> menuItems;
            string queryText = Queries.GetGroupMenuItemsSqlByMenuId(menuId, displayGroup, menuLevels);
            IDbCommand command = dbAccess.CreateCommand(queryText);
            
            dbAccess.AddParameter(command, "@menuId", DbType.Guid, menuId);
            
            IDataReader results = null;
            
            try
            {
                results = command.ExecuteReader();
                menuItems = GetGroupMenuItemsWeb(results, displayGroup, menuLevels);
            }
            finally
            {
                if (results != null)
                    results.Close();
            }
            return menuItems;
        }

        /// <summary>
        /// Read the data reader and place all data in a list of menu item objects.
        /// </summary>
        /// <param name="results"></param>
        /// <returns>List of menu item objects</returns>
        List<MenuItemData> GetGroupMenuItemsWeb(IDataReader results, int displayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            List<MenuItemData> menuItems = new List<MenuItemData>();
            while (results.Read())
            {
                MenuItemData menuItem;
                string mnemonic = string.Empty;
                string text = string.Empty;
                // The group's first and last level indexes bound the DisplayOrderN and
                // TextMnemonicN columns read for each row.
                int displayGroupMinIndex = Queries.GetIndexOfFirstMenuLevelInGroup(displayGroup, menuLevels);
                int displayGroupMaxIndex = Queries.GetIndexOfLastMenuLevelInGroup(displayGroup, menuLevels);

                menuItem = new MenuItemData();

                // Rows with a NULL menu item id are skipped.
                if (!results.IsDBNull(results.GetOrdinal("PK_MenuItemID")))
                {
                    menuItem.Id = (Guid)results["PK_MenuItemID"];
                    menuItem.menuListId = (Guid)results["PK_MenuListId"];
                    menuItem.Mnemonic = GetStringByOrdinalHelper(results, "Mnemonic");
                    menuItem.DisplayOrder = (int)results[string.Format("DisplayOrder{0}", displayGroupMinIndex)];
                    if (menuLevels[displayGroupMinIndex].Visible)
                    {
                        MenuItemData levelText = new MenuItemData(results[string.Format("TextMnemonic{0}", displayGroupMinIndex)] as string);
                        mnemonic = levelText.ItemText.Mnemonic;
                        text = levelText.ItemText.Mnemonic;
                    }
                    // DisplayOrder becomes the smallest order across the group's levels. Visible
                    // levels are joined with the delimiter. Levels 2 to 4 with orders 5, 3, 7 and
                    // levels 2 and 4 visible give order 3 and "A" + delimiter + "C".
                    for (int i = displayGroupMinIndex + 1; i <= displayGroupMaxIndex; i++)
                    {
                        int temp = (int)results[string.Format("DisplayOrder{0}", i)];
                        if (temp < menuItem.DisplayOrder) menuItem.DisplayOrder = temp;
                        if (menuLevels[i].Visible)
                        {
                            // The delimiter is added only after a non-empty mnemonic, so an empty
                            // first level does not leave a leading delimiter.
                            if ( !string.IsNullOrEmpty(mnemonic) )
                            {
                                mnemonic += Queries.TecDocMenuColumnDelimiter;
                                text += Queries.TecDocMenuColumnDelimiter;
                            }
                            MenuItemData levelText = new MenuItemData(results[string.Format("TextMnemonic{0}", i)] as string);
                            mnemonic += levelText.ItemText.Mnemonic;
                            text += levelText.ItemText.Mnemonic;
                        }
                    }

                    menuItem.ItemText = new TextData(Guid.Empty,
                                                     mnemonic,
                                                     text);
                    menuItem.HelpText = new TextData();
                    menuItem.SubMenuId = GetGuidByOrdinalHelper(results, "FK_MenuSubList_Id");
                    menuItem.ecuGroupId = GetGuidByOrdinalHelper(results, "PK_EcuGroupId");

                    // Add back into final list
                    menuItems.Add(menuItem);
                }
            }

            return menuItems;
        }

        /// <summary>
        /// Runs the generated group query for a menu and maps its rows with GetGroupMenuItems.
        /// </summary>
        public List<MenuItemData> GetGroupMenuItems(Guid menuId, int displayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            List<MenuItemData> menuItems;
            string queryText = Queries.GetGroupMenuItemsSqlByMenuId(menuId,displayGroup,menuLevels);
            IDbCommand command = dbAccess.CreateCommand(queryText);            
            dbAccess.AddParameter(command, "@menuId", DbType.Guid, menuId);

            IDataReader results = null;
            try
            {
                results = command.ExecuteReader();
                menuItems = GetGroupMenuItems(results, displayGroup, menuLevels);
            }
            finally
            {
                if (results != null)
                    results.Close();
            }
            return menuItems;
        }

        /// <summary>
        /// Same merging as the Web variant, but the text comes from each level's ItemText.Text.
        /// DisplayOrder columns go through the helper, so a NULL reads as 0 and then becomes the
        /// minimum.
        /// </summary>
        List<MenuItemData> GetGroupMenuItems(IDataReader results, int displayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            List<MenuItemData> menuItems = new List<MenuItemData>();
            while (results.Read())
            {
                MenuItemData menuItem;
                string mnemonic = string.Empty;
                string text = string.Empty;
                int displayGroupMinIndex = Queries.GetIndexOfFirstMenuLevelInGroup(displayGroup, menuLevels);
                int displayGroupMaxIndex = Queries.GetIndexOfLastMenuLevelInGroup(displayGroup, menuLevels);

                menuItem = new MenuItemData();

                // Rows with a NULL menu item id are skipped.
                if (!results.IsDBNull(results.GetOrdinal("PK_MenuItemID")))
                {
                    menuItem.Id = GetGuidByOrdinalHelper(results, "PK_MenuItemID");
                    menuItem.menuListId = GetGuidByOrdinalHelper(results, "PK_MenuListId");
                    menuItem.Mnemonic = GetStringByOrdinalHelper(results, "Mnemonic");
                    menuItem.DisplayOrder = GetIntByOrdinalHelper(results, string.Format("DisplayOrder{0}", displayGroupMinIndex)); 
                    if (menuLevels[displayGroupMinIndex].Visible)
                    {
                        MenuItemData levelText = new MenuItemData(results[string.Format("TextMnemonic{0}", displayGroupMinIndex)] as string);
                        mnemonic = levelText.ItemText.Mnemonic;
                        text = levelText.ItemText.Text;
                    }
                    // DisplayOrder becomes the smallest order across the group's levels. Visible
                    // level mnemonics and texts are joined with the delimiter, which is added only
                    // after a non-empty mnemonic.
                    for (int i = displayGroupMinIndex + 1; i <= displayGroupMaxIndex; i++)
                    {
                        int temp = GetIntByOrdinalHelper(results, string.Format("DisplayOrder{0}", i));
                        if (temp < menuItem.DisplayOrder) menuItem.DisplayOrder = temp;
                        if (menuLevels[i].Visible)
                        {
                            if (!string.IsNullOrEmpty(mnemonic))
                            {
                                mnemonic += Queries.TecDocMenuColumnDelimiter;
                                text += Queries.TecDocMenuColumnDelimiter;
                            }
                                
                            MenuItemData levelText = new MenuItemData(results[string.Format("TextMnemonic{0}", i)] as string);
                            mnemonic += levelText.ItemText.Mnemonic;
                            text += levelText.ItemText.Text;
                        }
                    }

                    menuItem.ItemText = new TextData(Guid.Empty,
                                                     mnemonic,
                                                     text);
                    menuItem.HelpText = new TextData();
                    menuItem.SubMenuId = GetGuidByOrdinalHelper(results, "FK_MenuSubList_Id");
                    menuItem.ecuGroupId = GetGuidByOrdinalHelper(results, "PK_EcuGroupId");

                    // Add back into final list
                    menuItems.Add(menuItem);
                }
            }

            return menuItems;
        }

        public Stack< List<MenuItemData>> GetGroupMenuItemsAndAllParentMenuItems(
            KeyValuePair<string, string> menuMetadata, int menuDisplayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            List<MenuItemData> menuItems;
            Stack<List<MenuItemData>> menuItemsStack = new Stack<List<MenuItemData>>();

            // Finds the group items matching the metadata, then climbs one display group at a time
            // until group 0 or no parent. Starting at group 3, popping yields the group-1 parent,
            // the group-2 parent, then the matches.
            string queryText = Queries.GetGroupMenuItemsSqlByMetaData(menuDisplayGroup, menuLevels );
            IDbCommand command = dbAccess.CreateCommand(queryText);

            dbAccess.AddParameter(command, "@MetadataValue", DbType.String, menuMetadata.Value);
            dbAccess.AddParameter(command, "@MetadataKey", DbType.String, menuMetadata.Key);

            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();
                menuItems = GetGroupMenuItems(results, menuDisplayGroup, menuLevels);
                // Closed here because the parent lookups run their own queries; the finally closes
                // it only if it is still open.
                results.Close();

                if (menuItems.Count > 0)
                {
                    menuItemsStack.Push(menuItems);

                    //Then the ParentMenuItems
                    menuDisplayGroup--;

                    // Only the first matched item's chain is followed, and the group number drops
                    // by one before each parent lookup.
                    MenuItemData parentItem = GetGroupParentMenuItem(menuItems[0], menuDisplayGroup, menuLevels);
                    while (parentItem != null)
                    {
                        menuItems = new List<MenuItemData>();
                        menuItems.Add(parentItem);
                        menuItemsStack.Push(menuItems);

                        menuDisplayGroup--;
                        parentItem = GetGroupParentMenuItem(menuItems[0], menuDisplayGroup, menuLevels);
                    }
                }
            }
            finally
            {
                // The IsClosed test avoids a second Close after the normal path already closed the
                // reader.
                if (results.IsClosed == false)
                    results.Close();
            }

            return menuItemsStack;
        }
        /// <summary>
        /// Reads the first row as MenuData; null when the query returns no row.
        /// </summary>
        MenuData GetMenuData(IDbCommand command)
        {
            IDataReader results = null;
            try
            {
                results = command.ExecuteReader(CommandBehavior.SingleRow);
                return UnPackMenudata(results);
            }
            finally
            {
                results.Close();
            }
        }

        /// <summary>
        /// Mnemonic must be non-NULL text or the cast throws.
        /// </summary>
        MenuData UnPackMenudata(IDataReader rdr)
        {
            if (rdr != null && rdr.Read())
            {
                Guid id = GetGuidByOrdinalHelper(rdr, "PK_MenuListID");
                string menuMnemonic = (string)rdr["Mnemonic"];

                MenuData tmp = new MenuData(
                                id,
                                menuMnemonic);

                return tmp;
            }
            return null;
        }
        #endregion

        #region Message Functions
        /// <summary>
        /// Returns the request as a Message, or null when no row matches or the stored text is NULL
        /// or empty.
        /// </summary>
        public Message GetRequestData(Guid requestId)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetRequestData);
            dbAccess.AddParameter(command, "@RequestId", DbType.Guid, requestId);

            string data = command.ExecuteScalar() as string;
            if (!String.IsNullOrEmpty(data))
            {
                return new Message(data);
            }

            return null;
        }
        
        /// <summary>
        /// Returns the response text, or null when no row matches or the value is not text.
        /// </summary>
        public string GetResponse(Guid requestId)
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetResponseData);

            dbAccess.AddParameter(command, "@RequestId", DbType.Guid, requestId);

            return command.ExecuteScalar() as string;
           
        }

        [Obsolete("GetChildRequests has no valid data")]
        public Dictionary<int, string> GetChildRequests(Guid parentRequestId)
        {
            throw new NotImplementedException("GetChildRequests appears not to be used.");
        }



  

        #endregion

        #region Menu Selection
        /// <summary>
        /// Returns a list of system type menu items that are prefixed under the system selection by the manufacturer menu
        /// </summary>
        /// <param name="manufacturerMenuId">Ths menu id (system selection menu category) of where the 'system type'/grouping menu selection items are</param>
        /// <returns>System Selection System List Menu Item</returns>
        public List<MenuItemData> GetSystemTypesByManufacturerMenuID(Guid manufacturerMenuId)
        {
            // Both public entry points share this reader. They differ only in the query and
            // whether the id names a manufacturer or a model menu.
            return GetSystemSelectionSystemTypeMenuItems(Queries.GetSystemTypesByManufacturerMenuID, manufacturerMenuId);
        }

        public List<MenuItemData> GetSystemTypesByModelMenuID(Guid modelMenuId)
        {
            return GetSystemSelectionSystemTypeMenuItems(Queries.GetSystemTypesByModelMenuID, modelMenuId);
        }

        /// <summary>
        /// One MenuItemData per row, built with the bool constructor. ItemText carries only the
        /// mnemonic, with an empty text.
        /// </summary>
        List<MenuItemData> GetSystemSelectionSystemTypeMenuItems(string commandString, Guid menuId)
        {
            List<MenuItemData> ret = new List<MenuItemData>();
            IDbCommand command = dbAccess.CreateCommand(commandString);
            dbAccess.AddParameter(command, "@menuID", DbType.Guid, menuId);
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    MenuItemData data = new MenuItemData(true)
                                        {
                                            Id = GetGuidByOrdinalHelper(results, "PK_MenuItemID"),
                                            Mnemonic = GetStringByOrdinalHelper(results, "Mnemonic"),
                                            DisplayOrder = GetIntByOrdinalHelper(results, "DisplayOrder"),
                                        };

                        // A NULL mnemonic becomes null through "as string".
                        string itemTextMnemonic = results["TextMnemonic"] as string;
                        data.ItemText = new TextData(Guid.Empty, 
                                                    itemTextMnemonic,
                                                    string.Empty);



                    data.SubMenuId = GetGuidByOrdinalHelper(results, "FK_MenuSubList_Id");
                    data.ecuGroupId = GetGuidByOrdinalHelper(results, "FK_EcuGroup_Id");

                    ret.Add(data);
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            return ret;
        }
        #endregion
        #region Next Level Selection
        /// <summary>
        /// Takes the ManufacturerMenuID and the text of the selected system type and returns all the ECUs that are assigned to that system type
        /// </summary>
        /// <param name="manufacturerMenuID"></param>
        /// <param name="systemTypeTextMnemonic"></param>
        /// <returns></returns>
        public List<ECUData> GetECUSByManufacturerIDSystemTypeTextMnemonic(Guid manufacturerMenuID, string systemTypeTextMnemonic)
        {
            // Delegates to GetSystemSelectionECUMenuItems with the manufacturer variant of the
            // query.
            return GetSystemSelectionECUMenuItems(Queries.GetSystemECUSByManufacturerMenuID, manufacturerMenuID, systemTypeTextMnemonic);
    }

        /// <summary>
        /// Takes the modelMenuID and the text of the selected system type and returns all the ECUs that are assigned to that system type
        /// </summary>
        /// <param name="modelMenuID"></param>
        /// <param name="systemTypeTextMnemonic"></param>
        /// <returns></returns>
        public List<ECUData> GetECUSByModelIDSystemTypeTextMnemonic(Guid modelMenuID, string systemTypeTextMnemonic)
        {
            // Delegates to GetSystemSelectionECUMenuItems with the model variant of the query.
            return GetSystemSelectionECUMenuItems(Queries.GetSystemECUSByModelMenuID, modelMenuID, systemTypeTextMnemonic);
        }

        /// <summary>
        /// Each row is already positioned by the loop when UnpackEcuData maps it into an ECUData.
        /// </summary>
        List<ECUData> GetSystemSelectionECUMenuItems( string commandString, Guid menuID, string systemTypeTextMnemonic)
        {
            List<ECUData> ret = new List<ECUData>();
            IDbCommand command = dbAccess.CreateCommand(commandString);
            dbAccess.AddParameter(command, "@menuID", DbType.Guid, menuID);
            dbAccess.AddParameter(command, "@systemTypeTextMnemonic", DbType.String, systemTypeTextMnemonic);
            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    ECUData data = UnpackEcuData(results, true);
                   

                    ret.Add(data);
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            return ret;
        }
        #endregion

        #region Metadata associated with menu item - usually contains ecu instances
        public List<KeyValuePair<string, string>> GetSystemSelectionMenuItemMetadataByManufacturer(Guid manufacturerMenuID, string systemTypeMnemonic)
        {
            return GetSystemSelectionMenuItemMetadata(Queries.GetSystemTypeMenuItemMetadataByManufacturer, manufacturerMenuID, systemTypeMnemonic);
        }

        public List<KeyValuePair<string, string>> GetSystemSelectionMenuItemMetadataByModel(Guid modelMenuID, string systemTypeMnemonic)
        {
            return GetSystemSelectionMenuItemMetadata(Queries.GetSystemTypeMenuItemMetadataByModel, modelMenuID, systemTypeMnemonic);
        }

        /// <summary>
        /// Returns the metadata pairs of the menu item under the given system type, in query order.
        /// NULL keys or values become null.
        /// </summary>
        List<KeyValuePair<string, string>> GetSystemSelectionMenuItemMetadata(string commandString, Guid menuItemId, string systemTypeMnemonic)
        {
            List<KeyValuePair<string, string>> metadata = new List<KeyValuePair<string, string>>();

            IDbCommand command = dbAccess.CreateCommand(commandString);

            dbAccess.AddParameter(command, "@menuID", DbType.Guid, menuItemId);
            dbAccess.AddParameter(command, "@systemTypeTextMnemonic", DbType.String, systemTypeMnemonic);

            IDataReader results = null;

            try
            {
                results = command.ExecuteReader();

                while (results.Read())
                {
                    KeyValuePair<string, string> pair = new KeyValuePair<string, string>
                                (results["MetadataKeyName"] as string,
                                 results["Value"] as string);
                    metadata.Add(pair);
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }

            return metadata;
        }

        // this needs to be managed seperately because the returning data type is a list of one form....
        //Takes the modelMenuID and the text of the selected system type and returns all the ECU's that are assigned to that system type
        public List<KeyValuePair<string, string>> GetSystemSelectionECUMetadataByManufacturer(Guid manufacturerMenuID, String systemTypeMnemonic, Guid ecuInstanceID)
        {
            return GetSystemSelectionECUMetadata(Queries.GetSystemECUMetadataByManufacturer, manufacturerMenuID, systemTypeMnemonic, ecuInstanceID);
        }

        // Takes the modelMenuID and the text of the selected system type and returns all the ECU's that are assigned to that system type
        public List<KeyValuePair<string, string>> GetSystemSelectionECUMetadataByModel(Guid modelMenuID, String systemTypeMnemonic, Guid ecuInstanceID)
        {
            return GetSystemSelectionECUMetadata(Queries.GetSystemECUMetadataByModel, modelMenuID, systemTypeMnemonic, ecuInstanceID);
        }

        /// <summary>
        /// Each Value is read as a 16-bit integer, narrowed to a byte and written with invariant
        /// culture. A NULL gives "0", and 300 wraps to "44" in the default unchecked context.
        /// </summary>
        List<KeyValuePair<string, string>> GetSystemSelectionECUMetadata(string commandString, Guid menuItemId, String systemTypeMnemonic, Guid ecuInstanceID)
        {
            List<KeyValuePair<string, string>> metadata = new List<KeyValuePair<string, string>>();
            IDbCommand command = dbAccess.CreateCommand(commandString);
            dbAccess.AddParameter(command, "@menuID", DbType.Guid, menuItemId);
            dbAccess.AddParameter(command, "@systemTypeTextMnemonic", DbType.String, systemTypeMnemonic);
            dbAccess.AddParameter(command, "@ecuID", DbType.Guid, ecuInstanceID);
            IDataReader results = null;
            try
            {

                results = command.ExecuteReader();

                while (results.Read())
                {
                    metadata.Add(new KeyValuePair<string, string>
                           (results["MetadataKeyName"] as string,
                            ((byte)GetInt16ByOrdinalHelper(results, "Value")).ToString(CultureInfo.InvariantCulture)));

                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }
            return metadata;
        }
        #endregion
        #region Language Information

        /// <summary>
        /// One command reused across GetString calls, created on first use from the query set
        /// current at that time. Later calls clear and re-add its parameters.
        /// </summary>
        IDbCommand _textCommand = null;
        public string GetString(string mnemonic, string cultureCode)
        {
            string text = null;
            
            // The first call creates the command. Later calls clear the old parameters so the two
            // below are not added twice.
            if (_textCommand == null)
                _textCommand = dbAccess.CreateCommand(Queries.GetTextByMnemonic);
            else
                _textCommand.Parameters.Clear();

            dbAccess.AddParameter(_textCommand, "@mnemonic", DbType.String, mnemonic);
            dbAccess.AddParameter(_textCommand, "@culture", DbType.String, cultureCode);

            IDataReader results = null;
            try
            {
                results = _textCommand.ExecuteReader();
                if (results.Read())
                {
                    // A NULL Text gives null because of the explicit default. When no row matches,
                    // text also stays null.
                    text = GetStringByOrdinalHelper(results, "Text", null);
                }
            }
            finally
            {
                if (results != null)
                    results.Close();
            }
            return text;
        }
        
        /// <summary>
        /// Lists the culture codes the database holds in query order, skipping null and empty
        /// entries.
        /// </summary>
        public List<string> GetSupportedCultures()
        {
            IDbCommand command = dbAccess.CreateCommand(Queries.GetSupportedCultureCodes);
            IDataReader data = null;
            List<string> retVal = new List<string>();
            try
            {
                data = command.ExecuteReader();
                while (data.Read())
                {
                    string cultureCode = (string)data["CultureCode"];
                    if (!string.IsNullOrEmpty(cultureCode))
                        retVal.Add(cultureCode);
                }
            }
            finally
            {
                if (data != null)
                    data.Close();
            }
            return retVal;
        }
        #endregion // Language Info
    }
}
