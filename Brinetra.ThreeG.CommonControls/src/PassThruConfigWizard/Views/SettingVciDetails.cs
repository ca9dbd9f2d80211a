using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brinetra.Tools.NetworkInterfaceConfiguration;
using System.Net;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    /// <summary>
    /// This is the SettingVciDetails page View for the generic customisable PassThru configuration wizard.
    /// This is a update state screen.
    /// Screen to inform the user that the program is trying to communicate the users data settings back to the VCI
    /// </summary>
    internal partial class SettingVciDetails : PageView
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
        private BackgroundWorker _worker;
        #endregion global vars

        /// <summary>
        /// Primary constructor.
        /// </summary>
        /// <param name="controller">the controller object that stores userdata and persists user configuration</param>
        public SettingVciDetails(WizardController controller)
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

            _phrases.Add(ScreenPhrases.WIZARD_SETTING_VCI_DETAILS_BODY, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SETTING_VCI_DETAILS_TITLE, string.Empty);
        }

        protected override void ObtainText()
        {
            base.ObtainText();

            TITLE = _phrases[ScreenPhrases.WIZARD_SETTING_VCI_DETAILS_TITLE];
            BODY = _phrases[ScreenPhrases.WIZARD_SETTING_VCI_DETAILS_BODY];
        }

        protected override void UpdateUIText()
        {
            base.UpdateUIText();

            lblCaption.Text = BODY;
        }

        #region Internal methods

        /// <summary>
        /// Saves the user's settings to the VCI and records the chosen IP address
        /// </summary>
        internal override void LoadData()
        {
            // SetVciDetails returns as soon as the worker starts, so the registry write below runs
            // before the VCI save has finished, and before any failure is known.
            SetVciDetails();
            WriteIPAddressToRegistry();
        }

        /// <summary>
        /// Writes the IP Address the program has chosen
        /// </summary>
        private void WriteIPAddressToRegistry()
        {
            string Path = @"Software\Brinetra\OmiPassThruDevice\2.0\Device1\OCII Socket Mode";
            // The current-user value is written first and unguarded, so it is always attempted; an
            // exception here stops the machine-wide write.
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Path).SetValue("IPAddress", Controller.Data.IPAddress.ToString());
            try
            {
                // A machine-wide write needs rights the process may lack; access denial is ignored
                // so the per-user value alone still stands.
                Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Path).SetValue("IPAddress", Controller.Data.IPAddress.ToString());
            }
            catch (UnauthorizedAccessException)
            { }
        }
        #endregion Internal methods

        #region private methods

        /// <summary>
        /// Writes the fields to the VCI connected
        /// </summary>
        private void SetVciDetails()
        {
            _worker = new BackgroundWorker();
            _worker.DoWork +=
                delegate(object sender, DoWorkEventArgs e)
                {
                    // Controller.SaveData runs on a worker thread, so it must not touch the UI
                    // directly.
                    Controller.SaveData();
                };

            _worker.RunWorkerCompleted +=
                    delegate(object sender, RunWorkerCompletedEventArgs e)
                    {
                        // RunWorkerCompleted is raised on the thread that started the worker, so
                        // exceptions thrown here reach that thread's handlers rather than
                        // disappearing with the worker.
                        if( e.Error != null )
                        {
                            // The error is matched on its exact message text; any change to that
                            // wording falls through to the general rethrow.
                            if( e.Error.Message.Equals( "Invalid subnet mask" ) )
                            {
                                throw new PassThruConfigWizardException(ScreenPhrases.WIZARD_ERROR_INVALID_SUBNET_MASK);
                            }
                            else
                            {
                                throw e.Error;
                            }
                        }
                        else
                        {
                            // Next becomes available only after a save that succeeded.
                            UpdateMoveNextState();
                        }
                    };
            _worker.RunWorkerAsync();
        }

        #endregion
    }
}
