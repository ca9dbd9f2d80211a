/*
 * Lets the user pick a network interface from the names the helper reports, and hands the chosen
 * name to the wizard controller. LoadData clears and disables the combo box, then fills it from a
 * BackgroundWorker. SetupDropDown moves itself onto the UI thread through Invoke, so the names are
 * fetched and added there. The combo box text also serves as the selection state: while it equals
 * the localized please-select phrase, NetworkInterfaceName is null and CanMoveNext is false.
 * SaveData copies the name to the controller, where the details page later reads it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brinetra.Tools.NetworkInterfaceConfiguration;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    internal partial class SelectNetworkInterface : PageView
    {
        /// <summary>
        /// The placeholder phrase; an unchanged placeholder is how a missing selection is detected.
        /// </summary>
        private string CMB_PLEASE_SELECT;
        private string LBL_INSTRUCTIONS;
        private string LBL_NIC_TEXT;

        protected override void PrepairPhrasesDictionary()
        {
            base.PrepairPhrasesDictionary();
            _phrases.Add(ScreenPhrases.WIZARD_SELECT_NETWORK_INTERFACE_INSTRUCTIONS, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SELECT_NETWORK_INTERFACE_LBL_NIC, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SELECT_NETWORK_INTERFACE_TITLE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_PLEASE_SELECT, string.Empty);
        }

        protected override void ObtainText()
        {
            base.ObtainText();
            TITLE = _phrases[ScreenPhrases.WIZARD_SELECT_NETWORK_INTERFACE_TITLE];
            LBL_NIC_TEXT = _phrases[ScreenPhrases.WIZARD_SELECT_NETWORK_INTERFACE_LBL_NIC];
            LBL_INSTRUCTIONS = _phrases[ScreenPhrases.WIZARD_SELECT_NETWORK_INTERFACE_INSTRUCTIONS];
            CMB_PLEASE_SELECT = _phrases[ScreenPhrases.WIZARD_PLEASE_SELECT];
        }

        protected override void UpdateUIText()
        {
            base.UpdateUIText();
            lblNic.Text = LBL_NIC_TEXT;
            cmbNic.Text = CMB_PLEASE_SELECT;
            lblInstructions.Text = LBL_INSTRUCTIONS;
        }

        public SelectNetworkInterface(WizardController controller)
            : base(controller)
        {
            InitializeComponent();
        }

        #region Callbacks

        private delegate void SetupDropDownDelegate();

        private void SetupDropDown()
        {
            // On the worker thread InvokeRequired is true, so the else branch re-runs this method
            // on the control's thread through a blocking Invoke.
            if (!cmbNic.InvokeRequired)
            {
                string[] nicNames = NetworkInterfaceHelper.GetNetworkInterfaceNames();

                // An empty name list is treated as an error instead of leaving an empty drop-down.
                if (nicNames.Length < 1)
                {
                    // Thrown inside Invoke on the UI thread; the caller is the worker's DoWork, which
                    // restores the cursor and reports the error when the worker completes.
                    throw new PassThruConfigWizardException(ScreenPhrases.WIZARD_ERROR_NO_NIC);
                }
                cmbNic.Items.AddRange(nicNames);
                // Enabled only once items exist; LoadData disables it until then.
                cmbNic.Enabled = true;
            }
            else
            {
                cmbNic.Invoke(new SetupDropDownDelegate(SetupDropDown));
            }
        }

        private bool ValidInterfaceSelected()
        {
            // Any text other than the placeholder counts as a selection, including text typed into
            // the box, since the designer keeps the default editable style.
            return !cmbNic.Text.Equals(CMB_PLEASE_SELECT);
        }

        private void cmbNic_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so only a real pick refreshes the
            // next-step state.
            if (cmbNic.SelectedIndex >= 0)
            {
                UpdateMoveNextState();
            }
        }

        protected override bool CanMoveNext()
        {
            if (ValidInterfaceSelected())
            {
                return true;
            }
            return false;
        }

        protected override void OnDetailsChanged(object sender, EventArgs e)
        {
            base.OnDetailsChanged(sender, e);
        }

        #endregion

        #region Interface Methods

        internal override void LoadData()
        {
            cmbNic.Items.Clear();
            // Resetting the text to the placeholder keeps CanMoveNext false until a new pick is
            // made.
            cmbNic.Text = CMB_PLEASE_SELECT;
            cmbNic.Enabled = false;
            var worker = new BackgroundWorker();
            worker.DoWork += (sender, doWorkEventArgs) =>
                                 {
                                     Controller.ShowWaitCursor(true);
                                     try
                                     {
                                         SetupDropDown();
                                     }
                                     finally
                                     {
                                         Controller.ShowWaitCursor(false);
                                     }
                                 };
            // Any exception from SetupDropDown, including the no-interface error, arrives here as
            // Error and is shown in a message box.
            worker.RunWorkerCompleted += (sender, completedEventArgs) =>
                                 {
                                     if (completedEventArgs.Error != null)
                                     {
                                         MessageBox.Show(completedEventArgs.Error.Message);
                                     }
                                 };
            worker.RunWorkerAsync();
        }

        internal override void SaveData()
        {
            base.SaveData();
            // Null is stored while the placeholder is still shown.
            Controller.NetworkInterfaceName = NetworkInterfaceName;
        }

        #endregion

        #region Public Members

        public string NetworkInterfaceName
        {
            get { return (ValidInterfaceSelected()) ? cmbNic.Text : null; }
        }

        #endregion
    }
}
