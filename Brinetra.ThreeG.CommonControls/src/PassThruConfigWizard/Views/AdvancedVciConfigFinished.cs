/*
 * Final page of the advanced VCI configuration flow. It registers a title phrase key and a body
 * phrase key with empty defaults, and copies their current values into TITLE and BODY when text is
 * obtained. It then shows BODY in the docked caption label when the UI text is updated. Each
 * override calls its base first, so these keys are added alongside whatever the base registers.
 */
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    internal partial class AdvancedVciConfigFinished : PageView
    {
        private string BODY;

        public AdvancedVciConfigFinished(WizardController controller)
            : base(controller)
        {
            InitializeComponent();                      
        }

        protected override void PrepairPhrasesDictionary()
        {
            base.PrepairPhrasesDictionary();

            _phrases.Add(ScreenPhrases.WIZARD_ADVANCED_VCI_CONFIG_FINISH_TITLE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_ADVANCED_VCI_CONFIG_FINISH_BODY, string.Empty);
        }


        protected override void ObtainText()
        {
            base.ObtainText();

            this.TITLE = _phrases[ScreenPhrases.WIZARD_ADVANCED_VCI_CONFIG_FINISH_TITLE];
            // BODY stays null until this runs, and UpdateUIText shows whatever value this last
            // read.
            BODY = _phrases[ScreenPhrases.WIZARD_ADVANCED_VCI_CONFIG_FINISH_BODY];
        }


        protected override void UpdateUIText()
        {
            base.UpdateUIText();
            lblCaption.Text = BODY;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Whether components should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, and only if it was created; the
            // base call then releases the control itself.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
