using System.Drawing;
using System.Windows.Forms;

namespace Brinetra.ThreeG.Runtime.Portal
{
    /// <summary>
    /// Tells the user about an exception nothing else handled and lets them choose: close the
    /// program (the dialog returns Abort, and the host closes its main form) or carry on
    /// (Ignore), for instance to save their work first.
    /// </summary>
    public class UnhandledExceptionForm : Form
    {
        private readonly TextBox _txtDetails;

        public UnhandledExceptionForm()
        {
            Text = "Techcentre";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(600, 360);

            Label lblMessage = new Label();
            lblMessage.Text = "An unexpected error has occurred. Close the application, or continue to save your work first.";
            lblMessage.Dock = DockStyle.Top;
            lblMessage.Height = 40;

            _txtDetails = new TextBox();
            _txtDetails.Multiline = true;
            _txtDetails.ReadOnly = true;
            _txtDetails.ScrollBars = ScrollBars.Both;
            _txtDetails.Dock = DockStyle.Fill;

            Button btnClose = new Button();
            btnClose.Text = "Close application";
            btnClose.DialogResult = DialogResult.Abort;
            btnClose.Size = new Size(140, 30);

            Button btnContinue = new Button();
            btnContinue.Text = "Continue";
            btnContinue.DialogResult = DialogResult.Ignore;
            btnContinue.Size = new Size(140, 30);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 40;
            buttons.Controls.Add(btnContinue);
            buttons.Controls.Add(btnClose);

            Controls.Add(_txtDetails);
            Controls.Add(lblMessage);
            Controls.Add(buttons);
            CancelButton = btnContinue;
        }

        /// <summary>
        /// The exception text shown in the dialog.
        /// </summary>
        public string DisplayText
        {
            get { return _txtDetails.Text; }
            set { _txtDetails.Text = value; }
        }
    }
}
