/*
 * Opening page of the advanced VCI configuration flow. It adds body and title phrase keys with
 * empty defaults, reads their values into TITLE and BODY when text is obtained, and puts BODY into
 * the caption label when UI text is updated. The designer text "# caption #" stays visible until
 * UpdateUIText replaces it.
 */
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    internal partial class AdvancedVciConfigWelcome : PageView
    {
        private string BODY;


        public AdvancedVciConfigWelcome(WizardController controller)
            : base(controller)
        {
            InitializeComponent();
                                  
        }

        protected override void PrepairPhrasesDictionary()
        {
            
            base.PrepairPhrasesDictionary();

            _phrases.Add(ScreenPhrases.WIZARD_ADVANCED_VCI_CONFIG_WELCOME_BODY, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_ADVANCED_VCI_CONFIG_WELCOME_TITLE, string.Empty);
        }


        protected override void ObtainText()
        {
            base.ObtainText();

            this.TITLE = _phrases[ScreenPhrases.WIZARD_ADVANCED_VCI_CONFIG_WELCOME_TITLE];
            this.BODY = _phrases[ScreenPhrases.WIZARD_ADVANCED_VCI_CONFIG_WELCOME_BODY];
        }



        protected override void UpdateUIText()
        {
            base.UpdateUIText();
            // BODY is null if ObtainText has not yet run.
            lblCaption.Text = this.BODY;
        }
    
   }
}
