using System;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Brinetra.ThreeG.Utilities.Encryption
{
    public class EncryptionUtils : IEncryptionUtils
    {
        private IEncryptionUtils _encryptionUtils;

        public EncryptionUtils()
        {
        }

        /// <summary>
        /// Returns an empty string while _encryptionUtils is null, and otherwise delegates to it.
        /// </summary>
        public override string ToString()
        {
            if (_encryptionUtils == null)
            {
                return string.Empty;
            }
            else
            {
                return _encryptionUtils.ToString();
            }
        }

        /// <summary>
        /// Encrypts only the first element with this tag name, replacing it in place with an
        /// EncryptedData element. Every failure, including null arguments, comes back as false
        /// rather than an exception.
        /// </summary>
        public bool EncryptXMLElement(ref XmlDocument Doc, string ElementName)
        {
            try
            {
                // Create a new Rijndael key.
                RijndaelManaged RijndaelKey;
                RijndaelKey = new RijndaelManaged();
                // DecryptXMLElement builds the key with the same mode, sizes and derivation. Both
                // must stay identical or decryption fails.
                RijndaelKey.Mode = CipherMode.ECB;
                RijndaelKey.KeySize = 128;
                RijndaelKey.BlockSize = 128;

                // Create a new byte array, work out the bytes of the key string
                UTF8Encoding encoding = new UTF8Encoding();
                byte[] stringBytes = encoding.GetBytes("XML_ENCRYPTION_KEY_PLACEHOLDER");
                // Create HashAlgorithm and use to compute a 128 bit Hash on the string.
                SHA1Managed hashMyKey = new SHA1Managed();
                // Key length works out as follows: MD5 gives 16 bytes, Base64 of 16 bytes is 24
                // characters, and their UTF-8 bytes make a 24-byte key. Assigning that Key resets
                // KeySize from 128 to 192.
                byte[] hashBytes = hashMyKey.ComputeHash(stringBytes);
                HashAlgorithm hash = new MD5CryptoServiceProvider();
                string base64EncodedHash = Convert.ToBase64String(hash.ComputeHash(hashBytes));

                // Set the key property
                RijndaelKey.Key = encoding.GetBytes(base64EncodedHash);

                // Check arguments.
                if (Doc == null)
                    throw new ArgumentNullException("Doc");
                // These checks run after key setup. A throw here lands in the catch below and
                // becomes a false return.
                if (ElementName == null)
                    throw new ArgumentNullException("ElementToEncrypt");
                if (RijndaelKey == null)
                    throw new ArgumentNullException("Key");

                // Find the specified element in the XmlDocument
                // object and create a new XmlElemnt object.
                XmlElement elementToEncrypt = Doc.GetElementsByTagName(ElementName)[0] as XmlElement;

                // Throw an XmlException if the element was not found.
                if (elementToEncrypt == null)
                {
                    // Only the first match is used. With no match the list indexer yields null,
                    // and this throw also ends as false.
                    throw new XmlException("The specified element was not found");
                }

                //////////////////////////////////////////////////
                // Create a new instance of the EncryptedXml
                // class and use it to encrypt the XmlElement
                // with the symmetric key.

                EncryptedXml eXml = new EncryptedXml();

                // Passing true encrypts the whole element, tag included. ReplaceElement below must
                // pass true as well so the whole element is swapped.
                byte[] encryptedElement = eXml.EncryptData(elementToEncrypt, RijndaelKey, true);

                // Construct an EncryptedData object and populate
                // it with the desired encryption information.

                EncryptedData edElement = new EncryptedData();
                string encryptionMethod = null;
                // KeySize is read after the Key assignment, so with the derivation above this
                // selects the AES-192 URI. A size outside these cases leaves encryptionMethod
                // null.
                switch (RijndaelKey.KeySize)
                {
                    case 128:
                        encryptionMethod = EncryptedXml.XmlEncAES128Url;
                        break;
                    case 192:
                        encryptionMethod = EncryptedXml.XmlEncAES192Url;
                        break;
                    case 256:
                        encryptionMethod = EncryptedXml.XmlEncAES256Url;
                        break;
                }
                edElement.EncryptionMethod = new EncryptionMethod(encryptionMethod);
                edElement.CipherData.CipherValue = encryptedElement;

                // Passing true replaces the element itself rather than its content, matching the
                // EncryptData call above.
                EncryptedXml.ReplaceElement(elementToEncrypt, edElement, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Decrypts only the first EncryptedData element in the document. Any failure returns
        /// false.
        /// </summary>
        public bool DecryptXMLElement(ref XmlDocument Doc)
        {
            try
            {
                // Create a new Rijndael key.
                RijndaelManaged RijndaelKey;
                RijndaelKey = new RijndaelManaged();
                RijndaelKey.Mode = CipherMode.ECB;
                RijndaelKey.KeySize = 128;
                RijndaelKey.BlockSize = 128;

                // Create a new byte array, work out the bytes of the key string
                UTF8Encoding encoding = new UTF8Encoding();
                byte[] stringBytes = encoding.GetBytes("XML_ENCRYPTION_KEY_PLACEHOLDER");
                // Create HashAlgorithm and use to compute a 128 bit Hash on the string.
                SHA1Managed hashMyKey = new SHA1Managed();
                byte[] hashBytes = hashMyKey.ComputeHash(stringBytes);
                HashAlgorithm hash = new MD5CryptoServiceProvider();
                string base64EncodedHash = Convert.ToBase64String(hash.ComputeHash(hashBytes));

                // Set the key property
                RijndaelKey.Key = encoding.GetBytes(base64EncodedHash);

                // Check arguments.
                if (Doc == null)
                    throw new ArgumentNullException("Doc");
                if (RijndaelKey == null)
                    throw new ArgumentNullException("Alg");

                // Find the EncryptedData element in the XmlDocument.
                XmlElement encryptedElement = Doc.GetElementsByTagName("EncryptedData")[0] as XmlElement;

                // If the EncryptedData element was not found, throw an exception.
                if (encryptedElement == null)
                {
                    throw new XmlException("The EncryptedData element was not found.");
                }

                /////////////////////////////////////////////////
                // Create an EncryptedData object and populate it.
                EncryptedData edElement = new EncryptedData();
                // Reads back the EncryptionMethod and CipherValue that EncryptXMLElement wrote.
                edElement.LoadXml(encryptedElement);

                EncryptedXml exml = new EncryptedXml();
                byte[] rgbOutput = exml.DecryptData(edElement, RijndaelKey);
                // The decrypted bytes are parsed as XML and put in place of the EncryptedData
                // element. Because the whole element was encrypted, the original element comes
                // back.
                exml.ReplaceData(encryptedElement, rgbOutput);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
