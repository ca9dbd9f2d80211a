/*
 * Contract for encrypting a named element of an XmlDocument and for decrypting it. It takes the
 * document by ref and reports success as a bool.
 */
namespace Brinetra.ThreeG.Utilities.Encryption
{
    using System.Xml;

    public interface IEncryptionUtils
    {
        bool EncryptXMLElement(ref XmlDocument Doc, string ElementName);

        bool DecryptXMLElement(ref XmlDocument Doc);
    }
}
