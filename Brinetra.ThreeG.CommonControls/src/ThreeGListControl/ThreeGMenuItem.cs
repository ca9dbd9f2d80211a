/*
 * Wraps one MenuItem3G as a text row. The item's ToString gives the row text, and the item is kept
 * both in Tag, which the list's event handlers read, and in a private field that HeaderItem and
 * ToString use.
 */
using Brinetra.ThreeG.DataTypes;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{
    public class ThreeGMenuItem : TextListItem
    {
        MenuItem3G _menuItem3G;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// menuItem.ToString() is evaluated for the base call, so a null item throws before the
        /// setter runs.
        /// </summary>
        public ThreeGMenuItem(MenuItem3G menuItem)
            : base(menuItem.ToString())
        {
            this.MenuItem3GContainer = menuItem;
        }

        public MenuItem3G MenuItem3GContainer
        {
            get
            {
                return this.Tag as MenuItem3G;
            }
            set
            {
                // The text is copied at the time of the set, so later changes to the item do not
                // reach the row text unless the item is assigned again.
                _menuItem3G = value;
                this.ControlText = value.ToString();
                this.Tag = value;
            }
        }

        public override bool HeaderItem
        {
            get
            {
                return this._menuItem3G.HeaderItem;
            }
        }

        public override string ToString()
        {
            return this._menuItem3G.ToString();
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
