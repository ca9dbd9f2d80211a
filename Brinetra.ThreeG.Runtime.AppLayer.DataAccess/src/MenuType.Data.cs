/*
 * Holds a menu type's mnemonic and display text, which starts non-null as a new TextData.
 */
using System.Data.SqlServerCe;

using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class MenuTypeData
    {
        public string Mnemonic;

        public TextData TypeText = new TextData();
    }
}
