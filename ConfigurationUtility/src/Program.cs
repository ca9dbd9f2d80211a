/*
 * Starts the application: turns on visual styles, selects GDI text rendering for controls, then
 * runs the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace ConfigurationUtility
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new ConfigUtilityMainForm());
		}
	}
}
