using System;
using System.Data.SqlClient;

using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.H8MenuDataAccess
{
	/// <summary>
	/// Summary description for H8MenuDBData.
	/// </summary>
	public class H8MenuDBData : DBData
	{
		#region Private_Local
		/// <summary>
		/// Single shared instance, created on first access of Instance.
		/// </summary>
		protected static H8MenuDBData instance = null;
		#endregion Private_Local
		#region Public_Interfaces

		public static H8MenuDBData Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new H8MenuDBData();
				}
				return instance;
			}
		}

		/// <summary>
		/// Gets the Queries generation class for this database. If one is not defined, it will revert to using default queries
		/// from the SqlQueries class
		/// </summary>
		public ISqlQueries Queries
		{

			get
			{
				if(_queries == null)
				{

					_queries = SqlQueries.Instance;
				}
				return _queries;
			}
			set
			{
				_queries = value;
			}
		}
		#endregion Public_Interfaces
		#region Private_Local_Routines
		//Protect the default constructor
		private H8MenuDBData()
		{
            //get the connection string for MSDE from the current libraries configuration file

            string connectionstring = ConfigFileManager.GetConfigAddElement("connectionStrings", "name", "H8MenuDataConnectionString", "connectionString");

            // A %COMMONAPPDATA% token in the configured connection string is replaced by the
            // machine-wide application data folder. Without this, the literal token would reach
            // the database connection.
            if (connectionstring.IndexOf(@"%COMMONAPPDATA%") > -1)
            {
                connectionstring = connectionstring.Replace(@"%COMMONAPPDATA%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            }



			// Queries are set before the database access object is created, so the instance is
			// complete when the constructor returns.
			_queries = SqlQueries.Instance;			
            dbAccess = new DBAccess(connectionstring);
		}

		#endregion Private_Local
	}
}
