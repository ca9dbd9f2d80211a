using System.Xml.Serialization;

namespace Brinetra.ThreeG.Utilities.Localisation
{
    /// <summary>
    /// The root of a phrases file (AppPhrases.xml, GRPhrases.xml):
    /// &lt;Phrases&gt;&lt;Phrase Mnemonic="..."&gt;&lt;Translations&gt;&lt;Translation Culture="en-GB"&gt;text&lt;/Translation&gt;...
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Phrases
    {
        [System.Xml.Serialization.XmlElementAttribute("Phrase")]
        public PhrasesPhrase[] Phrase { get; set; }
    }

    /// <summary>
    /// One translation of a phrase: its culture and its text.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class PhrasesPhraseTranslation
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Culture Culture { get; set; }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }
}
