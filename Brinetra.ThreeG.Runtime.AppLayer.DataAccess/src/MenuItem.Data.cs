/*
 * Holds one menu item's identifier, mnemonic, texts, display order and linked identifiers as plain
 * public fields.
 */
using System;
using System.Data.SqlServerCe;

using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class MenuItemData
    {
        public Guid Id = Guid.Empty;
        public string Mnemonic;
        /// <summary>
        /// Unlike MenuData's texts, these two start null.
        /// </summary>
        public TextData ItemText;
        public TextData HelpText;
        /// <summary>
        /// Starts at -1 until a caller assigns an order.
        /// </summary>
        public int DisplayOrder = -1;
        public Guid SubMenuId = Guid.Empty;
        public Guid ecuGroupId = Guid.Empty;
    }
}
