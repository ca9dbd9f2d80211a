using System.Data;
using System.Globalization;
using Brinetra.ThreeG.Utilities.Localisation;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    /// <summary>
    /// The language manager of a program that reads its texts from the database: a mnemonic that
    /// the phrase resources do not hold is looked up in the database's texts (TextId and
    /// TextTranslation). Once created it is the LanguageManager.Instance that every text read
    /// (TextData, Localise) goes through.
    /// </summary>
    public class DBLanguageManager : LanguageManager
    {
        protected DBLanguageManager()
        {
        }

        public static new DBLanguageManager Instance
        {
            get
            {
                if (!(_instance is DBLanguageManager))
                {
                    _instance = new DBLanguageManager();
                }
                return (DBLanguageManager)_instance;
            }
        }

        protected override string GetString(string mnemonic, CultureInfo culture)
        {
            string text = base.GetString(mnemonic, culture);
            if (text == null && !string.IsNullOrEmpty(mnemonic))
            {
                text = GetDatabaseText(mnemonic, culture ?? CurrentCulture);
            }
            return text;
        }

        /// <summary>
        /// The text of the mnemonic: through the text dictionary query of the default schema (one
        /// language), or by mnemonic and culture in the Indium schema; null when the database has
        /// none.
        /// </summary>
        private static string GetDatabaseText(string mnemonic, CultureInfo culture)
        {
            IDBData database = DBData.Instance;
            if (database.DbAccess == null)
            {
                return null;
            }

            SqlQueries_OptimisedSchema queries = database.Queries as SqlQueries_OptimisedSchema;
            if (queries == null)
            {
                return ((DBData)database).GetString(mnemonic, culture == null ? null : culture.Name);
            }

            IDbCommand command = database.DbAccess.CreateCommand(string.Format(queries.GetTextDictionaryTemplate, "@Mnemonic"));
            database.DbAccess.AddParameter(command, "@Mnemonic", DbType.String, mnemonic);
            using (IDataReader results = command.ExecuteReader())
            {
                return results.Read() && !results.IsDBNull(results.GetOrdinal("Text")) ? (string)results["Text"] : null;
            }
        }
    }
}
