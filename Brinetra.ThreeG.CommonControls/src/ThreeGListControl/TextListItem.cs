/*
 * A list row that shows plain text, adding a Text property over the text kept by its base row.
 */
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{
    public class TextListItem : BaseListItem
    {
        private System.ComponentModel.IContainer components;

         //Constructors
        public TextListItem(string Text)
            : base(Text)
        {
        }       

        /// <summary>
        /// Alias for the inherited ControlText: the same text that the MenuItem3G and stack rows
        /// write and that Filter matches against.
        /// </summary>
        public string Text
        {
            get { return ControlText; }
            set { ControlText = value; }
        }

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
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
        }

        #endregion
    }
}
