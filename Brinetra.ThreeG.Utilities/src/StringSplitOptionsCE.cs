namespace Brinetra.ThreeG.Utilities
{

	
		/// <summary>
		/// A set of options for splitting strings in the .NET Framework.
		/// </summary>
		
		public enum StringSplitOptionsCE
		{
			/// <summary>
			/// The return value includes array elements that contain an empty string.
			/// </summary>
			None = 0,

			/// <summary>
			/// The return value does not include array elements that contain an empty string.
			/// </summary>
			RemoveEmptyEntries = 1,
		}
}
