/*
 * Loads the manufacturer menu from its own database. The connection string comes from the config
 * file; a password taken from the splash image and the common-app-data folder are filled into it.
 * A lazily created singleton owns one DBAccessManufacturer, and GetManufacturers and
 * GetConnectionStringForMenuItem query it directly, expanding a database-folder token in each
 * stored connection string. The query set and menu-tree loading come from DBData.Instance: Queries
 * reads and writes its shared query set, and GetMenuItems briefly points DBData at this database's
 * access object before delegating.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Security.Encryption.Utilities;
using Brinetra.ThreeG.Security.Steganography;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class DBManufacturerMenuDatabaseData
    {
        #region Properties

        protected static DBManufacturerMenuDatabaseData _instance;

        /// <summary>
        /// Stays null when the config file has no connection string, because the constructor only
        /// creates it in that branch.
        /// </summary>
        private DBAccessManufacturer _dbAccess;

        public static DBManufacturerMenuDatabaseData Instance
        {
            get
            {
                // The first read runs the protected constructor, which reads config and the splash
                // image; every later read returns the same object.
                return _instance ?? (_instance = new DBManufacturerMenuDatabaseData());
            }
        }
        
        /// <summary>
        /// An instance of SqlQueries that can return queries for the given consumer.
        /// </summary>
        public ISqlQueries Queries
        {
            // Nothing is stored here: reads and writes go to DBData.Instance.Queries, so setting
            // it also changes the query set DBData uses, and GetManufacturers takes its menu query
            // from there.
            get { return DBData.Instance.Queries; }
            set { DBData.Instance.Queries = value; }
        }

        public DBAccessManufacturer DbAccess 
        {
            get { return this._dbAccess; }
            set { this._dbAccess = value; }
        }
        #endregion Properties


        #region Creation

        const string CONNECTION_STRING_NAME = "DataAccessConnectionString";
        const string AppSettingsDatabasePath = "DatabasePath";
        const string DatabaseFolderToken = "%DATABASEFOLDER%";
        const string PASSWORD_TAG = "XXXXXX";
        const string DatabaseDataFolder = "%COMMONAPPDATA%";

        /// <summary>
        /// Create a DBData object for the default database, as specified by <see cref="AppSettings"/> 
        /// </summary>
        protected DBManufacturerMenuDatabaseData()
        {
            // Looks up the connectionStrings entry named DataAccessConnectionString; an empty or
            // missing value skips all setup below and leaves _dbAccess null.
            string connString = 
                ConfigFileManager.GetConfigAddElement("connectionStrings", "name", CONNECTION_STRING_NAME, "connectionString");
            
            if( !string.IsNullOrEmpty( connString ) )
            {
                SecurityUtilities securityUtilities = new SecurityUtilities();
                // This value would be overwritten
                string databasePassword = string.Empty;
                // We are calling this method only to get the password. We do not need to validate the splash image in this instance
                securityUtilities.ExtractDBPassword( DBData.SplashPath, ref databasePassword, MergeBits.TwoBits);
                // The password is extracted first so it can be filled in: every match of
                // PASSWORD_TAG, used as a regular expression, is replaced by it.
                Regex regex = new Regex(PASSWORD_TAG);
                connString = regex.Replace(connString, databasePassword);

                // Only %COMMONAPPDATA% is expanded here; %DATABASEFOLDER% is left for the per-row
                // connection strings handled by InsertProductDBFolderIntoConnectionString.
                if (connString.IndexOf(DatabaseDataFolder) > -1)
                {
                    connString = connString.Replace("%COMMONAPPDATA%", FolderPath.CommonApplicationData);
                }                        
                _dbAccess = new DBAccessManufacturer(connString);
            }
        }

        /// <summary>
        /// Create a DBData object for a database from which information can be read, using the 
        /// specified SqlQueries object to retrieve and execute SQL statements.
        /// </summary>
        private DBManufacturerMenuDatabaseData(DBAccessManufacturer databaseAccess, ISqlQueries sqlQueries)
        {
            // Assigning Queries writes through to DBData.Instance, so this constructor also
            // changes the shared query set.
            Queries = sqlQueries;
            _dbAccess = databaseAccess;
        }

        #endregion Creation

        #region ECU & Variant Queries

        public List<ManufacturerMenuItemData> GetManufacturers()
        {
            List<ManufacturerMenuItemData> manufacturers = new List<ManufacturerMenuItemData>();
            ManufacturerMenuItemData manufacturerData = null;
            int index;
            // Every column named below through GetOrdinal must be in this query's result, since
            // GetOrdinal throws for an unknown name.
            IDbCommand ecuCmd = _dbAccess.CreateCommand(Queries.GetManufacturerMenu);
            IDataReader ecuReader = null;

            try
            {
                ecuReader = ecuCmd.ExecuteReader();

                while (ecuReader.Read())
                {
                    // One new object per row; a DBNull column leaves the MenuItemData default,
                    // such as Guid.Empty for ids and -1 for DisplayOrder.
                    manufacturerData = new ManufacturerMenuItemData();

                    index = ecuReader.GetOrdinal("PK_MenuItemID");
                    if (!ecuReader.IsDBNull(index))
                    {
                        manufacturerData.Id = ecuReader.GetGuid(index);
                    }

                    index = ecuReader.GetOrdinal("Mnemonic");
                    if (!ecuReader.IsDBNull(index))
                    {
                        // Goes through the MenuItemData setter, which turns a MENU_ITEM_ prefix
                        // into MENU_ (MENU_ITEM_X becomes MENU_X) and builds an ItemText that is
                        // replaced below.
                        manufacturerData.Mnemonic = ecuReader.GetString(index);
                    }

                    index = ecuReader.GetOrdinal("DisplayOrder");
                    if (!ecuReader.IsDBNull(index))
                    {
                        manufacturerData.DisplayOrder = ecuReader.GetInt32(index);
                    }

                    // A null id column gives Guid.Empty and null text columns give empty strings,
                    // so ItemText is built even for a row with no text.
                    Guid textId = new Guid();
                    string text = string.Empty;
                    string textMnemonic = string.Empty;
                    index = ecuReader.GetOrdinal("FK_ItemText_Id");
                    if (!ecuReader.IsDBNull(index))
                    {
                        textId = ecuReader.GetGuid(index);
                    }
                    index = ecuReader.GetOrdinal("TextMnemonic");
                    if (!ecuReader.IsDBNull(index))
                    {
                        textMnemonic = ecuReader.GetString(index);
                    }
                    index = ecuReader.GetOrdinal("text");
                    if (!ecuReader.IsDBNull(index))
                    {
                        text = ecuReader.GetString(index);
                    }
                    manufacturerData.ItemText = new TextData(textId, textMnemonic, text);

                    // Only the help text id comes from this query; its other TextData members keep
                    // their defaults.
                    manufacturerData.HelpText = new TextData();
                    index = ecuReader.GetOrdinal("FK_ItemHelpText_Id");
                    if (!ecuReader.IsDBNull(index))
                    {
                        manufacturerData.HelpText.Id = ecuReader.GetGuid(index);
                    }

                    index = ecuReader.GetOrdinal("FK_MenuSubList_Id");
                    if (!ecuReader.IsDBNull(index))
                    {
                        manufacturerData.SubMenuId = ecuReader.GetGuid(index);
                    }

                    index = ecuReader.GetOrdinal("FK_EcuGroup_Id");
                    if (!ecuReader.IsDBNull(index))
                    {
                        manufacturerData.ecuGroupId = ecuReader.GetGuid(index);
                    }

                    index = ecuReader.GetOrdinal("ConnectionString");

                    if (!ecuReader.IsDBNull(index))
                    {                      
                        // Stored strings may hold %DATABASEFOLDER%, which is expanded here from
                        // the DatabasePath app setting.
                        manufacturerData.ConnectionString = InsertProductDBFolderIntoConnectionString(ecuReader.GetString(index)); 
                    }

                    manufacturers.Add(manufacturerData);
                }
            }
            finally
            {
                // The reader is closed even when a read or conversion throws; it is still null if
                // ExecuteReader itself failed.
                if (ecuReader != null)
                {
                    ecuReader.Close();
                }
            }
                
            return manufacturers;
        }
        #endregion ECU & Variant Queries

        #region MenuTree Queries

        /// <summary>
        /// Can be called from adminTool
        /// </summary>
        public string GetConnectionStringForMenuItem(MenuItemData menuItem)
        {
            string connectionString = "";
            string sqlQuery = Queries.GetParentMenuItem;

            // The menu id is passed as a Guid parameter; this query text is fixed here, not taken
            // from Queries.
            IDbCommand dbCommand = _dbAccess.CreateCommand("select ConnectionString from ManfacturerMenu where PK_MenuItemID = @MenuId");
            _dbAccess.AddParameter(dbCommand, "@MenuId", DbType.Guid, menuItem.Id);

            IDataReader reader = null;

            try
            {
                // Only the first row is read; no row, or a null ConnectionString, leaves the empty
                // string as the result.
                reader = dbCommand.ExecuteReader(CommandBehavior.SingleRow);
                if(reader.Read() && !reader.IsDBNull(reader.GetOrdinal("ConnectionString")))
                {
                    connectionString = (string)reader["ConnectionString"];
                    connectionString = InsertProductDBFolderIntoConnectionString(connectionString);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return connectionString;
        }

        /// <summary>
        /// This method will get all the menus for each indium product
        /// </summary>
        /// <param name="menuMetadata"></param>
        /// <param name="includeAutosearchItems"></param>
        public List<Stack<MenuItemData>> GetMenuItems(KeyValuePair<string, string> menuMetadata, bool includeAutosearchItems)
        {
            // The current DBData access object is saved, replaced with this one while
            // DBData.Instance.GetMenuItems runs, and then put back, so DBData's later queries go
            // to their original database again.
            DBAccess tDbAccess = DBData.Instance.DbAccess;
            
            DBData.Instance.DbAccess = this.DbAccess;

            List<Stack<MenuItemData>> menuData = new List<Stack<MenuItemData>>();
            menuData = DBData.Instance.GetMenuItems(menuMetadata, includeAutosearchItems);

            // Now revert DbAccess settings in DBData class.
            DBData.Instance.DbAccess = tDbAccess;
            
            return menuData;
        }

        #endregion MenuTree Queries

        #region Private Methods
        private string InsertProductDBFolderIntoConnectionString(string connString)
        {
            // Without a DatabasePath app setting the string comes back unchanged, token included.
            // Example: with DatabasePath D, Data Source=%DATABASEFOLDER%/menu.db becomes Data
            // Source=D/menu.db; Replace changes every occurrence.
            if (ConfigurationSettings.AppSettings.ContainsKey(AppSettingsDatabasePath))
            {
                if (connString.IndexOf(DatabaseFolderToken) > -1)
                {
                    connString = connString.Replace(DatabaseFolderToken, 
                        ConfigurationSettings.AppSettings[AppSettingsDatabasePath]);
                }
            }
    
            return connString;
        }
        #endregion Private Methods
    }
}
