/*
 * Turns a Stack<MenuItem3G> into one selectable text row. The stack is kept in Tag and in the
 * protected field, and the row text joins each item's name, or its ECU name when the name is
 * empty, with " | ". The setter is virtual so StackMenuGridItem can build different text from the
 * same data. HeaderItem treats the row as a header only when every stacked item is one, and
 * StackMenuItem3GEventArgs hands the stack back to event subscribers.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using System.Text;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{
    public class StackMenuItem : TextListItem
    {
        protected Stack<MenuItem3G> stackMenuItemData;
        private System.ComponentModel.IContainer components;
        string itemText = "";

        #region Constructors
        public StackMenuItem(Stack<MenuItem3G> stackMenuItemData)
            : base("")
        {
            StackMenuItemContainer = stackMenuItemData;
        }
        #endregion

        #region Stack Menu Item Container

        public virtual Stack<MenuItem3G> StackMenuItemContainer
        {
            get
            {
                return this.Tag as Stack<MenuItem3G>;
            }
            set
            {
                stackMenuItemData = value;
                StringBuilder sbText = new StringBuilder();
                // A stack enumerates from its top, so the item pushed last is shown first.
                // Example: pushing "Y" and then "X#1" gives "X#1 | Y", which becomes "X 1 | Y"
                // after the replacement below. The separator is added only after existing text, so
                // an unnamed item adds nothing at the front.
                foreach (MenuItem3G menuItem in stackMenuItemData)
                {
                    if (sbText.Length > 0)
                    {
                        sbText.Append(" | ");
                    }
                    if (!string.IsNullOrEmpty(menuItem.MenuItemName))
                    {
                        sbText.Append(menuItem.MenuItemName);
                    }
                    else if (!string.IsNullOrEmpty(menuItem.ECUName))
                    {
                        sbText.Append(menuItem.ECUName);
                    }
                }

                ControlText = sbText.ToString().Replace("#", " ");

                this.Tag = value;
            }
        }

        #endregion

        #region Method Overrides
        public override string ToString()
        {
            return itemText;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns false at the first item that is not a header; an empty stack yields true.
        /// </summary>
        public override bool HeaderItem
        {
            get
            {
                bool headerItem = true;

                foreach (MenuItem3G mi in this.StackMenuItemContainer)
                {
                    if (!mi.HeaderItem)
                    {
                        return false;
                    }
                }
                //If gets to here i.e. all menu items in stack are 
                //headers then return true
                return headerItem;
            }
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
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion

    }

    public class StackMenuItem3GEventArgs : System.EventArgs
    {
        private StackMenuItem _menuItem = null;

        public StackMenuItem3GEventArgs(StackMenuItem menuItem)
        {
            _menuItem = menuItem;
        }

        /// <summary>
        /// Reads Tag through the row on each access, so it reflects whatever stack the row holds at
        /// that moment.
        /// </summary>
        public Stack<MenuItem3G> StackData
        {
            get { return _menuItem.StackMenuItemContainer; }
        }
    }
}
