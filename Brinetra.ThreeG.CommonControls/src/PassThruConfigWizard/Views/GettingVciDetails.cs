using System.Linq;
using System.Windows.Forms;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
	/// <summary>
	/// This is the INFORMATION page view for the PassThruConfigWizard
	/// 
	/// The main responsibility of this screen class is to inform the user that the 
	/// program is trying to obtain all the relevant information required from the VCI.
	/// 
	/// This is a update screen
	/// </summary>
	internal partial class GettingVciDetails : PageView
	{
		#region strings
		/// <summary>
		/// GUI string
		/// </summary>
		private string BODY = null;
		#endregion strings

		#region global vars
		/// <summary>
		/// background worker object
		/// </summary>
		private System.ComponentModel.BackgroundWorker _worker;
		#endregion global vars

		/// <summary>
		/// Primary constructor.
		/// </summary>
		/// <param name="controller">the controller object that stores userdata and persists user configuration</param>
		public GettingVciDetails(WizardController controller)
				: base(controller)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Called to inject the runtime phrases into the view's dictionary
		/// </summary>
		protected override void PrepairPhrasesDictionary()
		{
			base.PrepairPhrasesDictionary();

			_phrases.Add(ScreenPhrases.WIZARD_GETTING_VCI_DETAILS_BODY, string.Empty);
			_phrases.Add(ScreenPhrases.WIZARD_GETTING_VCI_DETAILS_TITLE, string.Empty);
			_phrases.Add(ScreenPhrases.WIZARD_ERROR_INVALID_DEVICE, string.Empty);
			_phrases.Add(ScreenPhrases.WIZARD_ERROR_UNKNOWN, string.Empty);
		}

		protected override void ObtainText()
		{
			base.ObtainText();

			TITLE = _phrases[ScreenPhrases.WIZARD_GETTING_VCI_DETAILS_TITLE];
			BODY = _phrases[ScreenPhrases.WIZARD_GETTING_VCI_DETAILS_BODY];
		}

		protected override void UpdateUIText()
		{
			base.UpdateUIText();

			lblCaption.Text = BODY;
		}

		#region Internal methods

		/// <summary>
		/// Starts obtaining the details from the VCI
		/// </summary>
		internal override void LoadData()
		{
			GetVciDetails();
		}

		/// <summary>
		/// This method starts a background worker that loads the Vci details
		/// </summary>
		private void GetVciDetails()
		{
			_worker = new System.ComponentModel.BackgroundWorker();

			_worker.DoWork += new System.ComponentModel.DoWorkEventHandler(_worker_DoWork);
			_worker.RunWorkerCompleted +=
					new System.ComponentModel.RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
			_worker.RunWorkerAsync();
		}

		/// <summary>
		/// An event that EXECUTES when the worker thread peforms its loading of data.
		/// </summary>
		private void _worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// The controller returns an Error, or null on success, through e.Result; an exception
			// thrown in DoWork would instead make reading e.Result in the completion handler
			// throw.
			e.Result = Controller.LoadData();
		}

		/// <summary>
		/// An event that executes when the LoadData Method has completed
		/// </summary>
		private void _worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// The cast assumes DoWork always stores an Error or null.
			Error error = (Error)e.Result;

			if (error == null)
			{
				// Next is enabled only when the load succeeded.
				UpdateMoveNextState();
			}
			else
			{
				// With only an OK button, the dialog returns OK in the usual case, so any load
				// error closes the wizard.
				if (MessageBox.Show(
						string.Format("Unknown Error occurred the wizard will now close. Please check all connections before trying again. " +
						"{0}", error.ErrorDescription), "Unknown Error",
						MessageBoxButtons.OK
					) == DialogResult.OK)
				{
					Controller.CloseWizard();
				}
			}
		}
		#endregion Internal methods
	}
}
