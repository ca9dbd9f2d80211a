using System;
using System.Windows.Forms;

namespace Brinetra.ThreeG.Runtime.Portal
{
    /// <summary>
    /// Shows the release notes document (ReleaseNotes.pdf) in a browser pane with one button
    /// that closes the window; the hosts open it modally on the first run.
    /// </summary>
    public class ReleaseNotes : Form
    {
        private readonly WebBrowser _browser;
        private readonly Button _btnClose;

        public ReleaseNotes(Uri releaseNotes)
            : this(releaseNotes, "Close", "Release Notes")
        {
        }

        public ReleaseNotes(Uri releaseNotes, string closeButtonText, string title)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new System.Drawing.Size(800, 600);

            _btnClose = new Button();
            _btnClose.Text = closeButtonText;
            _btnClose.Dock = DockStyle.Bottom;
            _btnClose.Height = 40;
            _btnClose.DialogResult = DialogResult.OK;

            _browser = new WebBrowser();
            _browser.Dock = DockStyle.Fill;

            Controls.Add(_browser);
            Controls.Add(_btnClose);
            AcceptButton = _btnClose;

            _browser.Url = releaseNotes;
        }
    }
}
