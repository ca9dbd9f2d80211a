/*
 * Queries two vehicle data sets, the Autodata table and the joined Vivid make, model and type
 * tables, filtered by lists of manufacturers, models and engine codes, and turns each row into a
 * TechDataItem of typed fields. Each GetXDataFor builds SQL Server text with the values inlined as
 * quoted literals, but on a SQLite connection it runs a parameterised query from
 * CreateSqliteCommand instead. The shorter overloads pass empty lists, and an empty model or
 * engine-code list adds no filter. One DBAccess, built from the configured connection string,
 * serves every call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;

namespace Brinetra.ThreeG.Runtime.AppLayer.TechDataLink
{
	
	public class TechDataDataAccess
	{
		
		/// <summary>
		/// Shared by every query; its ConnectionType decides between the SQL Server text and the
		/// SQLite form.
		/// </summary>
		private DBAccess dbAccess;

		// SQLite joins text with || and has no CONVERT, so on SQLite the two queries below (SQL
		// Server's) run in this form, their lists as parameters: {0} the manufacturers, {1} the
		// models and {2} the engine codes, each "AND column IN (...)" (see CreateSqliteCommand).
		private const string AUTODATA_QUERY_SQLITE = "SELECT (C_Model || ' ' || COALESCE(C_Range, '') || ' ' || COALESCE(C_FreeText, '')) AS fullModel, C_Capacity, COALESCE(C_EngineCode, '') AS C_EngineCode, COALESCE(C_Power, '') AS C_Power, COALESCE(C_StartYear, 0) AS C_StartYear, COALESCE(C_EndYear, 0) AS C_EndYear, C_MID, C_Fuel FROM Autodata WHERE C_AUOnly = 'N' {0}{1}{2}ORDER BY fullModel, C_Capacity";
		/// <summary>
		/// Filtered expressions for the {0}, {1} and {2} slots. The model entry repeats the
		/// fullModel expression, so a model filter compares against the same text the query returns
		/// as fullModel.
		/// </summary>
		private static readonly string[] AUTODATA_COLUMNS_SQLITE = { "C_Manufacturer", "(C_Model || ' ' || COALESCE(C_Range, '') || ' ' || COALESCE(C_FreeText, ''))", "C_EngineCode" };
		private const string VIVID_QUERY_SQLITE = "SELECT (CAST(type_number AS TEXT) || '_' || type_pub) AS formattedId, (vmo.description || ' ' || vt.description) as description, enginecode, capacity, vt.build_from as build_from, vt.build_to as build_to, output FROM VividMakes vma, VividModels vmo, VividTypes vt WHERE vma.make_id = vmo.make_id AND vt.model_id = vmo.model_id AND vt.type_used = 1 AND vma.make_used = 1 AND vmo.model_used = 1 AND vt.type_number IS NOT NULL AND vt.type_pub IS NOT NULL {0}{1}{2}ORDER BY description, vt.capacity";
		/// <summary>
		/// Same slot order for the Vivid query; here the model entry joins description and
		/// additional_info.
		/// </summary>
		private static readonly string[] VIVID_COLUMNS_SQLITE = { "vma.make_name", "(vmo.description || ' ' || COALESCE(vmo.additional_info, ''))", "vt.enginecode" };

		#region Constructor

		public TechDataDataAccess()
		{
			// Find the custom connection string.
			string connectionString = ConfigFileManager.GetConfigAddElement(
				"connectionStrings", "name", "TechDataLinkConnectionString", "connectionString");

			// IndexOf is -1 when the token is absent; when present, the token becomes the
			// machine-wide application data folder, e.g. a Data Source under %COMMONAPPDATA% ends
			// up under that folder.
			if (connectionString.IndexOf("%COMMONAPPDATA%") > -1)
			{
				connectionString = connectionString.Replace("%COMMONAPPDATA%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
			}

			this.dbAccess = new DBAccess(connectionString);
			
		}

		#endregion

		#region Public Methods

		public List<TechDataItem> GetAutodataDataFor(List<string> manufacturers)
		{
			return GetAutodataDataFor(manufacturers, new List<string>(), new List<string>());
		}


		public List<TechDataItem> GetAutodataDataFor(List<string> manufacturers, List<string> models)
		{
			return GetAutodataDataFor(manufacturers, models, new List<string>());
		}

		/// <summary>
		/// The overload the others call. Manufacturers are always filtered; models and engine codes
		/// only when their lists are non-empty. Lists are ANDed together, values within one list
		/// are ORed.
		/// </summary>
		public List<TechDataItem> GetAutodataDataFor(List<string> manufacturers, List<string> models, List<string> engineCodes)
		{

            StringBuilder query = new StringBuilder();
            // E.g. manufacturers A and B give (C_Manufacturer = 'A' OR C_Manufacturer = 'B') right
            // after WHERE, so every later condition starts with AND.
            query.Append("SELECT (C_Model + ' ' + COALESCE(C_Range, '') + ' ' + COALESCE(C_FreeText, '')) AS fullModel, C_Capacity, COALESCE(C_EngineCode, '') AS C_EngineCode, COALESCE(C_Power, '') AS C_Power, COALESCE(C_StartYear, 0) AS C_StartYear, COALESCE(C_EndYear, 0) AS C_EndYear, C_MID, C_Fuel  FROM Autodata WHERE " + GetListPredicate(manufacturers, "C_Manufacturer") + " ");

            if (models.Count > 0)
            {
                // Models are matched against the same model, range and free-text expression that
                // is returned as fullModel, so a fullModel value from an earlier result matches
                // its own rows.
                query.Append("AND " + GetListPredicate(models, "(C_Model + ' ' + COALESCE(C_Range, '') + ' ' + COALESCE(C_FreeText, ''))") + " ");
            }
            if (engineCodes.Count > 0)
            {
                query.Append("AND " + GetListPredicate(engineCodes, "C_EngineCode") + " ");
            }

            // C_AUOnly = 'N' is always added, so rows with any other value never appear.
            query.Append("AND C_AUOnly = 'N' ORDER BY fullModel, C_Capacity");


            // The SQL Server text is built on every call but only run when the connection is not
            // SQLite; the SQLite form gets the same three lists as parameters.
            IDbCommand command = dbAccess.ConnectionType == DBAccess.DbConnectionType.Sqlite
                ? CreateSqliteCommand(AUTODATA_QUERY_SQLITE, AUTODATA_COLUMNS_SQLITE, manufacturers, models, engineCodes)
                : dbAccess.CreateCommand(query.ToString());
            IDataReader reader = null;

            List<TechDataItem> techDataItems = new List<TechDataItem>();

            try
            {
                reader = command.ExecuteReader();

                while (reader.Read()) {

                    TechDataItem item = new TechDataItem();

                    // The as cast leaves TechDataID null when C_MID is DBNull or not text; the
                    // same holds for each field read with as string below.
                    item.TechDataID = reader["C_MID"] as string;

                    // Fields are added in a fixed order (model, engine code, capacity, build,
                    // power, fuel), and TechDataItem's GetFirst/GetNext hand them back in that
                    // order.
                    item.AddItem(TechDataFieldType.Model, reader["fullModel"] as string);
                    item.AddItem(TechDataFieldType.EngineCode, reader["C_EngineCode"] as string);
                    item.AddItem(TechDataFieldType.Capacity, reader["C_Capacity"] as string);

                    // Zero stands for a missing year, since the SELECT turns NULL into 0, and
                    // shows as blank; e.g. 1998 and 0 give "1998 - ". SQLite gives the years as
                    // 64-bit integers.
                    int startYear = Convert.ToInt32(reader["C_StartYear"]);
                    int endYear = Convert.ToInt32(reader["C_EndYear"]);
                    string buildField = ((startYear == 0) ? "" : startYear.ToString()) + " - "
                        + ((endYear == 0) ? "" : endYear.ToString());
                    item.AddItem(TechDataFieldType.Build, buildField);

                    item.AddItem(TechDataFieldType.Power_Autodata, reader["C_Power"] as string);
                    item.AddItem(TechDataFieldType.FuelType, reader["C_Fuel"] as string);

                    techDataItems.Add(item);

                }

            }
            finally
            {
                // reader stays null if ExecuteReader throws, hence the check; closing in finally
                // also runs when reading a row throws.
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return techDataItems;

		}


        public List<TechDataItem> GetVividDataFor(List<string> manufacturers)
        {
            return GetVividDataFor(manufacturers, new List<string>(), new List<string>());
        }


        public List<TechDataItem> GetVividDataFor(List<string> manufacturers, List<string> models)
        {
            return GetVividDataFor(manufacturers, models, new List<string>());
        }


        /// <summary>
        /// Same shape as the Autodata query over three tables; the join, the *_used = 1 flags and
        /// the NOT NULL tests come after the list filters, each joined with AND.
        /// </summary>
        public List<TechDataItem> GetVividDataFor(List<string> manufacturers, List<string> models, List<string> engineCodes)
        {

            StringBuilder query = new StringBuilder();

            // CONVERT turns type_number into text so it can be joined to type_pub with an
            // underscore, e.g. 12345 and X give 12345_X.
            query.Append("SELECT (CONVERT(NVARCHAR(20), type_number) + '_' + type_pub) AS formattedId, (vmo.description + ' ' + vt.description) as description, enginecode, capacity, vt.build_from as build_from, vt.build_to as build_to, output FROM VividMakes vma, VividModels vmo, VividTypes vt WHERE " + GetListPredicate(manufacturers, "vma.make_name") + " ");

            if (models.Count > 0)
            {
                query.Append("AND " + GetListPredicate(models, "(vmo.description + ' ' + COALESCE(vmo.additional_info, ''))") + " ");
            }
            if (engineCodes.Count > 0)
            {
                query.Append("AND " + GetListPredicate(engineCodes, "vt.enginecode") + " ");
            }

            query.Append("AND vma.make_id = vmo.make_id AND vt.model_id = vmo.model_id AND vt.type_used = 1 AND vma.make_used = 1 AND vmo.model_used = 1 AND vt.type_number IS NOT NULL AND vt.type_pub IS NOT NULL ORDER BY description, vt.capacity");


            IDbCommand command = dbAccess.ConnectionType == DBAccess.DbConnectionType.Sqlite
                ? CreateSqliteCommand(VIVID_QUERY_SQLITE, VIVID_COLUMNS_SQLITE, manufacturers, models, engineCodes)
                : dbAccess.CreateCommand(query.ToString());
            IDataReader reader = null;

            List<TechDataItem> techDataItems = new List<TechDataItem>();

            try
            {
                reader = command.ExecuteReader();

                while (reader.Read())
                {

                    TechDataItem item = new TechDataItem();

                    item.TechDataID = reader["formattedId"] as string;

                    item.AddItem(TechDataFieldType.Description, reader["description"] as string);
                    item.AddItem(TechDataFieldType.EngineCode, reader["enginecode"] as string);
                    // capacity and output are unboxed as int and written as decimal text.
                    item.AddItem(TechDataFieldType.Capacity, ((int)reader["capacity"]).ToString());

                    // Build dates are read as text and trimmed; a NULL side shows blank, e.g. NULL
                    // and "2004" give " - 2004".
                    string buildFrom = reader["build_from"] as string;
                    string buildTo = reader["build_to"] as string;
                    string buildField = ((buildFrom != null) ? buildFrom.Trim() : "") + " - "
                        + ((buildTo != null) ? buildTo.Trim() : "");
                    item.AddItem(TechDataFieldType.Build, buildField);

                    item.AddItem(TechDataFieldType.Power_Vivid, ((int)reader["output"]).ToString());

                    techDataItems.Add(item);

                }

            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return techDataItems;

        }


        /// <summary>
        /// Builds a parenthesised OR chain of equality tests on columnName, one per element; an
        /// empty list gives "()".
        /// </summary>
        private string GetListPredicate(List<string> list, string columnName)
        {
            StringBuilder listPredicate = new StringBuilder("(");

            foreach (string element in list)
            {
                // A length above 1 means a test already follows the opening parenthesis, so an OR
                // separator is needed.
                if (listPredicate.ToString().Length > 1) {
                    listPredicate.Append(" OR ");
                }
                // Single quotes are doubled, so the value A'B is written as 'A''B'.
                listPredicate.Append(columnName + " = '" + element.Replace("'", "''") + "'");
            }

            listPredicate.Append(")");

            return listPredicate.ToString();
        }

        /// <summary>
        /// The SQLite form of a query: the manufacturers always filtered, the models and engine
        /// codes when their lists are not empty, each entry a parameter.
        /// </summary>
        private IDbCommand CreateSqliteCommand(string query, string[] columns, params List<string>[] lists)
        {
            // One predicate per list fills query slot i. values gathers the entries of all lists,
            // so parameter numbers keep counting across lists and never repeat: e.g. manufacturers
            // [M], models [] and engine codes [A, B] give @Value0 for M, an empty model slot and
            // "AND C_EngineCode IN (@Value1, @Value2) ".
            string[] predicates = new string[lists.Length];
            List<string> values = new List<string>();
            for (int i = 0; i < lists.Length; i++)
            {
                List<string> names = new List<string>();
                foreach (string element in lists[i])
                {
                    names.Add("@Value" + values.Count);
                    values.Add(element);
                }
                // List 0, the manufacturers, always gets a predicate; later lists only when they
                // have entries. columns[i] must line up with lists[i], and each predicate ends in
                // a space so it runs into the next slot or the ORDER BY.
                predicates[i] = (i == 0 || names.Count > 0) ? "AND " + columns[i] + " IN (" + string.Join(", ", names.ToArray()) + ") " : "";
            }

            IDbCommand command = dbAccess.CreateCommand(string.Format(query, predicates));
            for (int i = 0; i < values.Count; i++)
            {
                // Parameters are added with the same numbering used for the names in the IN lists.
                dbAccess.AddParameter(command, "@Value" + i, DbType.String, values[i]);
            }
            return command;
        }

        #endregion

    }

}
