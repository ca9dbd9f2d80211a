/*
 * Pairs a menu type Mnemonic with a TypeText that starts as a new TextData.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class MenuTypeData
    {        
        public string Mnemonic;
        public TextData TypeText = new TextData();

    }
}
