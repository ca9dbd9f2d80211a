using System;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;

namespace Brinetra.ThreeG.Runtime.Portal.ProductionLineHost
{
    public partial class ExpandingForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Covers the owner below its header panel with the same left and width. For example, an
        /// owner at top 100 and height 800 with a 60-pixel header gives top 160 and height 740.
        /// </summary>
        public ExpandingForm(ProductionLineHostForm owner)
        {
            InitializeComponent();

            // Calculate the size original size.
            originalSize = new System.Drawing.Rectangle(owner.Left, owner.Top + owner.pnlHeaderContainer.Height, owner.Width, owner.Height - owner.pnlHeaderContainer.Height);

            this.SetBounds(originalSize.Left, originalSize.Top, originalSize.Width, originalSize.Height);

            _ProductionLineHostForm = owner;
        }

        /// <summary>
        /// Initialises the error form WebBorwser object.
        /// </summary>
        /// <param name="browserUri">The Temp HTML/URI containing the error message.</param>
        /// <param name="errorEventData"> The ErroreventData </param>
        /// <returns></returns>
        public bool InitialiseErrorForm(System.Uri browserUri, ErrorEventData errorEventData)
        {
            this._errorEventData = errorEventData;
            _uri = browserUri;
            wbBrwsrDisplay.Url = browserUri;
            return true;
        }

        /// <summary>
        /// Hides the Retry button
        /// </summary>
        public void HideRetryButton()
        {
            btnRetry.Visible = false;
        }

        /// <summary>
        /// Shows the Retry button
        /// </summary>
        public void ShowRetryButton()
        {
            btnRetry.Visible = true;
        }

        private void ExpandingForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Before the form is closed, le the host form process any messages.  This ensures the forms are closed in the correct order.
            System.Windows.Forms.Application.DoEvents();
        }

        private void wbBrwsrDisplay_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // Escape closes without writing a return status, so ErrorReturnStatus keeps its
            // previous value.
            if(e.KeyData== System.Windows.Forms.Keys.Escape)
                this.Close();
        }

       
        private void btnStop_Click(object sender, EventArgs e)
        {
            // The caller reads this status from the shared ErrorEventData after the form closes.
            // InitialiseErrorForm must run first, or this throws NullReferenceException.
            _errorEventData.ErrorReturnStatus = ErrorHandlingReturnStatus.CLOSE_CONTEXT_BROWSER;
            this.Close();
        }

       
        private void btnRetry_Click(object sender, EventArgs e)
        {
            _errorEventData.ErrorReturnStatus = ErrorHandlingReturnStatus.RETRY;
            this.Close();
        }

        private void ExpandingForm_Load(object sender, EventArgs e)
        {
            // set the height to zero so we can slide down
            this.Height = 0;

            // Starts with zero height on the bottom edge of that area, so Shown can grow it upward
            // while the bottom stays fixed.
            this.Top = originalSize.Top + originalSize.Height;
        }

        private void ExpandingForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Shrinks toward the bottom until the height is at most steps. For example, 740 takes
            // 73 passes and closes at 10 pixels.
            for (int i = this.Height; i > steps; i = i - steps)
            {
                this.SuspendLayout();
                _ProductionLineHostForm.SuspendLayout();
                this.SetBounds(this.Left, this.Top + steps, this.Width, this.Height - steps);
                _ProductionLineHostForm.ResumeLayout();
                this.ResumeLayout();
                System.Windows.Forms.Application.DoEvents();
            }
            // Set only after the slide, so idle means the panel has finished leaving.
            this.ErrorFormStatus = ErrorFormState.idle;
        }

        private void ExpandingForm_Shown(object sender, EventArgs e)
        {
            // Set before the animation, so the status already reads displayed while the form
            // slides.
            this.ErrorFormStatus = ErrorFormState.displayed;

            // Each pass raises the top and adds height by steps, and DoEvents repaints it. With
            // height 745 and steps 10, the loop adds 740, and the assignments below add the last
            // 5.
            for (int i = steps; i<=originalSize.Height;i+=steps)
            {
                this.SuspendLayout();
                _ProductionLineHostForm.SuspendLayout();
                this.SetBounds(this.Left, this.Top - steps, this.Width, this.Height + steps);
                _ProductionLineHostForm.ResumeLayout();
                this.ResumeLayout();
                System.Windows.Forms.Application.DoEvents();
            }
            // make sure at end we are always correct size.
            this.Top = originalSize.Top;
            this.Height = originalSize.Height;
        }


    }
}
