using System.Data.SqlClient;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    /// <summary>
    /// Instantiable class that contains table and SQL definitions.
    /// </summary>
    public class SqlQueries
    {

        /// <summary>
        /// Returns Optimised instance (targetting the Indium Optimised SQL Server driver)
        /// </summary>
        public static ISqlQueries Instance
        {
            // Returns the same object as Optimised.
            get
            {
                return SqlQueries_OptimisedSchema.Instance;
            }
        }



        /// <summary>
        /// Same object as Instance, so changing the default means editing Instance alone.
        /// </summary>
        public static ISqlQueries Optimised
        {
            get
            {
                return SqlQueries_OptimisedSchema.Instance;
            }
        }        

        /// <summary>
        /// Returns the instance of SqlQueries targetting the Indium schema (SQL server)
        /// </summary>
        public static ISqlQueries Indium
        {
            // SQL Server variant of the Indium schema.
            get
            {
                return SqlQueries_IndiumSchema.Instance;
            }
        }

        /// <summary>
        /// Return the instance of SQLQueries targetting the Indium SQLite driver
        /// </summary>
        public static ISqlQueries IndiumSQLite
        {
            // SQLite variant of the Indium schema.
            get
            {
                return SqlQueries_IndiumSchemaSQLite.Instance;
            }
        }

    }
}
