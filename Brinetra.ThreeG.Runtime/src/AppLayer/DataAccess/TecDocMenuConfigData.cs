/*
 * Holds one TecDoc menu heading as a mnemonic, text, level and display group. New entries start
 * empty, at level zero and visible.
 */
using System;
using System.Windows.Forms;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    ///<summary> 
    /// TecDoc Menu Level and Heading specification 
    ///</summary>
    public class TecDocMenuConfigData
    {
        public string HeaderMnemonic = String.Empty;
        public string HeaderText = String.Empty;
        public int Level = 0;
        public int DisplayGroup = 0;
        public bool Visible = true;
    }
}
