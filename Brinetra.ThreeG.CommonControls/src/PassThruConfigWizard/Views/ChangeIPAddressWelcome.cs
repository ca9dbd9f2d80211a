/*
 * Opening page of the change-IP-address flow. It registers its body and title phrase keys with
 * empty defaults and copies their values into TITLE and BODY when text is obtained. On a UI text
 * update it writes BODY over the designer placeholder in the caption label. Each step runs the
 * base version first.
 */
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    internal partial class ChangeIPAddressWelcome : PageView
    {
        private string BODY;

        public ChangeIPAddressWelcome(WizardController controller)
            : base(controller)
        {
            InitializeComponent();                      
        }

        protected override void PrepairPhrasesDictionary()
        {
            base.PrepairPhrasesDictionary();

            _phrases.Add(ScreenPhrases.WIZARD_CHANGE_IP_ADDRESS_WELCOME_BODY, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_CHANGE_IP_ADDRESS_WELCOME_TITLE, string.Empty);
        }

        protected override void ObtainText()
        {
            base.ObtainText();

            this.TITLE = _phrases[ScreenPhrases.WIZARD_CHANGE_IP_ADDRESS_WELCOME_TITLE];
            this.BODY = _phrases[ScreenPhrases.WIZARD_CHANGE_IP_ADDRESS_WELCOME_BODY];
        }

        protected override void UpdateUIText()
        {
            base.UpdateUIText();
            // BODY holds whatever ObtainText last read, or null before that.
            lblCaption.Text = this.BODY;
        }


     }
}
