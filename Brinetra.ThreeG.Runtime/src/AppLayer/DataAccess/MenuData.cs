using System;
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class MenuData
    {
        public MenuData(Guid id, string mnemonic)
        {
            this.Id = id;
            this.Mnemonic = mnemonic;

            if (mnemonic.StartsWith("MENU_LIST"))
            {
                // "MENU_LIST_ENGINE" becomes "MENU_ENGINE", because Remove(4, 5) drops "_LIST". A
                // null mnemonic throws.
                this.TitleText = new TextData(Guid.Empty, mnemonic.Remove(4, 5));
            }
            else
            {
                this.TitleText = new TextData(Guid.Empty, mnemonic);
            }
        }

        public Guid Id = Guid.Empty;                 // id of menu item
        public string Mnemonic;             // text mnemonic for menu (may be in other language dbs)
        public TextData TitleText = new TextData();         // ID and mnemonic for item name
        public TextData HelpText = new TextData();         // etxt ID and mnemonic for help description
    }
}
