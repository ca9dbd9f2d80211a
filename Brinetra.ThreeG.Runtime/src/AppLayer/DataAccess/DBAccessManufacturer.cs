using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities.Configuration;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
	#region Manufacturer database access

	/// <summary>
	/// Adds no behaviour; it only gives the manufacturer database its own type over DBAccess with
	/// the same connection string.
	/// </summary>
	public class DBAccessManufacturer : DBAccess
	{
		#region constructors

		/// <summary>
		/// Initialises this instance of DBAccess with the given connection string.
		/// </summary>
		public DBAccessManufacturer(string connectionString)
			: base(connectionString)
		{
		}

		#endregion
	}

	#endregion
}
