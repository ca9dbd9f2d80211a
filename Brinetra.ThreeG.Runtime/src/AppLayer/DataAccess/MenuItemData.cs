using System;
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class MenuItemData
    {
        public string mnemonic;
        public TextData ItemText;
        public TextData HelpText;
        /// <summary>
        /// The parameterless constructor leaves ItemText and HelpText null.
        /// </summary>
        public int Protocols { get; set; }
        public int PhysicalLayers { get; set; }
        public bool isSystemSelection;
                
        public MenuItemData()
        {
        }

        public MenuItemData(bool systemSelectionItem)
        {
            this.isSystemSelection = systemSelectionItem;            
        }

        public MenuItemData(string mnemonic)
        {            
            this.Mnemonic = mnemonic;
        }

        public string Mnemonic
        {
            get { return mnemonic; }
            set
            {
                // if the menu references another list
                if (value.StartsWith("MENU_ITEM_"))
                {
                    // remove "ITEM_"
                    this.mnemonic = string.Format("MENU_{0}", value.Substring(10));
                }
                else
                {
                    this.mnemonic = value;
                }

                // Construct the ItemText of this menu so that we can save it in
                // the history for tracking in asbuilt log
                this.ItemText = new TextData();
                // Every assignment replaces ItemText, dropping any id or text it held before.
                this.ItemText.Mnemonic = this.mnemonic;
            }
        }

        public Guid Id = Guid.Empty;                 // id of the menu item
        public int DisplayOrder = -1;                // the order in which this menu or menu item should be displayed
        public Guid SubMenuId = Guid.Empty;          // id of sub-menu pointed to by this item (if any)
        public Guid ecuGroupId = Guid.Empty;         // group of ECUs
        public Guid menuListId = Guid.Empty;         // menu system that contains this item
    }
}
