/*
 * Builds a modal message form from a message, a title, a MessageBoxButtons choice and an icon.
 * ResultsFor turns the buttons choice into DialogResult values in display order, and IconFor turns
 * the icon into a bitmap. The constructor lays out a picture, a label and a right-to-left button
 * bar. It sets each button's DialogResult, so a press closes the form with that result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls
{
    /// <summary>
    /// The icon an OmiMessageBox shows; the values are those of MessageBoxIcon.
    /// </summary>
    public enum OmiMessageBoxIcon
    {
        None = MessageBoxIcon.None,
        Error = MessageBoxIcon.Error,
        Question = MessageBoxIcon.Question,
        Warning = MessageBoxIcon.Warning,
        Information = MessageBoxIcon.Information,
        /// <summary>
        /// Asterisk has the same value as Information in MessageBoxIcon, so IconFor returns the
        /// information bitmap for it.
        /// </summary>
        Asterisk = MessageBoxIcon.Asterisk
    }

    /// <summary>
    /// The product's message box: a modal form with a message, an icon and the standard buttons,
    /// returning the DialogResult of the button pressed.
    /// </summary>
    public class OmiMessageBox : Form
    {
        public OmiMessageBox(string message, string title, MessageBoxButtons buttons, OmiMessageBoxIcon icon)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(400, 150);

            var picture = new PictureBox { Image = IconFor(icon), Location = new Point(16, 24), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.CenterImage };
            var label = new Label { Name = "lblMessage", Text = message, Location = new Point(64, 16), Size = new Size(320, 80) };
            var buttonBar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 44, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(8) };
            Controls.Add(picture);
            Controls.Add(label);
            Controls.Add(buttonBar);

            var results = ResultsFor(buttons);
            // Adding from the last result into a right-to-left bar puts results[0] leftmost.
            // YesNoCancel adds Cancel, No, Yes, which reads Yes, No, Cancel, with Yes as the Enter
            // button.
            for (int i = results.Length - 1; i >= 0; i--)
            {
                var button = new Button { Text = results[i].ToString(), DialogResult = results[i] };
                buttonBar.Controls.Add(button);
                if (i == 0) AcceptButton = button;
            }
            // Controls[0] is the first button added, which is the last result, so Escape gives
            // Cancel for YesNoCancel. With OK alone, Escape and Enter both give OK.
            CancelButton = (IButtonControl)buttonBar.Controls[0];
        }

        private static DialogResult[] ResultsFor(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                // OK, and any other value, gets a single OK button.
                default: return new[] { DialogResult.OK };
            }
        }

        private static Image IconFor(OmiMessageBoxIcon icon)
        {
            switch (icon)
            {
                case OmiMessageBoxIcon.Error: return SystemIcons.Error.ToBitmap();
                case OmiMessageBoxIcon.Question: return SystemIcons.Question.ToBitmap();
                case OmiMessageBoxIcon.Warning: return SystemIcons.Warning.ToBitmap();
                case OmiMessageBoxIcon.Information: return SystemIcons.Information.ToBitmap();
                // None gets no image, which leaves the picture box empty.
                default: return null;
            }
        }
    }
}
