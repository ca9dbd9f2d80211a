/*
 * Holds one menu's identifier, mnemonic, and title and help texts as public fields with no
 * behaviour.
 */
using System;
using System.Data.SqlServerCe;

using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class MenuData
    {
        public Guid Id = Guid.Empty;
        public string Mnemonic;

        /// <summary>
        /// Both texts start as new instances rather than null.
        /// </summary>
        public TextData TitleText = new TextData();
        public TextData HelpText = new TextData();
    }
}
