using System;
using System.Text;
using System.Xml.Serialization;

using Brinetra.ThreeG.Utilities.Configuration;

using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;

// ReSharper disable CheckNamespace
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
// ReSharper restore CheckNamespace
{
	public class GuidedRoutineFrameworkConfig
	{
		/// <summary>
		/// Returns an empty string, never null, when the key is absent, so callers can test with
		/// string.IsNullOrEmpty.
		/// </summary>
		public static string MarginControlAssembly()
		{
			string path = string.Empty;
			if (ConfigurationSettings.AppSettings.ContainsKey("MarginControlAssembly"))
			{
				path = ConfigurationSettings.AppSettings["MarginControlAssembly"];
			}

			return path;
		}

		public static string[] MarginControl()
		{
			// Always four entries in the order left, top, bottom, right; an entry is empty if
			// reading its key throws.
			var controls = new string[4];
			var key = new StringBuilder();
			// One builder is reused and each case replaces the previous key text, so the cases
			// must run in this order or the Replace finds nothing.
			for (int index=0;index<4;index++)
			{
				
				switch (index)
				{
					case 0:
						key.Append("MarginControlLeft");
						break;
					case 1:
						key.Replace("MarginControlLeft", "MarginControlTop");
						break;
					case 2:
						key.Replace("MarginControlTop", "MarginControlBottom");
						break;
					case 3:
						key.Replace("MarginControlBottom", "MarginControlRight");
						break;
					
				}
				try
				{
					// Unlike MarginControlAssembly there is no ContainsKey check, so a missing key
					// relies on the indexer throwing to reach the empty fallback.
					controls[index] = ConfigurationSettings.AppSettings[key.ToString()];	
				}
				catch(Exception)
				{
					controls[index] = string.Empty;
				}
				
			}
			
			return controls;
		}

	    public static string FormControlAssembly()
	    {
            return ConfigurationSettings.AppSettings["FormControlAssembly"];
	    }

	    /// <summary>
	    /// The type name itself is used as the configuration key.
	    /// </summary>
	    public static string FormControl(string type)
		{

            return ConfigurationSettings.AppSettings[type];
		}


		/// <summary>
		/// the GuidedRoutines xml files are copied to this path when the GuidedRoutine is downloaded from the vehicle GuidedRoutine application
		/// </summary>
		public static string GuidedRoutinesPath()
		{
			return ConfigurationSettings.AppSettings[ "GuidedRoutinesPath" ];
		}

		/// <summary>
		/// the GuidedRoutines images are copied to this path when the GuidedRoutine is retrieved from the vehicle GuidedRoutine application
		/// </summary>
		public static string GuidedRoutinesImagesPath()
		{
			return ConfigurationSettings.AppSettings[ "GuidedRoutinesImagesPath" ];
		}

		public static string CommsPath()
		{
			return ConfigurationSettings.AppSettings[ "CommsPath" ];
		}
	}
}
