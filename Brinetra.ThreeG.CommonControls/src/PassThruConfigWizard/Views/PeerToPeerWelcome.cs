using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
	/// <summary>
	/// This is the Welcome page view for the PassThruConfigWizard
	/// 
	/// The main responsibility of this screen class is to welcome the user to the program.
	/// </summary>
	internal partial class PeerToPeerWelcome : PageView
	{
		#region strings
		/// <summary>
		/// GUI string Welcome Message
		/// </summary>
		private string BODY = null;
		#endregion strings

		/// <summary>
		/// Primary constructor.
		/// </summary>
		/// <param name="controller">the controller object that stores userdata and persists user configuration</param>
		public PeerToPeerWelcome(WizardController controller)
				: base(controller)
		{
			// The welcome page has no LoadData or validation of its own; its text comes only from
			// the phrases registered below.
			InitializeComponent();
		}

		/// <summary>
		/// Called to inject the runtime phrases into the view's dictionary
		/// </summary>
		protected override void PrepairPhrasesDictionary()
		{
			base.PrepairPhrasesDictionary();

			// Both keys must be registered before ObtainText reads them, or the dictionary lookup
			// fails.
			_phrases.Add(ScreenPhrases.WIZARD_PEER_TO_PEER_WELCOME_BODY, string.Empty);
			_phrases.Add(ScreenPhrases.WIZARD_PEER_TO_PEER_WELCOME_TITLE, string.Empty);
		}

		protected override void ObtainText()
		{
			base.ObtainText();

			// TITLE is set on the base class and BODY feeds the single caption label in
			// UpdateUIText.
			TITLE = _phrases[ScreenPhrases.WIZARD_PEER_TO_PEER_WELCOME_TITLE];
			BODY = _phrases[ScreenPhrases.WIZARD_PEER_TO_PEER_WELCOME_BODY];
		}

		protected override void UpdateUIText()
		{
			base.UpdateUIText();

			lblCaption.Text = BODY;
		}
	}
}
