/*
 * Shows a stack of MenuItem3G as one list row whose text holds one '#'-separated field per stacked
 * item, instead of the ' | '-joined text of its base class; the stack itself is kept in Tag and in
 * the inherited field.
 */
using System.Collections.Generic;

using Brinetra.ThreeG.DataTypes;
using System.Text;

namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{
    class StackMenuGridItem : StackMenuItem
    {
        /// <summary>
        /// The base constructor already calls this override virtually, so the setter runs twice,
        /// and the second run rebuilds the same text.
        /// </summary>
        public StackMenuGridItem(Stack<MenuItem3G> stackMenuGridItemData)
            : base(stackMenuGridItemData)
        {
            StackMenuItemContainer = stackMenuGridItemData;

        }

        #region Stack Menu Item Container Overrides

        public override Stack<MenuItem3G> StackMenuItemContainer
        {
            get
            {
                return this.Tag as Stack<MenuItem3G>;
            }
            set
            {
                stackMenuItemData = value;
                StringBuilder sbText = new StringBuilder();
                char delimiter = '^';
                foreach (MenuItem3G menuItem in stackMenuItemData)
                {
                    // An item with neither a name nor an ECU name still gets a delimiter, so it
                    // leaves an empty field.
                    if (!string.IsNullOrEmpty(menuItem.MenuItemName))
                    {
                        sbText.Append(menuItem.MenuItemName);
                    }
                    else if (!string.IsNullOrEmpty(menuItem.ECUName))
                    {
                        sbText.Append(menuItem.ECUName);
                    }

                    // Runs on the whole builder before the delimiter is added, turning any '#'
                    // inside a name into a space so that '#' later marks only field breaks.
                    // Example: "A#B" then "C" gives "A B^C^", trimmed to "A B^C", then "A B#C".
                    sbText.Replace("#", " ");
                    sbText.Append(delimiter);
                }

                //Remove last delimiter
                if (sbText.Length > 0 && sbText[sbText.Length - 1].Equals(delimiter))
                {
                    sbText.Remove(sbText.Length - 1, 1);
                }

                ControlText = sbText.ToString().Replace(delimiter.ToString(), "#");

                this.Tag = value;
            }
        }

        #endregion
    }
}
