/*
 * Wraps one database connection for SQL Server, SQL Server Compact or SQLite, picking the engine
 * from the connection string and reaching the two embedded engines only through reflection over a
 * provider assembly found on disk. The constructor detects the engine, loads the provider assembly
 * (which also sets _namespace), expands %TEMP% and then connects. Later, CreateCommand,
 * CreateDataAdapter and AddParameter build provider objects by type name from _sqlAssembly and
 * _namespace. CreateCommand reconnects first when the connection has dropped, and each Connect
 * starts an empty command cache that SQL Server Compact commands reuse while the static Caching
 * flag is on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    /// <summary>
    /// Summary description for DBAccess.
    /// </summary>
    public class DBAccess : IDisposable
    {
        #region Properties
        /// <summary>
        /// Connection string after %TEMP% expansion; connections and the SqlCeEngine upgrade are
        /// both built from this value.
        /// </summary>
        protected string _dbConnectionString;
        /// <summary>
        /// Null until Connect succeeds and again after Disconnect.
        /// </summary>
        protected IDbConnection _dbConnection;
        #endregion

        #region Private Attributes

        /// <summary>
        /// Stays Unknown when the connection string matches no rule in the constructor;
        /// CreateConnection then throws, so every Connect fails.
        /// </summary>
        private DbConnectionType _dbConnectionType = DbConnectionType.Unknown;

        /// <summary>
        /// Set only as a side effect of the Find...Path methods; provider type names are built as
        /// _namespace + "." + class name, and it stays empty for SQL Server, which uses
        /// System.Data.SqlClient directly.
        /// </summary>
        private string _namespace = "";
        #endregion

        // Flag: Has Dispose already been called? 
        private bool _disposed = false;

        /// <summary>
        /// Commands keyed by their final text after the "||" rewrite; Connect replaces the
        /// dictionary, so cached commands are not reused across connections.
        /// </summary>
        private Dictionary<string, IDbCommand> _cache;

        /// <summary>
        /// Provider assembly for SQL Server Compact or SQLite; null for SQL Server and Unknown.
        /// </summary>
        private Assembly _sqlAssembly;

        /// <summary>
        /// Sets nothing up: the type stays Unknown and there is no connection string, so Connect on
        /// such an instance throws.
        /// </summary>
        public DBAccess() { }
        public DBAccess(string connectionString, bool shouldCache)
            : this(connectionString)
        {
            // Caching is static, so this sets it for every DBAccess instance, and only after the
            // chained constructor has already tried to connect.
            Caching = shouldCache;
        }

        public DBAccess(string connectionString)
        {
            _dbConnectionString = connectionString;

            // Rules are tested in order: server mode or "Initial Catalog" wins, then ".sdf;", then
            // ".db;". Because the semicolon is part of the match, "Data Source=x.sdf" with nothing
            // after it stays Unknown.
            if (DBData.IsOnServer || _dbConnectionString.IndexOf("Initial Catalog", StringComparison.Ordinal) >= 0)
            {
                _dbConnectionType = DbConnectionType.SqlServer;
            }
            else if (_dbConnectionString.IndexOf(".sdf;", StringComparison.Ordinal) >= 0)
            {
                _dbConnectionType = DbConnectionType.SqlCe;
                // This runs outside the try below, so if no SQL Server Compact assembly is found
                // the exception leaves the constructor before any connect attempt.
                _sqlAssembly = LoadSqlceAssembly();
            }
            else if (_dbConnectionString.IndexOf(".db;", StringComparison.Ordinal) >= 0)
            {
                _dbConnectionType = DbConnectionType.Sqlite;
                _sqlAssembly = LoadSQLiteAssembly();
            }

            // Expansion comes after type detection but before connecting; Path.GetTempPath ends
            // with a separator, so "Data Source=%TEMP%a.sdf;" becomes the temp folder path
            // followed by "a.sdf;".
            if (_dbConnectionString.IndexOf("%TEMP%", StringComparison.Ordinal) > -1)
            {
                _dbConnectionString =
                    _dbConnectionString.Replace("%TEMP%", Path.GetTempPath());
            }

            // Any other connect failure is swallowed here, leaving the object unconnected; the
            // next CreateCommand retries through CheckConnected.
            try
            {
                Connect();
            }
            catch (Exception ex)
            {
                // The provider type is not referenced at compile time, so the invalid-format case
                // is found by its type name in the innermost exception's text. A failure of the
                // retried Connect propagates out of the constructor.
                if (ex.GetBaseException().ToString().Contains("SqlCeInvalidDatabaseFormatException"))
                {
                    Disconnect();
                    if (TryUpgrade())
                    {
                        Connect();
                    }
                }
            }
        }


        /// <summary>
        /// Creates the provider's SqlCeEngine for the connection string and calls its parameterless
        /// Upgrade by reflection; any failure, including a null _sqlAssembly, returns false.
        /// </summary>
        private bool TryUpgrade()
        {
            try
            {
                var engineType = _sqlAssembly.GetType(_namespace + ".SqlCeEngine");
                var engine = Activator.CreateInstance(engineType, _dbConnectionString);
                engineType.InvokeMember("Upgrade", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, Type.DefaultBinder, engine, new object[] { });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Create the connection
        private IDbConnection CreateConnection()
        {
            // SQL Server objects are built directly; the other two engines need their class names
            // to exist under _namespace in _sqlAssembly.
            switch (_dbConnectionType)
            {
                case DbConnectionType.SqlCe:
                    return createConnection("SqlCeConnection", _dbConnectionString);

                case DbConnectionType.Sqlite:
                    return createConnection("SQLiteConnection", _dbConnectionString);

                case DbConnectionType.SqlServer:
                    return new SqlConnection(_dbConnectionString);
            }
            throw new ApplicationException("Database type is unknown.");
        }

        /// <summary>
        /// The provider type must have a constructor taking one string, which Activator selects
        /// from the argument.
        /// </summary>
        private IDbConnection createConnection(string className, string connectionString)
        {
            return (IDbConnection)Activator.CreateInstance(_sqlAssembly.GetType(_namespace + "." + className),
                                                           connectionString);
        }

        public DbConnectionType ConnectionType
        {
            get { return _dbConnectionType; }
        }

        // Connect to the DB
        public void Connect()
        {
            // The cache is renewed before opening, so even a failed connect discards previously
            // cached commands.
            NewCommandCache();

            try
            {
                _dbConnection = CreateConnection();
                _dbConnection.Open();
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException; the constructor's format check
                // reaches it through GetBaseException.
                throw new Exception("Error connecting to database.", ex);
            }
        }

        //Disconnect from DB
        public void Disconnect()
        {
            try
            {
                // Does nothing when there is no connection, so repeated calls close only once.
                if (_dbConnection != null)
                {
                    _dbConnection.Close();
                    _dbConnection = null;
                }

            }
            catch (Exception ex)
            {
                throw new Exception("Error disconnecting from database.", ex);
            }
        }

        //Check if we are connected to the ODB
        public bool Connected()
        {
            // Only Open counts; a Closed or Broken connection object reads as disconnected.
            return (_dbConnection != null) && (_dbConnection.State == ConnectionState.Open);
        }

        //Check if connected and if not - reconnect.
        public void CheckConnected()
        {
            // Disconnect drops a non-null but closed connection before Connect replaces it;
            // Connect also empties the command cache.
            if (!Connected())
            {
                Disconnect();
                Connect();
            }
        }

        //Create command - contianing a string to execute on the db
        public virtual IDbCommand CreateCommand(string commandString)
        {
            // Reconnects before every command, so callers need no connection check of their own.
            CheckConnected();

            // SQL Server Compact and SQL Server get "||" rewritten to "+", e.g. "a || b" becomes
            // "a + b", so queries written with the standard concatenation operator run under T-SQL
            // rules; SQLite receives the text unchanged.
            switch (_dbConnectionType)
            {
                case DbConnectionType.SqlCe:
                    return GetSqlCeCommand(commandString.Replace("||", "+"));

                case DbConnectionType.Sqlite:
                    return createCommand("SQLiteCommand", commandString, _dbConnection);

                case DbConnectionType.SqlServer:
                    return new SqlCommand(commandString.Replace("||", "+"), (SqlConnection)_dbConnection);
            }
            throw new ApplicationException("Database type unknown.");
        }

        private IDbCommand createCommand(string className, string commandString, IDbConnection connection)
        {
            return (IDbCommand)Activator.CreateInstance(_sqlAssembly.GetType(_namespace + "." + className), commandString, connection);
        }

        public IDbTransaction CreateTransaction()
        {
            // Does not call CheckConnected, so a connection must already be open; with none,
            // _dbConnection is null and this throws.
            return _dbConnection.BeginTransaction();
        }

        private void NewCommandCache()
        {
            _cache = new Dictionary<string, IDbCommand>();
        }

        /// <summary>
        /// With Caching on, identical text returns the same command object with its parameters
        /// cleared, so a caller must finish one use before requesting the same text again; with
        /// Caching off every call builds a new command.
        /// </summary>
        private IDbCommand GetSqlCeCommand(string commandString)
        {
            IDbCommand cmd;
            if (Caching)
            {
                if (_cache.ContainsKey(commandString))
                {
                    cmd = _cache[commandString];
                    cmd.Parameters.Clear();
                }
                else
                {
                    cmd = createCommand("SqlCeCommand", commandString, _dbConnection);
                    if (!_cache.ContainsKey(commandString))
                    {
                        _cache.Add(commandString, cmd);
                    }
                }
            }
            else
            {
                cmd = createCommand("SqlCeCommand", commandString, _dbConnection);
            }
            return cmd;
        }

        //Called to bulk update a ds
        public IDbDataAdapter CreateDataAdapter(IDbCommand command)
        {
            // The command must come from this instance's engine; for SQL Server it is cast to
            // SqlCommand.
            switch (_dbConnectionType)
            {
                case DbConnectionType.SqlCe:
                    return createDataAdapter("SqlCeDataAdapter", command);

                case DbConnectionType.Sqlite:
                    return createDataAdapter("SQLiteDataAdapter", command);

                case DbConnectionType.SqlServer:
                    return new SqlDataAdapter((SqlCommand)command);
            }
            throw new ApplicationException("Database type unknown.");
        }


        private IDbDataAdapter createDataAdapter(string className, IDbCommand command)
        {
            return (IDbDataAdapter)Activator.CreateInstance(_sqlAssembly.GetType(_namespace + "." + className), command);
        }

        //Add parameter to the string. 
        public void AddParameter(IDbCommand command, string name, DbType dbType, object value)
        {
            IDbDataParameter param = command.CreateParameter();
            // SQLite matches parameter names by case and the queries spell some differently from
            // their callers (@EcuID, @EcuId), as SQL Server allows: take the query's spelling.
            int at = _dbConnectionType == DbConnectionType.Sqlite ? command.CommandText.IndexOf(name, StringComparison.OrdinalIgnoreCase) : -1;
            // The query's spelling comes from the first case-insensitive occurrence, e.g. name
            // "@EcuID" with text "... WHERE x = @EcuId" gives "@EcuId"; when the name is absent,
            // or for other engines, the given name is kept.
            param.ParameterName = at >= 0 ? command.CommandText.Substring(at, name.Length) : name;

            // dbType is never assigned to the parameter; it only decides whether the long-string
            // rule below applies.
            if (dbType == DbType.String)
            {
                var stringValue = value as string;

                // Strings over 4000 characters are marked NText; a 4001-character value becomes
                // NText, while one of exactly 4000 keeps the default. The Compact parameter type
                // is only reachable by reflection, hence InvokeMember. A null value fails both
                // tests and is added as is.
                if (_dbConnectionType == DbConnectionType.SqlCe
                    && value is string
                    && stringValue.Length > 4000
                    )
                {
                    _sqlAssembly.GetType(_namespace + ".SqlCeParameter").InvokeMember(
                        "SqlDbType",
                        BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public,
                        Type.DefaultBinder,
                        param,
                        new object[] { SqlDbType.NText });
                }
                else if (_dbConnectionType == DbConnectionType.SqlServer
                        && value is string
                        && stringValue.Length > 4000
                        )
                {
                    ((SqlParameter)param).SqlDbType = SqlDbType.NText;
                }
            }

            param.Value = value;
            command.Parameters.Add(param);
        }


        private Assembly LoadSqlceAssembly()
        {
            return Assembly.LoadFrom(FindSqlceAssemblyPath());
        }

        private string FindSqlceAssemblyPath()
        {
            // Search order is next to the executing assembly, then the Program Files install
            // folders for versions 3.5 and 4.0; the first file that exists is used.
            string sqlDll = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                                         "System.Data.SqlServerCe.dll");
            // Set before the search and reset to empty when nothing is found.
            _namespace = "System.Data.SqlServerCe";

            if (File.Exists(sqlDll))
            {
                return sqlDll;
            }

            sqlDll = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                                  @"Microsoft SQL Server Compact Edition\v3.5\Desktop\System.Data.SqlServerCe.dll");
            
            if (File.Exists(sqlDll))
            {
                return sqlDll;
            }

            sqlDll = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                                  @"Microsoft SQL Server Compact Edition\v4.0\Desktop\System.Data.SqlServerCe.dll");

            if(File.Exists(sqlDll))
            {
                return sqlDll;
            }


            _namespace = "";
            throw new ApplicationException("SqlServerCe assembly not found");
        }

        private Assembly LoadSQLiteAssembly()
        {
            return Assembly.LoadFrom(FindSQLiteAssembltPath());
        }

        private string FindSQLiteAssembltPath()
        {
            // Four candidates in order: an alternative SQLite provider next to the executing
            // assembly, then in the current directory, then System.Data.SQLite in the same two
            // places; _namespace is set to match whichever file is found.
            string assemblyFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Continental.Data.SQLite.dll");

            if (File.Exists(assemblyFileName))
            {
                _namespace = "Continental.Data.SQLite";
                return assemblyFileName;
            }

            // The current directory can differ from the assembly folder, for example when the
            // program is started from another folder.
            assemblyFileName = Path.Combine(Environment.CurrentDirectory, "Continental.Data.SQLite.dll");

            if (File.Exists(assemblyFileName))
            {
                _namespace = "Continental.Data.SQLite";
                return assemblyFileName;
            }


            assemblyFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "System.Data.SQLite.dll");
            
            if (File.Exists(assemblyFileName))
            {
                _namespace = "System.Data.SQLite";
                return assemblyFileName;
            }

            assemblyFileName = Path.Combine(Environment.CurrentDirectory, "System.Data.SQLite.dll");

            if (File.Exists(assemblyFileName))
            {
                _namespace = "System.Data.SQLite";
                return assemblyFileName;
            }

            throw new ApplicationException("SQLite assembly not found");
        }



        public bool SupportsParametersOnNestedSubQuery
        {
            get { return _dbConnectionType == DbConnectionType.Sqlite; }
        }

        /// <summary>
        /// Static, so it is shared by all instances and read on each SQL Server Compact command;
        /// changing it does not empty existing caches.
        /// </summary>
        public static bool Caching { get; set; }

        public void ClearMemoryCache()
        {
            // Does not touch this instance's command cache, which only Connect renews.
            MemoryCache.New();
        }

        /// <summary>
        /// Unknown is last, so it is not the enum's default value (SqlServer is); _dbConnectionType
        /// is initialised to Unknown explicitly.
        /// </summary>
        public enum DbConnectionType
        {
            SqlServer,
            SqlCe,
            Sqlite,
            Unknown
        }

        #region Log sql
        private void SqlLogEntry(string toLog)
        {
            // Opens the fixed file in append mode and closes it on every entry; each entry is the
            // date and short time, the text, then a blank line.
            using (StreamWriter sw = new StreamWriter("\\SDMemory\\loggedsql.log", true))
            {
                sw.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " :: " + toLog);
                sw.WriteLine();
            }
        }

        private void SqlLogger(string toLog)
        {
            SqlLogEntry(toLog);
        }

        #endregion

        // Implement IDisposable. 
        // Do not make this method virtual. 
        // A derived class should not being able to override this method. 
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios. 
        // If disposing equals true, the method has been called directly 
        // or indirectly by a user's code. Managed and unmanaged resources 
        // can be disposed. 
        // If disposing equals false, the method has been called by the  
        // runtime from inside the finalizer and you should not reference  
        // other objects. Only unmanaged resources can be disposed.  
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called. 
            if (!this._disposed)
            {
                // If disposing equals true, dispose all managed  
                // and unmanaged resources. 
                if (disposing)
                {
                    // Dispose managed resources.
                    Disconnect();
                }

                // Note disposing has been done.
                _disposed = true;

            }
        }
    }
}
