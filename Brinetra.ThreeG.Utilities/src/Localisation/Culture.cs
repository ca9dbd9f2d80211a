using System.Xml.Serialization;
namespace Brinetra.ThreeG.Utilities.Localisation
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    public enum Culture
    {
        [System.Xml.Serialization.XmlEnumAttribute("en-GB")]
        enGB,

        [System.Xml.Serialization.XmlEnumAttribute("en-US")]
        enUS,

        [System.Xml.Serialization.XmlEnumAttribute("de-DE")]
        deDE,

        [System.Xml.Serialization.XmlEnumAttribute("it-IT")]
        itIT,

        [System.Xml.Serialization.XmlEnumAttribute("fr-FR")]
        frFR,

        [System.Xml.Serialization.XmlEnumAttribute("pt-PT")]
        ptPT,

        [System.Xml.Serialization.XmlEnumAttribute("es-ES")]
        esES,

        [System.Xml.Serialization.XmlEnumAttribute("el-GR")]
        elGR,

        [System.Xml.Serialization.XmlEnumAttribute("zh-Hans")]
        zhHans,

        [System.Xml.Serialization.XmlEnumAttribute("zh-Hant")]
        zhHant,

        [System.Xml.Serialization.XmlEnumAttribute("TestLang")]
        testLang,
    }
}
