/*
 * Extends the text list so it can take MenuItem3G data directly. Single items and list entries
 * become ThreeGMenuItem rows, a whole stack becomes one StackMenuGridItem row, and each Add
 * redraws once it has finished. Filter hides rows by a text match instead of removing them, so an
 * empty filter brings every row back.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using System;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{


    public class ThreeGListControlMenuItem : ThreeGListControlText
    {
        private System.ComponentModel.IContainer components;

        public ThreeGListControlMenuItem()
        { }

        /// <summary>
        /// new hides the inherited Add for these argument types; the inner this.Add call passes a
        /// row control and so binds to the inherited overload.
        /// </summary>
        public new void Add(MenuItem3G menuItem)
        {
            this.Add(new ThreeGMenuItem(menuItem));
            RedrawControl();
        }

        /// <summary>
        /// Redraws once after the whole list rather than after each item; an empty list still
        /// causes one redraw.
        /// </summary>
        public new void Add(List<MenuItem3G> ItemsToAdd)
        {
            foreach (MenuItem3G menuItem in ItemsToAdd)
            {
                this.Add(new ThreeGMenuItem(menuItem));
            }

            RedrawControl();
        }

        public new void Add(Stack<MenuItem3G> ItemToAdd)
        {
            this.Add(new StackMenuGridItem(ItemToAdd));
            RedrawControl();
        }

        public void Filter(string filterText)
        {
            this.SuspendLayout();

            // Any non-empty text filters the rows; an empty string takes the else branch and makes
            // every text row visible again.
            if (filterText != string.Empty)
            {
                foreach (var control in ItemsForMenu)
                {
                    if (control is TextListItem)
                    {
                        TextListItem item = control as TextListItem;

                        // Header rows stay visible whatever their text; for a stack row HeaderItem
                        // is true only when all of its items are headers.
                        item.Visible = ContainsCaseInsensitive(item.Text, filterText) || item.HeaderItem;
                    }
                }
            }
            else
            {
                foreach (var control in ItemsForMenu)
                {
                    if (control is TextListItem)
                    {
                        var item = control as TextListItem;

                        item.Visible = true;
                    }
                }
            }

            RedrawControl();
            this.ResumeLayout();
        }


        /// <summary>
        /// Uses the current culture's case-insensitive comparison; for example, source "Engine ECU"
        /// and value "ecu" match at index 7, so this returns true.
        /// </summary>
        private bool ContainsCaseInsensitive(string source, string value)
        {
            // we take a return on the IndexOf call to see if we have a match
           
            if(source.IndexOf(value, StringComparison.CurrentCultureIgnoreCase) != -1)
            {
              return true;
            }

            return false;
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
