/*
 * Builds a title bar with a bold caption that fills the space left over and two fixed-width
 * buttons docked on the right. Each button's click is passed on as the control's own
 * PrintButtonPressed or ExitButtonPressed event, and ToolbarEnabled switches both buttons on or
 * off together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Brinetra.ThreeG.Runtime.Portal.Common;

namespace Brinetra.ThreeG.Runtime.Portal
{
    /// <summary>
    /// The host's default title bar (used when no TitleBarAssembly is configured): the header
    /// caption with a print button and an exit button; the toolbar (both buttons) can be disabled.
    /// </summary>
    public class StandardHeaderControl : UserControl, IHeaderControl
    {
        private readonly Label _lblCaption;
        private readonly Button _btnPrint;
        private readonly Button _btnExit;

        public event EventHandler PrintButtonPressed;

        public event EventHandler ExitButtonPressed;

        public StandardHeaderControl()
        {
            BackColor = Color.White;

            _lblCaption = new Label();
            _lblCaption.Dock = DockStyle.Fill;
            _lblCaption.TextAlign = ContentAlignment.MiddleLeft;
            _lblCaption.Font = new Font(FontFamily.GenericSansSerif, 16F, FontStyle.Bold);

            _btnPrint = new Button();
            _btnPrint.Text = "Print";
            _btnPrint.Dock = DockStyle.Right;
            _btnPrint.Width = 90;
            // Subscribers see the header control as the sender, not the button; with no
            // subscribers, a click does nothing.
            _btnPrint.Click += (sender, e) => { if (PrintButtonPressed != null) PrintButtonPressed(this, e); };

            _btnExit = new Button();
            _btnExit.Text = "Exit";
            _btnExit.Dock = DockStyle.Right;
            _btnExit.Width = 90;
            _btnExit.Click += (sender, e) => { if (ExitButtonPressed != null) ExitButtonPressed(this, e); };

            // The Fill label is added first so that it gets whatever width the buttons leave.
            // Exit, added last, docks at the far right, with Print to its left.
            Controls.Add(_lblCaption);
            Controls.Add(_btnPrint);
            Controls.Add(_btnExit);
        }

        public string HeaderCaption
        {
            get { return _lblCaption.Text; }
            set { _lblCaption.Text = value; }
        }

        public bool ToolbarEnabled
        {
            // There is no getter, so callers cannot read back whether the buttons are enabled.
            set
            {
                _btnPrint.Enabled = value;
                _btnExit.Enabled = value;
            }
        }
    }
}
