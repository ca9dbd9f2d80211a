using System.Windows.Forms;
using InTheHand.Net.Bluetooth;
using System.IO.Ports;
using Microsoft.Win32;

namespace ConfigurationUtility
{
	/// <summary>
	/// Form class for the main part of the application.
	/// </summary>
	public partial class ConfigUtilityMainForm : Form
	{
		/// <summary>
		/// Parameterless handler type; each tab subscribes its TranslateTab so its labels are
		/// re-read when the language changes.
		/// </summary>
		public delegate void LanguageChangedDelegate();
	}
}
