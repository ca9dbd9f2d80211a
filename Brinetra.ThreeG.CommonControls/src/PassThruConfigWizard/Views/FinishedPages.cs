/*
 * Two closing wizard pages built on PageView, each a single label filling the page. Each page
 * registers its phrase keys with empty values in PrepairPhrasesDictionary and reads them back in
 * ObtainText, so a key must be registered before it is read. The peer-to-peer page puts its body
 * text into the label when the UI text is updated. The change-IP page builds its label in LoadData
 * from the phrases and the address held in the controller's data.
 */
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    /// <summary>
    /// Last page of the peer-to-peer flow: the PC's network card now has the address for the VCI.
    /// </summary>
    internal class PeerToPeerFinished : PageView
    {
        private Label lblCaption;
        /// <summary>
        /// Holds the body phrase between ObtainText and UpdateUIText.
        /// </summary>
        private string BODY;

        public PeerToPeerFinished(WizardController controller)
            : base(controller)
        {
            lblCaption = new Label { Name = "lblCaption", Dock = DockStyle.Fill, Padding = new Padding(24), TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            Controls.Add(lblCaption);
        }

        protected override void PrepairPhrasesDictionary()
        {
            base.PrepairPhrasesDictionary();
            _phrases.Add(ScreenPhrases.WIZARD_PEER_TO_PEER_FINISH_TITLE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_PEER_TO_PEER_FINISH_BODY, string.Empty);
        }

        protected override void ObtainText()
        {
            base.ObtainText();
            // TITLE is a base-class member, set here from this page's own phrase.
            TITLE = _phrases[ScreenPhrases.WIZARD_PEER_TO_PEER_FINISH_TITLE];
            BODY = _phrases[ScreenPhrases.WIZARD_PEER_TO_PEER_FINISH_BODY];
        }

        protected override void UpdateUIText()
        {
            base.UpdateUIText();
            lblCaption.Text = BODY;
        }
    }

    /// <summary>
    /// Last page of the change-IP flow: tells the user the VCI's new address, which the settings
    /// page wrote to the VCI and to the registry.
    /// </summary>
    internal class ChangeIPAddressFinished : PageView
    {
        private Label lblCaption;
        /// <summary>
        /// Phrases read in ObtainText and used only when LoadData builds the label.
        /// </summary>
        private string INSTRUCTIONS, CHANGE_VCI_SETTING;

        public ChangeIPAddressFinished(WizardController controller)
            : base(controller)
        {
            lblCaption = new Label { Name = "lblCaption", Dock = DockStyle.Fill, Padding = new Padding(24), TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            Controls.Add(lblCaption);
        }

        protected override void PrepairPhrasesDictionary()
        {
            base.PrepairPhrasesDictionary();
            _phrases.Add(ScreenPhrases.WIZARD_CHANGE_IP_ADDRESS_FINISH_TITLE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_CHANGE_IP_ADDRESS_FINISH_INSTRUCTIONS, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_CHANGE_IP_ADDRESS_FINISH_CHANGE_VCI_SETTING, string.Empty);
        }

        protected override void ObtainText()
        {
            base.ObtainText();
            TITLE = _phrases[ScreenPhrases.WIZARD_CHANGE_IP_ADDRESS_FINISH_TITLE];
            INSTRUCTIONS = _phrases[ScreenPhrases.WIZARD_CHANGE_IP_ADDRESS_FINISH_INSTRUCTIONS];
            CHANGE_VCI_SETTING = _phrases[ScreenPhrases.WIZARD_CHANGE_IP_ADDRESS_FINISH_CHANGE_VCI_SETTING];
        }

        internal override void LoadData()
        {
            // Built here rather than in UpdateUIText because it needs Controller.Data.IPAddress.
            // The instructions go on the first line, then the setting phrase, a space and the
            // address.
            lblCaption.Text = string.Format("{0}\n{1} {2}", INSTRUCTIONS, CHANGE_VCI_SETTING, Controller.Data.IPAddress);
        }
    }
}
