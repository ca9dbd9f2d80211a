/*
 * Runs the first page of the wizard, where three radio buttons give a choice that SelectetedOption
 * turns into a Senarios value. The page text is set in three base-class steps.
 * PrepairPhrasesDictionary registers the phrase keys, ObtainText copies the looked-up phrases into
 * the string fields, and UpdateUIText writes those fields onto the controls. LoadData and each
 * newly checked button call the base UpdateMoveNextState, so the base re-evaluates the page
 * whenever the choice shown changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard
{
    /// <summary>
    /// The wizard's first page: the user picks one of the three flows. Picking one reports the
    /// details as entered, so the controller points Next at that flow.
    /// </summary>
    internal class MainMenu : PageView
    {
        /// <summary>
        /// The values follow the radio buttons from top to bottom, and SelectetedOption maps each
        /// button to one of them.
        /// </summary>
        internal enum Senarios { PeerToPeer, LocalNetwork, ChangeIP }

        private RadioButton optPeerToPeer;
        private RadioButton optLocalNetwork;
        private RadioButton optChangeIP;
        private Label lblAdminWarning;
        private string OPTION_ONE, OPTION_TWO, OPTION_THREE, ADMIN_WARNING;

        public MainMenu(WizardController controller)
            : base(controller)
        {
            InitializeComponent();
        }

        internal Senarios SelectetedOption
        {
            // ChangeIP is tested first, then LocalNetwork, and anything else counts as PeerToPeer.
            // If no button were checked, PeerToPeer would still be reported.
            get { return optChangeIP.Checked ? Senarios.ChangeIP : optLocalNetwork.Checked ? Senarios.LocalNetwork : Senarios.PeerToPeer; }
        }

        protected override void PrepairPhrasesDictionary()
        {
            base.PrepairPhrasesDictionary();
            _phrases.Add(ScreenPhrases.WIZARD_MAIN_MENU_TITLE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_MAIN_MENU_OPTION_ONE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_MAIN_MENU_OPTION_TWO, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_MAIN_MENU_OPTION_THREE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_ADMIN_WARNING_TEXT, string.Empty);
        }

        protected override void ObtainText()
        {
            base.ObtainText();
            TITLE = _phrases[ScreenPhrases.WIZARD_MAIN_MENU_TITLE];
            OPTION_ONE = _phrases[ScreenPhrases.WIZARD_MAIN_MENU_OPTION_ONE];
            OPTION_TWO = _phrases[ScreenPhrases.WIZARD_MAIN_MENU_OPTION_TWO];
            OPTION_THREE = _phrases[ScreenPhrases.WIZARD_MAIN_MENU_OPTION_THREE];
            ADMIN_WARNING = _phrases[ScreenPhrases.WIZARD_ADMIN_WARNING_TEXT];
        }

        protected override void UpdateUIText()
        {
            base.UpdateUIText();
            optPeerToPeer.Text = OPTION_ONE;
            optLocalNetwork.Text = OPTION_TWO;
            optChangeIP.Text = OPTION_THREE;
            lblAdminWarning.Text = ADMIN_WARNING;
        }

        /// <summary>
        /// Reports the option still checked from an earlier run, so Next follows the choice shown.
        /// </summary>
        internal override void LoadData()
        {
            UpdateMoveNextState();
        }

        private void OnOptionChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on the button losing its check as well as on the one gaining
            // it. Acting only on the checked sender makes one switch give one update, not two.
            if (((RadioButton)sender).Checked)
                UpdateMoveNextState();
        }

        /// <summary>
        /// The three buttons share the page as their parent, so WinForms lets only one of them be
        /// checked. PeerToPeer starts checked, and the "# option" texts stay until UpdateUIText
        /// replaces them.
        /// </summary>
        private void InitializeComponent()
        {
            optPeerToPeer = new RadioButton { Name = "optPeerToPeer", Text = "# option one", Location = new Point(24, 24), Size = new Size(300, 24), Checked = true };
            optLocalNetwork = new RadioButton { Name = "optLocalNetwork", Text = "# option two", Location = new Point(24, 56), Size = new Size(300, 24) };
            optChangeIP = new RadioButton { Name = "optChangeIP", Text = "# option three", Location = new Point(24, 88), Size = new Size(300, 24) };
            lblAdminWarning = new Label { Name = "lblAdminWarning", Text = "", Location = new Point(24, 128), Size = new Size(300, 60) };
            optPeerToPeer.CheckedChanged += OnOptionChanged;
            optLocalNetwork.CheckedChanged += OnOptionChanged;
            optChangeIP.CheckedChanged += OnOptionChanged;
            Controls.AddRange(new Control[] { optPeerToPeer, optLocalNetwork, optChangeIP, lblAdminWarning });
            Name = "MainMenu";
        }
    }
}
