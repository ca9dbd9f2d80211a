/*
 * A Krypton text box that shows LabelText as a gray italic placeholder while empty. Entering the
 * box removes the placeholder and switches to the regular black input style, with password masking
 * when IsPassword is set. Leaving it empty calls Clear to put the placeholder back. The Text
 * override applies the input style to any value other than the label, and OnTextChanged keeps the
 * placeholder itself from raising TextChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Brinetra.ThreeG.CommonControls
{
    public class LabeledTextBox : KryptonTextBox
    {
        /// <summary>
        /// Placeholder font; the constructor sets the regular Font used for typed text separately.
        /// </summary>
        private Font labelFont = new Font("Verdana", 9, FontStyle.Italic);
        private string labelText = System.String.Empty;
        private bool isPassword;
        public Font LabelFont { get { return labelFont; } set { labelFont = value; } }
        public bool IsPassword { get { return isPassword; } set { isPassword = value; } }
        /// <summary>
        /// Setting the label also writes it into Text, showing it in the box.
        /// </summary>
        public string LabelText { get { return labelText; } set { labelText = value; Text = labelText; } }

        public LabeledTextBox()
        {
            InitializeComponent();

            Font = new Font("Verdana", 9, FontStyle.Regular);
            StateCommon.Content.Color1 = Color.DarkGray;
            StateCommon.Content.Padding = new Padding(3);
            // Starts in placeholder style: gray text in the italic label font.
            StateCommon.Content.Font = labelFont;
        }

        #region Overrides

        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);
            // Only a box still showing the placeholder is emptied; typed text is kept when focus
            // returns.
            if (Text == labelText)
            {
                Text = System.String.Empty;
                if (isPassword)
                    UseSystemPasswordChar = true;
                StateCommon.Content.Font = Font;
                StateCommon.Content.Color1 = Color.Black;
            }
        }

        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            // Clear restores the placeholder and its gray style and drops masking so the label is
            // readable.
            if (Text == System.String.Empty) Clear();
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            // Writing the placeholder does not raise TextChanged, so handlers see only real input.
            if (Text != labelText)
            {
                base.OnTextChanged(e);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape empties the box and the key is swallowed; the Text setter switches to input
            // style, and the placeholder returns on leave.
            if (e.KeyCode == Keys.Escape)
            {
                Text = System.String.Empty;
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        // START Hack to stop Toolkit clearing my password char poperty
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Every value other than the placeholder, including text set from code, sets
                // masking and the input style again on each write.
                if (value != labelText)
                {
                    if (isPassword)
                        UseSystemPasswordChar = true;
                    StateCommon.Content.Font = Font;
                    StateCommon.Content.Color1 = Color.Black;
                }
                base.Text = value;
            }
        }
        
        // END Hack

        #endregion

        #region Methods

        public void Clear()
        {
            // Text is set first: since it equals the label, the setter skips the input style, and
            // the lines below then apply the placeholder style.
            Text = labelText;
            UseSystemPasswordChar = false;
            StateCommon.Content.Font = labelFont;
            StateCommon.Content.Color1 = Color.DarkGray;
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LabeledTextBox
            // 
            this.Name = "LabeledTextBox";
            this.Size = new System.Drawing.Size(327, 25);
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
    }
}
