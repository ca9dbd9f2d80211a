using System.Xml;
using Brinetra.ThreeG.Utilities.Diagnostics;

namespace Brinetra.ThreeG.Utilities.Encryption
{
    /// <summary>
    /// Fallback implementation that performs no encryption
    /// </summary>
    public class WinCEEncryptionUtils : IEncryptionUtils
    {
        /// <summary>
        /// Initialize class instance
        /// </summary>
        public WinCEEncryptionUtils() { }
        
        /// <summary>
        /// Encrypt the specified element in an XML document
        /// </summary>
        /// <param name="Doc">XmlDocument object of the document</param>
        /// <param name="ElementName">Name of the target element</param>
        /// <returns>True if the element is encrypted</returns>
        public bool EncryptXMLElement(ref XmlDocument Doc, string ElementName) { return false; }

        /// <summary>
        /// Decrypt the XML Document
        /// </summary>
        /// <param name="Doc">XmlDocument element</param>
        /// <returns>true if the element is decrypted</returns>
        public bool DecryptXMLElement(ref XmlDocument Doc) { return false; }
    }
}
