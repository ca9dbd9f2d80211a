using System.Xml.Serialization;

namespace Brinetra.ThreeG.Utilities.Localisation
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class PhrasesPhrase
    {

        private PhrasesPhraseTranslation[] translationsField;

        private string mnemonicField;

        [System.Xml.Serialization.XmlArrayItemAttribute("Translation", IsNullable = false)]
        public PhrasesPhraseTranslation[] Translations
        {
            get
            {
                return this.translationsField;
            }
            set
            {
                this.translationsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Mnemonic
        {
            get
            {
                return this.mnemonicField;
            }
            set
            {
                this.mnemonicField = value;
            }
        }
    }
}
