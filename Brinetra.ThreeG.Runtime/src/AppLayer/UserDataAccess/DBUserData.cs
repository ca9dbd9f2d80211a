/*
 * Stores and loads vehicle job sheets through one DBAccess held per instance. Each job sheet is a
 * job tied to a customer with an address, and to a vehicle session with its vehicle and timed
 * activities. Reads build a joined query and map every row into a freshly built Job object graph
 * in readJobSheetQueryResults, then run one more query per job to attach its session activities.
 * SaveJobRecord writes the parts parent first, carrying each generated key into the next row.
 * DeleteJobSheet removes one job, then sweeps out rows that nothing references. Instance builds
 * the shared object from configuration and may widen the ActivityResult column first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.JobSheet;
using ac = Brinetra.ThreeG.Utilities.ConfigFileManager;
using fp = Brinetra.ThreeG.Utilities.FolderPath;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;

namespace Brinetra.ThreeG.Runtime.AppLayer.UserDataAccess
{
    using Brinetra.ThreeG.DataTypes.Errors;


    /// <summary>
    /// The class keeps no cache of rows. Every public call goes straight to the database through
    /// dbAccess and builds new objects, so two calls for the same job return separate Job
    /// instances.
    /// </summary>
    public sealed class DBUserData
    {
        #region Singleton
        /// <summary>
        /// Written only by the Instance getter, on its first read. After that every caller of
        /// Instance shares this one object and its connection string.
        /// </summary>
        private static DBUserData instance;
        /// <summary>
        /// Key passed to the configuration lookup in the private constructor to find the user data
        /// connection string.
        /// </summary>
        private const string CONNECTION_STRING_NAME = "UserDataConnectionString";
        /// <summary>
        /// Fallback for the obsolete constructor when the requested file is not found. It is
        /// formatted into the connection string as given, without being joined to
        /// CommonApplicationData.
        /// </summary>
        private const string DEFAULT_DATABASE_PATH = "Data\\Databases\\WELMELORUserData.sdf";
        /// <summary>
        /// string.Format puts the database path in place of {0}. Both paths in the obsolete
        /// constructor go through this one template, so every other setting in it applies to either
        /// choice.
        /// </summary>
        private const string CONN_STRING_TEMPLATE = "Data Source={0};Password=DB_PASSWORD_PLACEHOLDER;Max Database Size = 1024;";

        #endregion 

        /// <summary>
        /// Static, so one value is shared by every DBUserData object; it is read and written only
        /// through Shomenuchi.
        /// </summary>
        private static string Secured;

        /// <summary>
        /// Assigned once by whichever constructor runs, and every query, insert, update and delete
        /// in the class is built from it. Its ConnectionType picks the SQLite or non-SQLite form of
        /// the identity query and decides whether the startup column check runs.
        /// </summary>
        private DBAccess dbAccess;
        /// <summary>
        /// Builds a separate object on a file path rather than on configuration, and does not run
        /// the ActivityResult column check that the private constructor does. Path.Combine returns
        /// dbPath unchanged when it is rooted, so an absolute path is accepted as is. A relative
        /// path such as Data\x.sdf is looked up under CommonApplicationData.
        /// </summary>
        [Obsolete("Use signleton and QueryString in the AppConfig for ThreeG.", false)]
        public DBUserData(String dbPath)
        {
            string fullPath = System.IO.Path.Combine(fp.CommonApplicationData, dbPath);
            string connString = string.Empty;
            // A path that does not exist leads to the default database, not to an error.
            if (System.IO.File.Exists(fullPath))
            {
                // fullPath, not dbPath, goes into the template, so the database opened is the same
                // file whose existence was just checked.
                connString = string.Format(CONN_STRING_TEMPLATE, fullPath);
                
            }
            else
            {
                connString = string.Format(CONN_STRING_TEMPLATE, DEFAULT_DATABASE_PATH);
            }
            dbAccess = new DBAccess(connString);
        }

        #region Singleton Implementation
        /// <summary>
        /// Reached only through Instance. It reads the connection string from configuration and
        /// expands the common application data token. On non-SQLite connections it also makes sure
        /// ActivityResult is ntext before any caller can use the object.
        /// </summary>
        private DBUserData()
        {
            // The arguments name the connectionStrings section, the attribute to match, the value
            // CONNECTION_STRING_NAME it must equal, and the attribute whose value is returned.
            string connString = ac.GetConfigAddElement("connectionStrings", "name", CONNECTION_STRING_NAME, "connectionString");
            if (connString.IndexOf(@"%COMMONAPPDATA%") > -1)
            {
                connString = connString.Replace(@"%COMMONAPPDATA%", fp.CommonApplicationData);
            }
            dbAccess = new DBAccess(connString);
            // The type is checked first so the ALTER runs at most once per database. SQLite has
            // no information_schema and no ALTER COLUMN; its text columns have no length limit.
            if (dbAccess.ConnectionType != DBAccess.DbConnectionType.Sqlite && !TestActivityResultNtextField())
            {
                ConvertActivityResultFieldToNtext();
            }
        }
        /// <summary>
        /// The first read constructs the object, which reads configuration and may run an ALTER
        /// TABLE. If that constructor throws, instance stays null and the next read tries again.
        /// Every later read returns the same object.
        /// </summary>
        public static DBUserData Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DBUserData();
                }

                return instance;
            }
        }
        #endregion

        /// <summary>
        /// The last identity made on this connection: SQLite names it last_insert_rowid().
        /// </summary>
        private string IdentityQuery
        {
            // Each Insert method runs this as its own command on the same dbAccess straight after
            // its INSERT succeeds. It relies on the value still belonging to the row just
            // inserted.
            get { return dbAccess.ConnectionType == DBAccess.DbConnectionType.Sqlite ? "SELECT last_insert_rowid()" : "SELECT @@Identity"; }
        }

        /// <summary>
        /// Static, so a value set through this property is visible to every caller in the process,
        /// whichever DBUserData they hold.
        /// </summary>
        public static string Shomenuchi
        {
            get
            {
                return Secured;
            }
            set
            {
                Secured = value;
            }
        }


        /// <summary>
        /// Returns null, not an empty list, when no job has the status, and GetJobSheetsByStatus
        /// relies on that. The LEFT OUTER JOINs keep a job whose customer, address, session or
        /// vehicle row is absent; those columns come back NULL and the mapped objects keep their
        /// default values. A job with more than one JobCustomer row comes back once per such row.
        /// </summary>
        private List<Job> GetJobSheets(JobStatus jStatus)
        {
            string commandString =
            @" /* GetJobSheets */
                SELECT J.ID AS JobID, J.DateCompleted AS JobDateCompleted, J.Comments AS JobComments, J.StatusID AS JobStatusID,
                    VS.ID AS VehicleSessionID, VS.Mileage AS VehicleSessionMileage, V.ID as VehicleID,
                    V.Manufacturer As VehicleManufacturer, V.Model as VehicleModel, V.EngineType as VehicleEngineType,
                    V.Registration AS VehicleRegistration, V.VIN AS VehicleVIN, V.RegistrationYear AS VehicleRegistrationYear,
	                P.ID AS CustomerID, P.CompanyName as CustomerCompanyName, P.Firstname AS CustomerFirstName, P.Surname AS CustomerSurname, 
                    P.Telephone AS CustomerTelephone,
                    A.ID AS AddressID, A.AddressLine1, A.AddressLine2, A.AddressLine3, A.AddressLine4, 
	                A.Country AS AddressCountry, A.Postcode AS AddressPostcode
                FROM Job J 
	                LEFT OUTER JOIN JobCustomer JC ON J.ID = JC.JobID
	                LEFT OUTER JOIN Person P ON JC.CustomerID = P.ID
	                LEFT OUTER JOIN VehicleSession VS ON J.VehicleSessionID = VS.ID
	                LEFT OUTER JOIN Vehicle V ON VS.VehicleID = V.ID
	                LEFT OUTER JOIN [Address] A ON P.AddressID = A.ID
                WHERE J.StatusID = @JobStatusID";

            // The status is bound as its integer value, so the enum's numeric values must match
            // the StatusID values stored in Job.
            IDbCommand command = dbAccess.CreateCommand(commandString);
            IDbDataParameter statusParameter = command.CreateParameter();
            statusParameter.ParameterName = "@JobStatusID";
            statusParameter.DbType = DbType.Int32;
            statusParameter.Value = (int)jStatus;
            command.Parameters.Add(statusParameter);

            // The list from readJobSheetQueryResults is never null, so only its count is tested.
            List<Job> jListObjects = readJobSheetQueryResults(command);
            if (jListObjects.Count > 0)
                return jListObjects;
            else
                return null;
        }





        /// <summary>
        /// Each job gets its activity list from a separate query after the job query finishes, so
        /// three matching jobs cost four queries. A job whose session columns were NULL queries
        /// activities with whatever ID its VehicleSession object held by default. Returns null when
        /// nothing matched.
        /// </summary>
        public List<Job> GetJobSheetsByStatus(JobStatus jStatus)
        {
            List<Job> jListObjects = GetJobSheets(jStatus);
            if (jListObjects != null)
            {
                foreach (Job myJob in jListObjects)
                {
                    // Runs after readJobSheetQueryResults has closed its reader, so only one
                    // reader is open on dbAccess at a time.
                    myJob._VehicleSession._SessionActivity = GetVehicleSessionActivity(myJob._VehicleSession._ID);
                }
                return jListObjects;
            }
            return null;
        }

        /// <summary>
        /// Reads the menu selections stored for a job in DisplayOrder order, so a list saved by
        /// InsertVehicleSelection comes back in the same sequence. Only MenuItemId is copied into
        /// each item, and a NULL MenuItemId leaves the item's default. Returns an empty list when
        /// the job has none.
        /// </summary>
        private List<VehicleMenuItem> GetVehicleMenuItems(int jobID)
        {
            string commandString =
            @" /* GetVehicleMenuItems */
                SELECT vs.ID, vs.DisplayOrder, vs.MenuItemId
                FROM VehicleSelection vs 
                WHERE vs.JobID = @JobID
                ORDER BY DisplayOrder Asc";

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param.ParameterName = "@JobID";
            param.DbType = DbType.Int32;
            param.Value = jobID;
            command.Parameters.Add(param);

            IDataReader reader = command.ExecuteReader();

            List<VehicleMenuItem> vListObjects = new System.Collections.Generic.List<VehicleMenuItem>();
            while (reader.Read())
            {
                var myMenuItems = new VehicleMenuItem();

                try
                {
                    int myID = reader.GetOrdinal("DisplayOrder");
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    int myID = reader.GetOrdinal("MenuItemId");
                    if (!reader.IsDBNull(myID))
                    {
                        // This is an unboxing cast: the column must come back as a Guid, otherwise
                        // InvalidCastException is thrown. The catch below handles only an absent
                        // column.
                        myMenuItems._MenuItemID = (Guid)reader["MenuItemId"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                vListObjects.Add(myMenuItems);
            }

            reader.Close();
            return vListObjects;
        }

        /// <summary>
        /// Returns every activity stored for the session, oldest ActivityDate first, and an empty
        /// list rather than null when there are none. The query does not select VehicleSessionID,
        /// so each Activity takes it from the argument.
        /// </summary>
        private List<Activity> GetVehicleSessionActivity(int vehicleSessionID)
        {
            string commandString =
            @" /* GetVehicleSessionActivity */
                SELECT vsa.ID, vsa.ECUDescription, vsa.ActivityID, 
                vsa.ActivityResult, vsa.ActivityDate
                FROM VehicleSessionActivity vsa 
                WHERE vsa.VehicleSessionID = @VehicleSessionID
                ORDER BY vsa.ActivityDate ASC";

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter sessionIDParameter = command.CreateParameter();
            sessionIDParameter.ParameterName = "@VehicleSessionID";
            sessionIDParameter.DbType = DbType.Int32;
            sessionIDParameter.Value = vehicleSessionID;
            command.Parameters.Add(sessionIDParameter);

            IDataReader reader = command.ExecuteReader();

            List<Activity> vListObjects = new List<Activity>();
            while (reader.Read())
            {
                var myActivity = new Activity();
                myActivity._VehicleSessionID = vehicleSessionID;

                // Same pattern as in readJobSheetQueryResults: a column absent from the result, or
                // a NULL value, leaves that Activity field at its default instead of failing the
                // read.
                try
                {
                    int myID = reader.GetOrdinal("ID");
                    if (!reader.IsDBNull(myID))
                    {
                        myActivity._ID = (int)reader["ID"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    int myID = reader.GetOrdinal("ECUDescription");
                    if (!reader.IsDBNull(myID))
                    {
                        myActivity._ECUDescription = (string)reader["ECUDescription"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    int myID = reader.GetOrdinal("ActivityID");
                    if (!reader.IsDBNull(myID))
                    {
                        // Unboxing to the enum succeeds only when the provider returns a boxed
                        // value of the enum's underlying type. Any other numeric type throws
                        // InvalidCastException, which the catch does not handle.
                        myActivity._ActivityID = (JobSheetActivity)reader["ActivityID"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    int myID = reader.GetOrdinal("ActivityResult");
                    if (!reader.IsDBNull(myID))
                    {
                        // ActivityResult is the column the private constructor widens to ntext on
                        // non-SQLite databases, and the string cast takes the whole stored value.
                        myActivity._ActivityResult = (string)reader["ActivityResult"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }


                try
                {
                    int myID = reader.GetOrdinal("ActivityDate");
                    if (!reader.IsDBNull(myID))
                    {
                        myActivity._ActivityDate = (DateTime)reader["ActivityDate"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                vListObjects.Add(myActivity);
            }

            // Closed before returning, so the next query a caller runs does not start while this
            // reader is open.
            reader.Close();
            return vListObjects;

        }





        public List<Job> FindJobSheets(JobSearchCriteria objCriteria)
        {
            string commandString =
            @" /* GetJobSheets */
                SELECT J.ID AS JobID, J.DateCompleted AS JobDateCompleted, J.Comments AS JobComments, J.StatusID AS JobStatusID,
                    VS.ID AS VehicleSessionID, VS.Mileage AS VehicleSessionMileage, V.ID as VehicleID, 
                    V.Manufacturer As VehicleManufacturer, V.Model as VehicleModel, V.EngineType as VehicleEngineType,
                    V.Registration AS VehicleRegistration, V.VIN AS VehicleVIN, V.RegistrationYear AS VehicleRegistrationYear,
	                P.ID AS CustomerID, P.CompanyName AS CustomerCompanyName, P.Firstname AS CustomerFirstName, P.Surname AS CustomerSurname, 
                    P.Telephone AS CustomerTelephone,
                    A.ID AS AddressID, A.AddressLine1, A.AddressLine2, A.AddressLine3, A.AddressLine4, 
	                A.Country AS AddressCountry, A.Postcode AS AddressPostcode
                FROM Job J 
	                LEFT OUTER JOIN JobCustomer JC ON J.ID = JC.JobID
	                LEFT OUTER JOIN Person P ON JC.CustomerID = P.ID
	                LEFT OUTER JOIN VehicleSession VS ON J.VehicleSessionID = VS.ID
	                LEFT OUTER JOIN Vehicle V ON VS.VehicleID = V.ID
	                LEFT OUTER JOIN [Address] A ON P.AddressID = A.ID
                WHERE ";

            // Trim is used only for the blank test. A value of spaces adds no filter, but a
            // non-blank value is sent untrimmed, so " AB12" searches for "% AB12%". None of the
            // three criteria may be null, since Trim is called on each.
            if (objCriteria._RegistrationNumber.Trim() != String.Empty)
            {
                commandString += "V.Registration LIKE @registration AND ";
            }
            if (objCriteria._VIN.Trim() != String.Empty)
            {
                commandString += " V.VIN LIKE @vin AND ";
            }
            if (objCriteria._CustomerSurname.Trim() != String.Empty)
            {
                commandString += " P.Surname LIKE @surname AND ";
            }
            // This clause is always appended, so the WHERE keyword written above never ends the
            // command on its own.
            commandString += " J.DateCompleted BETWEEN @DateFrom AND @DateTo";
            commandString += " AND J.StatusID = @statusid"; 

            IDbCommand command = dbAccess.CreateCommand(commandString);

            // These three tests must stay identical to the ones that built the WHERE clause. A
            // parameter added without its clause, or a clause without its parameter, changes or
            // breaks the command.
            if (objCriteria._RegistrationNumber.Trim() != String.Empty)
            {
                // The value is wrapped in % on both sides, so it matches anywhere in the column.
                // Any % or _ the user typed also acts as a LIKE wildcard.
                dbAccess.AddParameter(command, "@registration", DbType.String, "%" + objCriteria._RegistrationNumber + "%");
            }
            if (objCriteria._VIN.Trim() != String.Empty)
            {
                dbAccess.AddParameter(command, "@vin", DbType.String, "%" + objCriteria._VIN + "%");
            }
            if (objCriteria._CustomerSurname.Trim() != String.Empty)
            {
                dbAccess.AddParameter(command, "@surname", DbType.String, "%" + objCriteria._CustomerSurname + "%");
            }

            // BETWEEN includes both ends, so a job completed exactly at _DateFrom or _DateTo is
            // found. If _DateTo carries midnight, a job completed later that same day falls
            // outside the range.
            IDbDataParameter fromParameter = command.CreateParameter();
            fromParameter.ParameterName = "@DateFrom";
            fromParameter.DbType = DbType.DateTime;
            fromParameter.Value = objCriteria._DateFrom;
            command.Parameters.Add(fromParameter);

            IDbDataParameter toParameter = command.CreateParameter();
            toParameter.ParameterName = "@DateTo";
            toParameter.DbType = DbType.DateTime;
            toParameter.Value = objCriteria._DateTo;
            command.Parameters.Add(toParameter);

            IDbDataParameter statusParameter = command.CreateParameter();
            statusParameter.ParameterName = "@statusid";
            statusParameter.DbType = DbType.Int32;
            // The status is fixed to Complete here, whatever the criteria hold.
            statusParameter.Value = JobStatus.Complete;
            command.Parameters.Add(statusParameter);

            // Same empty-to-null rule as GetJobSheets; activities are loaded only when some job
            // matched.
            List<Job> jListObjects = readJobSheetQueryResults(command);
            if (jListObjects.Count > 0)
            {
                foreach (Job myJob in jListObjects)
                {
                    myJob._VehicleSession._SessionActivity = GetVehicleSessionActivity(myJob._VehicleSession._ID);
                }
                return jListObjects;
            }
            return null;
        }



        /// <summary>
        /// Matches one free-text term against seventeen vehicle, session, customer, job and address
        /// columns, limited to completed jobs. A blank or all-space term drops the text test and
        /// returns every completed job, while a null term throws on Trim. Returns null when nothing
        /// matches, else each job with its activities.
        /// </summary>
        public List<Job> FindJobSheets(string searchString)
        {
            string commandString =
            @" /* GetJobSheets */
                SELECT J.ID AS JobID, J.DateCompleted AS JobDateCompleted, J.Comments AS JobComments, J.StatusID AS JobStatusID,
                    VS.ID AS VehicleSessionID, VS.Mileage AS VehicleSessionMileage, V.ID as VehicleID, 
                    V.Manufacturer As VehicleManufacturer, V.Model as VehicleModel, V.EngineType as VehicleEngineType,
                    V.Registration AS VehicleRegistration, V.VIN AS VehicleVIN, V.RegistrationYear AS VehicleRegistrationYear,
	                P.ID AS CustomerID, P.CompanyName AS CustomerCompanyName, P.Firstname AS CustomerFirstName, P.Surname AS CustomerSurname, 
                    P.Telephone AS CustomerTelephone,
                    A.ID AS AddressID, A.AddressLine1, A.AddressLine2, A.AddressLine3, A.AddressLine4, 
	                A.Country AS AddressCountry, A.Postcode AS AddressPostcode
                FROM Job J 
	                LEFT OUTER JOIN JobCustomer JC ON J.ID = JC.JobID
	                LEFT OUTER JOIN Person P ON JC.CustomerID = P.ID
	                LEFT OUTER JOIN VehicleSession VS ON J.VehicleSessionID = VS.ID
	                LEFT OUTER JOIN Vehicle V ON VS.VehicleID = V.ID
	                LEFT OUTER JOIN [Address] A ON P.AddressID = A.ID
                WHERE ";

            if (searchString.Trim() != String.Empty)
            {
                // The OR tests sit inside one pair of brackets so the final AND applies to all of
                // them. Without the brackets, AND would bind only to the last LIKE, and jobs of
                // any status that matched an earlier column would be returned.
                commandString += "(V.Manufacturer LIKE @search OR ";
                commandString += "V.Model LIKE @search OR ";
                commandString += "V.Registration LIKE @search OR ";
                commandString += "V.VIN LIKE @search OR ";
                commandString += "V.RegistrationYear LIKE @search OR ";
                commandString += "VS.Mileage LIKE @search OR ";
                commandString += "P.CompanyName LIKE @search OR ";
                commandString += "P.Firstname LIKE @search OR ";
                commandString += "P.Surname LIKE @search OR ";
                commandString += "J.Comments LIKE @search OR ";
                commandString += "A.AddressLine1 LIKE @search OR ";
                commandString += "A.AddressLine2 LIKE @search OR ";
                commandString += "A.AddressLine3 LIKE @search OR ";
                commandString += "A.AddressLine4 LIKE @search OR ";
                commandString += "A.Postcode LIKE @search OR ";
                commandString += "A.Country LIKE @search OR ";
                commandString += "P.Telephone LIKE @search) AND ";
            }
            // Always appended, so WHERE is followed by a complete condition even when the term is
            // blank.
            commandString += "J.StatusID = @statusid"; 

            IDbCommand command = dbAccess.CreateCommand(commandString);

            if (searchString.Trim() != String.Empty)
            {
                // One @search value of %term% is supplied for all seventeen references; for a term
                // of Ford it is %Ford%.
                dbAccess.AddParameter(command, "@search", DbType.String, "%" + searchString + "%");
            }

            IDbDataParameter statusParameter = command.CreateParameter();
            statusParameter = command.CreateParameter();
            statusParameter.ParameterName = "@statusid";
            statusParameter.DbType = DbType.Int32;
            statusParameter.Value = JobStatus.Complete;
            command.Parameters.Add(statusParameter);

            List<Job> jListObjects = readJobSheetQueryResults(command);
            if (jListObjects.Count > 0)
            {
                foreach (Job myJob in jListObjects)
                {
                    myJob._VehicleSession._SessionActivity = GetVehicleSessionActivity(myJob._VehicleSession._ID);
                }
                return jListObjects;
            }
            return null;
        }



        /// <summary>
        /// Shared by every job query, so each command passed in must select the aliases read below.
        /// Each row becomes a new Job whose VehicleSession, Vehicle, Customer and Address objects
        /// are created up front, so callers can reach any of them even when the joins produced
        /// NULLs. Returns an empty list when no rows come back, and the callers turn that into
        /// null.
        /// </summary>
        private List<Job> readJobSheetQueryResults(IDbCommand command)
        {
            // Created before reading, so a query with no rows yields an empty list rather than
            // null.
            List<Job> jListObjects = new List<Job>();
            IDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                // Reused for each column's ordinal and reassigned before every IsDBNull test, so
                // no value carries from one column to the next.
                int myID;
                Job myJob = new Job();
                myJob._VehicleSession = new VehicleSession();
                myJob._VehicleSession._Vehicle = new Vehicle();
                myJob._Customer = new Person();
                myJob._Customer._Address = new Address();

                // Every block follows one pattern. GetOrdinal throws IndexOutOfRangeException when
                // the command did not select that alias, and the catch leaves the field at its
                // default, so a query may leave out columns it does not need. A NULL value is
                // skipped the same way by the IsDBNull test.
                try
                {
                    myID = reader.GetOrdinal("JobID");
                    if (!reader.IsDBNull(myID))
                    {
                        // (int) is an unboxing cast, so the provider must return a boxed Int32. A
                        // column read as another integer type throws InvalidCastException, which
                        // the catch does not handle and which ends the whole read.
                        myJob._ID = (int)reader["JobID"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("JobStatusID");
                    if (!reader.IsDBNull(myID))
                    {
                        // Unboxes the stored integer straight into JobStatus, so StatusID values
                        // must match the enum's numeric values. An integer with no named member
                        // still converts without error.
                        myJob._JobStatus = (JobStatus)reader["JobStatusID"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing 
                }

                try
                {
                    myID = reader.GetOrdinal("JobDateCompleted");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._DateCompleted = (DateTime)reader["JobDateCompleted"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("JobComments");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Comments = (string)reader["JobComments"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("VehicleSessionID");
                    if (!reader.IsDBNull(myID))
                    {
                        // This ID is what the callers use next to load the job's activities.
                        myJob._VehicleSession._ID = (int)reader["VehicleSessionID"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("VehicleSessionMileage");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._VehicleSession._Mileage = (int)reader["VehicleSessionMileage"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("VehicleID");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._VehicleSession._Vehicle._ID = (int)reader["VehicleID"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("VehicleManufacturer");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._VehicleSession._Vehicle._Manufacturer = (string)reader["VehicleManufacturer"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("VehicleModel");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._VehicleSession._Vehicle._Model = (string)reader["VehicleModel"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("VehicleEngineType");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._VehicleSession._Vehicle._EngineType = (string)reader["VehicleEngineType"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("VehicleRegistration");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._VehicleSession._Vehicle._RegistrationNumber = (string)reader["VehicleRegistration"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("VehicleVIN");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._VehicleSession._Vehicle._VIN = (string)reader["VehicleVIN"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("VehicleRegistrationYear");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._VehicleSession._Vehicle._RegistrationYear = (int)reader["VehicleRegistrationYear"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("CustomerID");
                    if (!reader.IsDBNull(myID))
                    {
                        // A non-zero ID read here makes a later SaveJobRecord update this Person
                        // row rather than insert another. A job without a customer keeps the
                        // object's default ID, which SaveJobRecord treats as new if that default
                        // is 0.
                        myJob._Customer._ID = (int)reader["CustomerID"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("CustomerCompanyName");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Customer._CompanyName = (string)reader["CustomerCompanyName"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("CustomerFirstName");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Customer._Firstname = (string)reader["CustomerFirstName"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("CustomerSurname");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Customer._Surname = (string)reader["CustomerSurname"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("CustomerTelephone");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Customer._Telephone = (string)reader["CustomerTelephone"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }


                try
                {
                    myID = reader.GetOrdinal("AddressID");
                    if (!reader.IsDBNull(myID))
                    {
                        // Same rule for the address: this ID is what UpdateCustomerAddress later
                        // matches on.
                        myJob._Customer._Address._ID = (int)reader["AddressID"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("AddressLine1");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Customer._Address._Line1 = (string)reader["AddressLine1"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }


                try
                {
                    myID = reader.GetOrdinal("AddressLine2");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Customer._Address._Line2 = (string)reader["AddressLine2"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("AddressLine3");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Customer._Address._Line3 = (string)reader["AddressLine3"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("AddressLine4");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Customer._Address._Line4 = (string)reader["AddressLine4"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("AddressCountry");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Customer._Address._Country = (string)reader["AddressCountry"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                try
                {
                    myID = reader.GetOrdinal("AddressPostcode");
                    if (!reader.IsDBNull(myID))
                    {
                        myJob._Customer._Address._Postcode = (string)reader["AddressPostcode"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }

                jListObjects.Add(myJob);
            }

            // Closed only after every row is mapped; callers issue their activity queries after
            // this returns, once no reader is open.
            reader.Close();
            return jListObjects;
        }



        /// <summary>
        /// Saves a job and everything it refers to, parent rows first, writing each new identity
        /// back onto objJob so the next row can reference it. The order is address, customer,
        /// vehicle, vehicle session, session activities, job, and finally the link row. An ID of 0
        /// means not yet stored and leads to an insert; any other ID leads to an update. Returns
        /// null on success and an Error wrapping the exception otherwise.
        /// </summary>
        public Error SaveJobRecord(Job objJob)
        {
            Error error = null;

            // Steps finished before an exception are not undone by this method, and IDs already
            // written onto objJob stay set. Saving the same object again therefore updates those
            // rows instead of inserting them a second time.
            try
            {                                
                bool newCustomerCreated = false;
                bool newJobCreated = false;
                // For example, a new address gets ID 12 here, and InsertCustomer then stores
                // AddressID 12 on the Person row.
                if (objJob._Customer._Address._ID == 0)
                {
                    //New Address should be stored
                    objJob._Customer._Address._ID = InsertCustomerAddress(objJob._Customer._Address);
                }
                else
                {
                    // Zero rows affected means no Address row has that ID, so the save stops
                    // rather than go on to link a customer to an address that is not stored.
                    if (UpdateCustomerAddress(objJob._Customer._Address) == 0)
                    {
                        throw new Exception("Failed to update record : Address");
                    }
                }
                
                // Runs after the address step because the Person row stores the address ID.
                if (objJob._Customer._ID == 0)
                {
                    //New Customer
                    objJob._Customer._ID = InsertCustomer(objJob._Customer);
                    newCustomerCreated = true;
                }
                else
                {
                    if (UpdateCustomer(objJob._Customer) == 0)
                    {
                        throw new Exception("Failed to update record : Customer");
                    }
                }
                
                // Runs before the session step because VehicleSession stores VehicleID.
                if (objJob._VehicleSession._Vehicle._ID == 0)
                {
                    //New Vehicle
                    objJob._VehicleSession._Vehicle._ID = InsertVehicle(objJob._VehicleSession._Vehicle);
                }
                else
                {
                    if (UpdateVehicle(objJob._VehicleSession._Vehicle) == 0)
                    {
                        throw new Exception("Failed to update record : Vehicle");
                    }
                }

                // The session is saved before its activities and the job, both of which store its
                // ID.
                if (objJob._VehicleSession._ID == 0)
                {
                    //New Vehicle Session should be inserted
                    objJob._VehicleSession._ID = InsertVehicleSession(objJob._VehicleSession);
                }
                else
                {
                    //Update Vehicle Session
                    if (UpdateVehicleSession(objJob._VehicleSession) == 0)
                    {
                        throw new Exception("Failed to update record : Vehicle");
                    }
                }

                // Activities are replaced, not merged: every stored row for the session is
                // deleted, then each Activity in the list is inserted and given its new ID. A
                // session that had three rows and now holds two ends with two rows under new IDs.
                // A null or empty list leaves none.
                DeleteVehicleSessionActivity(objJob._VehicleSession._ID);
                if (objJob._VehicleSession._SessionActivity != null && objJob._VehicleSession._SessionActivity.Count > 0)
                {
                    foreach (Activity sessionActivity in objJob._VehicleSession._SessionActivity)
                    {
                        sessionActivity._ID = InsertVehicleSessionActivity(sessionActivity, 
                            objJob._VehicleSession._ID);
                    }
                }
                
                // Last of the main rows because Job stores VehicleSessionID.
                if (objJob._ID == 0)
                {
                    //Insert new job
                    objJob._ID = InsertJob(objJob);
                    newJobCreated = true;
                }
                else
                {
                    if (UpdateJob(objJob) == 0)
                    {
                        throw new Exception("Failed to update record : Vehicle");
                    }
                }

                // The JobCustomer row is written only when this call inserted the customer or the
                // job. It needs both the customer ID and the job ID, so it comes last.
                if (newCustomerCreated || newJobCreated)
                {
                    InsertJobCustomer(objJob);
                }
            }
            catch (Exception Ex)
            {
                // Any exception from any step becomes one Critical Error with the
                // ErrorSaveJobSheet number. Nothing is rethrown, so callers must check the return
                // value.
                error = new Error(Ex, ErrorLevel.Critical, ErrorNumberType.ErrorSaveJobSheet, "Exception in SaveJobRecord", "");
            }

            return error;
        }




        /// <summary>
        /// Removes one job, then clears rows that nothing references any more, and the delete order
        /// matters. The session is found through Job.VehicleSessionID, so it must go before the Job
        /// row. Persons are swept before addresses because an address is only unreferenced once its
        /// person is gone. The sweeps work on whole tables, so unreferenced rows left by earlier
        /// operations go too.
        /// </summary>
        public Error DeleteJobSheet(Job job)
        {
            // Commit is reached only after all seven statements have run. The first exception
            // skips the remaining statements and leads to Rollback and a Critical Error.
            IDbTransaction trans = dbAccess.CreateTransaction();

            try
            {
                // Delete from JobCustomer.
                ExecuteSqlWithJobIdParameter(job, "DELETE FROM JobCustomer WHERE JobID = @jobid");

                // Delete from VehicleSession.
                ExecuteSqlWithJobIdParameter(job, "DELETE FROM VehicleSession WHERE ID IN (SELECT VehicleSessionID FROM Job WHERE ID = @jobid)");

                // Delete from Job.
                ExecuteSqlWithJobIdParameter(job, "DELETE FROM Job WHERE ID = @jobid");

                // Delete from Person where not in JobCustomer
                ExecuteSql("DELETE FROM Person WHERE ID NOT IN (SELECT CustomerID FROM JobCustomer)");

                // Delete from Address where not in Person
                ExecuteSql("DELETE FROM Address WHERE ID NOT IN (SELECT AddressID FROM Person)");

                // Delete from Vehicle where not in VehicleSession
                ExecuteSql("DELETE FROM Vehicle WHERE ID NOT IN (SELECT VehicleID FROM VehicleSession)");

                // Delete from VehicleSessionActivity table where not in VehicleSession
                ExecuteSql("DELETE FROM VehicleSessionActivity WHERE VehicleSessionID NOT IN (SELECT ID FROM VehicleSession)");
            }
            catch (Exception Ex)
            {
                trans.Rollback();
                return new Error(Ex, ErrorLevel.Critical, 0, "Exception in DeleteJobRecord", "");
            }

            trans.Commit();
            return null;
        }

        /// <summary>
        /// Runs a statement with no parameters and ignores the affected-row count, so a sweep that
        /// matches nothing is not an error.
        /// </summary>
        private void ExecuteSql(string commandString)
        {
            IDbCommand command = dbAccess.CreateCommand(commandString);
            command.ExecuteNonQuery();
        }

        private void ExecuteSqlWithJobIdParameter(Job job, string commandString)
        {
            IDbCommand command = dbAccess.CreateCommand(commandString);
            IDbDataParameter jobIdParameter = command.CreateParameter();
            jobIdParameter.ParameterName = "@jobid";
            jobIdParameter.DbType = DbType.Int32;
            jobIdParameter.Value = job._ID;
            command.Parameters.Add(jobIdParameter);
            command.ExecuteNonQuery();
        }


        /// <summary>
        /// The Vehicle must already have its ID, since it is stored as VehicleID. Returns the new
        /// session's key read through IdentityQuery, and an INSERT that affects no row throws.
        /// </summary>
        private int InsertVehicleSession(VehicleSession objVehicleSession)
        {
            string commandString =
            @" /* Insert Vehicle Session*/
                INSERT INTO VehicleSession (VehicleID, Mileage)
                VALUES (@vehicleid, @mileage)";

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@vehicleid";
            param.DbType = DbType.Int32;
            param.Value = objVehicleSession._Vehicle._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@mileage";
            param.DbType = DbType.Int32;
            param.Value = objVehicleSession._Mileage;
            command.Parameters.Add(param);

            if (command.ExecuteNonQuery() > 0)
            {
                // ExecuteScalar's result goes through ToString so Convert.ToInt32 accepts
                // whichever numeric type the provider returns; a decimal 42 and a long 42 both
                // become "42" and then 42.
                return Convert.ToInt32(dbAccess.CreateCommand(IdentityQuery).ExecuteScalar().ToString());
            }
            else
            {
                throw new Exception("Failed to insert record : Vehicle");
            }
        }

        /// <summary>
        /// Returns the affected-row count, and SaveJobRecord treats 0 (no session with that ID) as
        /// a failure.
        /// </summary>
        private int UpdateVehicleSession(VehicleSession objVehicleSession)
        {
            string commandString =
            @" /* Update Vehicle Session*/
                UPDATE VehicleSession
                SET VehicleID = @vehicleid, Mileage = @mileage
                WHERE ID = @ID";

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@ID";
            param.DbType = DbType.Int32;
            param.Value = objVehicleSession._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@vehicleid";
            param.DbType = DbType.Int32;
            param.Value = objVehicleSession._Vehicle._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@mileage";
            param.DbType = DbType.Int32;
            param.Value = objVehicleSession._Mileage;
            command.Parameters.Add(param);

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// The session key comes from SessionID rather than from the activity's own
        /// _VehicleSessionID, so activities saved for a newly inserted session are linked to its
        /// new ID. The activity type is stored as its integer value, which the unboxing read in
        /// GetVehicleSessionActivity expects.
        /// </summary>
        private int InsertVehicleSessionActivity(Activity sessionActivity, int SessionID)
        {

            string commandString =
                    @" /* Insert Vehicle Session Activity*/
                INSERT INTO VehicleSessionActivity (VehicleSessionID, ECUDescription, ActivityID, 
                    ActivityResult, ActivityDate)
                VALUES (@vehiclesessionid, @ecudescription, @activityid, @activityresult, @activitydate)";

            IDbCommand command = dbAccess.CreateCommand(commandString);


            dbAccess.AddParameter(command, "@vehiclesessionid", DbType.Int32, SessionID);
            dbAccess.AddParameter(command, "@ecudescription", DbType.String, sessionActivity._ECUDescription);
            dbAccess.AddParameter(command, "@activityid", DbType.Int32, (int)sessionActivity._ActivityID);
            dbAccess.AddParameter(command, "@activityresult", DbType.String, sessionActivity._ActivityResult);
            dbAccess.AddParameter(command, "@activitydate", DbType.DateTime, sessionActivity._ActivityDate);

            if (command.ExecuteNonQuery() > 0)
            {
                // The command variable is reused for the identity query only after the INSERT has
                // run.
                command = dbAccess.CreateCommand(IdentityQuery);
                return Convert.ToInt32(command.ExecuteScalar().ToString());
            }
            else
            {
                throw new Exception("Failed to insert record : Vehicle Session Activity");
            }
        }

        /// <summary>
        /// Deletes every activity of the session in one statement; a session with none is not an
        /// error.
        /// </summary>
        private void DeleteVehicleSessionActivity(int SessionID)
        {
            string commandString =
            @" /* Delete Vehicle Session Activity*/
                DELETE FROM VehicleSessionActivity WHERE VehicleSessionID = @vehiclesessionid";

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param.ParameterName = "@vehiclesessionid";
            param.DbType = DbType.Int32;
            param.Value = SessionID;
            command.Parameters.Add(param);

            command.ExecuteNonQuery();
        }

    

        /// <summary>
        /// Returns true only when information_schema reports ntext for ActivityResult, compared
        /// without regard to case, so NTEXT also counts. If the query returns no row, dataType
        /// stays empty and the result is false, which makes the constructor run the ALTER.
        /// </summary>
        private bool TestActivityResultNtextField()
        {
            string commmand = @" SELECT DATA_TYPE FROM information_schema.columns
                                       WHERE table_name = 'VehicleSessionActivity' AND COLUMN_NAME = 'ActivityResult'";

            // Each pass overwrites dataType, so if several rows came back only the last one's
            // DATA_TYPE would decide the result.
            IDataReader reader = dbAccess.CreateCommand(commmand).ExecuteReader();

            string dataType = string.Empty;
            while (reader.Read())
            {
                try
                {
                    int myID = reader.GetOrdinal("DATA_TYPE");
                    if (!reader.IsDBNull(myID))
                    {
                        dataType = (string)reader["DATA_TYPE"];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    //Do Nothing
                }
            }

            return dataType.ToLower() == "ntext";
        }

        /// <summary>
        /// Runs from the private constructor only when the column is not yet ntext. Once it
        /// succeeds, TestActivityResultNtextField finds ntext on later starts and this is not
        /// repeated. An exception here escapes the constructor and leaves Instance unset.
        /// </summary>
        private void ConvertActivityResultFieldToNtext()
        {
            string commmand = 
                
                @"ALTER TABLE VehicleSessionActivity ALTER COLUMN ActivityResult ntext NULL;";
            IDbCommand command = dbAccess.CreateCommand(commmand);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Links the customer to the job. Both IDs must already be set, which is why SaveJobRecord
        /// calls it after every other step. Returns the link row's identity.
        /// </summary>
        private int InsertJobCustomer(Job objJob)
        {
            string commandString =
            @" /* Insert JobCustomer */
                INSERT INTO JobCustomer (CustomerID, JobID)
                VALUES (@customerid, @jobid)";

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@customerid";
            param.DbType = DbType.Int32;
            param.Value = objJob._Customer._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@jobid";
            param.DbType = DbType.Int32;
            param.Value = objJob._ID;
            command.Parameters.Add(param);

            if (command.ExecuteNonQuery() > 0)
            {
                return Convert.ToInt32(dbAccess.CreateCommand(IdentityQuery).ExecuteScalar().ToString());
            }
            else
            {
                throw new Exception("Failed to insert record : JobCustomer");
            }
        }

        /// <summary>
        /// Stores the job against the already saved session ID. The status goes in as its integer
        /// value and is read back through the JobStatus cast in readJobSheetQueryResults.
        /// </summary>
        private int InsertJob(Job objJob)
        {
            string commandString =
            @" /* Insert Job */
                INSERT INTO Job (VehicleSessionID, DateCompleted, StatusID, Comments)
                VALUES (@vehiclesessionid, @datecompleted, @statusid, @comments)";
            
            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@vehiclesessionid";
            param.DbType = DbType.Int32;
            param.Value = objJob._VehicleSession._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@datecompleted";
            param.DbType = DbType.DateTime;
            param.Value = objJob._DateCompleted;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@statusid";
            param.DbType = DbType.Int32;
            param.Value = (int)objJob._JobStatus;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@comments";
            param.DbType = DbType.String;
            param.Value = objJob._Comments;
            command.Parameters.Add(param);

            if (command.ExecuteNonQuery() > 0)
            {
                return Convert.ToInt32(dbAccess.CreateCommand(IdentityQuery).ExecuteScalar().ToString());
            }
            else
            {
                throw new Exception("Failed to insert record : Job");
            }
        }

        /// <summary>
        /// Overwrites all four columns of the job row with the object's values, so a field left
        /// unset on objJob replaces what was stored. Returns the affected-row count.
        /// </summary>
        private int UpdateJob(Job objJob)
        {
            string commandString =
            @" /* Update Job */
                UPDATE Job
                SET VehicleSessionID = @vehiclesessionid, DateCompleted = @datecompleted, 
                    StatusID = @statusid, Comments = @comments
                WHERE ID = @ID";
            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@ID";
            param.DbType = DbType.Int32;
            param.Value = objJob._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@vehiclesessionid";
            param.DbType = DbType.Int32;
            param.Value = objJob._VehicleSession._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@datecompleted";
            param.DbType = DbType.DateTime;
            param.Value = objJob._DateCompleted;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@statusid";
            param.DbType = DbType.Int32;
            param.Value = (int)objJob._JobStatus;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@comments";
            param.DbType = DbType.String;
            param.Value = objJob._Comments;
            command.Parameters.Add(param);

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes all six vehicle fields and returns the new key through IdentityQuery; an INSERT
        /// affecting no row throws.
        /// </summary>
        private int InsertVehicle(Vehicle objVehicle)
        {
            string commandString =
            @" /* Insert Vehicle */
                INSERT INTO Vehicle (Manufacturer, Model, EngineType, VIN, Registration, RegistrationYear)
                VALUES (@manufacturer, @model, @enginetype, @vin, @registration, @registrationyear)"; 
            
            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@manufacturer";
            param.DbType = DbType.String;
            param.Value = objVehicle._Manufacturer;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@model";
            param.DbType = DbType.String;
            param.Value = objVehicle._Model;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@enginetype";
            param.DbType = DbType.String;
            param.Value = objVehicle._EngineType;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@vin";
            param.DbType = DbType.String;
            param.Value = objVehicle._VIN;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@registration";
            param.DbType = DbType.String;
            param.Value = objVehicle._RegistrationNumber;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@registrationyear";
            param.DbType = DbType.Int32;
            param.Value = objVehicle._RegistrationYear;
            command.Parameters.Add(param);

            if (command.ExecuteNonQuery() > 0)
            {
                return Convert.ToInt32(dbAccess.CreateCommand(IdentityQuery).ExecuteScalar().ToString());
            }
            else
            {
                throw new Exception("Failed to insert record : Vehicle");
            }
        }

        /// <summary>
        /// Same six columns as InsertVehicle, matched on ID. SaveJobRecord treats a count of 0 as a
        /// failure.
        /// </summary>
        private int UpdateVehicle(Vehicle objVehicle)
        {
            string commandString =
            @" /* Update Vehicle */
                UPDATE Vehicle
                SET Manufacturer = @manufacturer, Model = @model, EngineType = @enginetype, VIN = @vin, Registration = @registration, 
                    RegistrationYear = @registrationyear
                WHERE ID = @ID"; 

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@ID";
            param.DbType = DbType.Int32;
            param.Value = objVehicle._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@manufacturer";
            param.DbType = DbType.String;
            param.Value = objVehicle._Manufacturer;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@model";
            param.DbType = DbType.String;
            param.Value = objVehicle._Model;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@enginetype";
            param.DbType = DbType.String;
            param.Value = objVehicle._EngineType;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@vin";
            param.DbType = DbType.String;
            param.Value = objVehicle._VIN;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@registration";
            param.DbType = DbType.String;
            param.Value = objVehicle._RegistrationNumber;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@registrationyear";
            param.DbType = DbType.Int32;
            param.Value = objVehicle._RegistrationYear;
            command.Parameters.Add(param);

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes one VehicleSelection row per item in _VehicleMenuItems, using the list position
        /// as DisplayOrder. Three items are stored with orders 0, 1 and 2, and GetVehicleMenuItems
        /// returns them in that order. The job ID must already be set, and an empty list writes
        /// nothing. The first row that fails to insert throws and stops the loop, leaving earlier
        /// rows in place.
        /// </summary>
        private void InsertVehicleSelection(Job myJob)
        {
            string commandString =
            @" /* Insert Vehicle Session*/
                INSERT INTO VehicleSelection (JobID, DisplayOrder, MenuItemID)
                VALUES (@jobid, @displayorder, @menuid)";

                for (int i = 0; i < myJob._VehicleMenuItems.Count; i++)
                {
                    // A fresh command per item, so parameters from one pass never carry into the
                    // next.
                    IDbCommand command = dbAccess.CreateCommand(commandString);

                    IDbDataParameter param = command.CreateParameter();
                    param = command.CreateParameter();
                    param.ParameterName = "@jobid";
                    param.DbType = DbType.Int32;
                    param.Value = myJob._ID;
                    command.Parameters.Add(param);

                    param = command.CreateParameter();
                    param.ParameterName = "@displayorder";
                    param.DbType = DbType.Int32;
                    param.Value = i;
                    command.Parameters.Add(param);

                    param = command.CreateParameter();
                    param.ParameterName = "@menuid";
                    param.DbType = DbType.Guid;
                    param.Value = myJob._VehicleMenuItems[i]._MenuItemID;
                    command.Parameters.Add(param);

                    if (command.ExecuteNonQuery() == 0)
                    {
                        throw new Exception("Failed to insert record : VehicleSelection");
                    }
                }
        }

        /// <summary>
        /// AddressID comes from the nested Address, so that address must be stored first, as
        /// SaveJobRecord does. Returns the new Person key through IdentityQuery.
        /// </summary>
        private int InsertCustomer(Person objCustomer)
        {
            string commandString =
            @" /* Insert Customer */
                INSERT INTO Person (CompanyName, Firstname, Surname, AddressID, Telephone)
                VALUES (@companyname, @firstname, @surname, @addressid, @telephone)";

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@companyname";
            param.DbType = DbType.String;
            param.Value = objCustomer._CompanyName;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@firstname";
            param.DbType = DbType.String;
            param.Value = objCustomer._Firstname;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@surname";
            param.DbType = DbType.String;
            param.Value = objCustomer._Surname;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@addressid";
            param.DbType = DbType.Int32;
            param.Value = objCustomer._Address._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@telephone";
            param.DbType = DbType.String;
            param.Value = objCustomer._Telephone;
            command.Parameters.Add(param);

            if (command.ExecuteNonQuery() > 0)
            {
                return Convert.ToInt32(dbAccess.CreateCommand(IdentityQuery).ExecuteScalar().ToString());
            }
            else
            {
                throw new Exception("Failed to insert record : Customer");
            }
        }

        /// <summary>
        /// Rewrites every column, including AddressID, so pointing the customer at another stored
        /// Address moves the link. Returns the affected-row count.
        /// </summary>
        private int UpdateCustomer(Person objCustomer)
        {
            string commandString =
            @" /* Update Customer */
                UPDATE Person 
                SET CompanyName = @companyname, Firstname = @firstname, Surname = @surname, 
                    AddressID = @addressid, Telephone = @telephone
                WHERE ID = @ID"; 

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@ID";
            param.DbType = DbType.Int32;
            param.Value = objCustomer._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@companyname";
            param.DbType = DbType.String;
            param.Value = objCustomer._CompanyName;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@firstname";
            param.DbType = DbType.String;
            param.Value = objCustomer._Firstname;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@surname";
            param.DbType = DbType.String;
            param.Value = objCustomer._Surname;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@addressid";
            param.DbType = DbType.Int32;
            param.Value = objCustomer._Address._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@telephone";
            param.DbType = DbType.String;
            param.Value = objCustomer._Telephone;
            command.Parameters.Add(param);

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the new address key. A failure while reading or converting the identity is
        /// replaced by the same message as a failed INSERT, so the original exception is not passed
        /// on.
        /// </summary>
        private int InsertCustomerAddress(Address objAddress)
        {
            string commandString =
            @" /* Insert Customer Address */
                INSERT INTO Address (AddressLine1, AddressLine2, AddressLine3, AddressLine4, Country, Postcode)
                VALUES (@addressline1, @addressline2, @addressline3, @addressline4, @country, @postcode)"; 

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@addressline1";
            param.DbType = DbType.String;
            param.Value = objAddress._Line1;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@addressline2";
            param.DbType = DbType.String;
            param.Value = objAddress._Line2;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@addressline3";
            param.DbType = DbType.String;
            param.Value = objAddress._Line3;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@addressline4";
            param.DbType = DbType.String;
            param.Value = objAddress._Line4;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@country";
            param.DbType = DbType.String;
            param.Value = objAddress._Country;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@postcode";
            param.DbType = DbType.String;
            param.Value = objAddress._Postcode;
            command.Parameters.Add(param);

            int ID;
            if (command.ExecuteNonQuery() > 0)
            {
                try
                {
                    ID = Convert.ToInt32(dbAccess.CreateCommand(IdentityQuery).ExecuteScalar().ToString());
                }
                catch
                {
                    throw new Exception("Failed to insert record : Address");
                }
            }
            else
            {
                throw new Exception("Failed to insert record : Address");
            }

            return ID;
        }

        /// <summary>
        /// Matches on ID and overwrites all six address columns. SaveJobRecord treats a count of 0
        /// as an error.
        /// </summary>
        private int UpdateCustomerAddress(Address objAddress)
        {
            string commandString =
            @" /* Insert Customer Address */
                UPDATE Address 
                SET AddressLine1 = @addressline1, AddressLine2 = @addressline2, 
                    AddressLine3 = @addressline3, AddressLine4 = @addressline4, Country = @country, 
                    Postcode = @postcode
                WHERE ID = @ID";

            IDbCommand command = dbAccess.CreateCommand(commandString);

            IDbDataParameter param = command.CreateParameter();
            param = command.CreateParameter();
            param.ParameterName = "@ID";
            param.DbType = DbType.Int32;
            param.Value = objAddress._ID;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@addressline1";
            param.DbType = DbType.String;
            param.Value = objAddress._Line1;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@addressline2";
            param.DbType = DbType.String;
            param.Value = objAddress._Line2;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@addressline3";
            param.DbType = DbType.String;
            param.Value = objAddress._Line3;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@addressline4";
            param.DbType = DbType.String;
            param.Value = objAddress._Line4;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@country";
            param.DbType = DbType.String;
            param.Value = objAddress._Country;
            command.Parameters.Add(param);

            param = command.CreateParameter();
            param.ParameterName = "@postcode";
            param.DbType = DbType.String;
            param.Value = objAddress._Postcode;
            command.Parameters.Add(param);

            return command.ExecuteNonQuery();
        }
    }
}
