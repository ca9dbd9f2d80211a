using System;
using System.Reflection;
using System.Collections.Generic;
using Brinetra.ThreeG.Utilities.Diagnostics;
using System.Xml;

namespace Brinetra.ThreeG.Utilities.Encryption
{
    /// <summary>
    /// Adapter that selects the appropriate implementation for the current operating system.
    /// </summary>
    public class EncryptionUtils : IEncryptionUtils 
    {
        /// <summary>
        /// IEncryptionUtils adaptee object
        /// </summary>
        private IEncryptionUtils _encryptionUtils;

        public EncryptionUtils()
        {
            // On WinCE the extension assembly is never loaded; the no-op fallback is used
            // directly.
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                _encryptionUtils = new WinCEEncryptionUtils();
                return;
            }

            ConstructAdaptee();
        }

        /// <summary>
        /// Construct the adaptee object
        /// </summary>
        private void ConstructAdaptee()
        {
            // Load the Extension Assembly
            try
            {
                // Any failure to load or inspect the extension assembly falls back to the no-op
                // implementation.
                Assembly asm = Assembly.Load("Brinetra.ThreeG.Utilities.Extended");
                foreach (Type type in new List<Type>(asm.GetTypes()))
                {
                    // Get the supported Interfaces for enumerated type
                    List<Type> interfaces = new List<Type>(type.GetInterfaces());
                    // Check if IEncryptionUtils is implemented
                    if (interfaces.Contains(typeof(IEncryptionUtils)))
                    {
                        // Create adaptee
                        _encryptionUtils = asm.CreateInstance(type.FullName)
                            as IEncryptionUtils;

                        // The first type found that implements IEncryptionUtils wins; any others
                        // are ignored.
                        break; // Assume only 1 adaptee
                    }
                }
            }
            catch (Exception)
            {
                // If the assembly loads but holds no matching type, this line is not reached and
                // the check below applies the same fallback.
                _encryptionUtils = new WinCEEncryptionUtils();
            }

            if (_encryptionUtils == null)
            {
                _encryptionUtils = new WinCEEncryptionUtils();
            }
        }

        /// <summary>
        /// Returns the string representation of the adaptee
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Callers can use this to see which implementation was picked.
            return _encryptionUtils.ToString();
        }

        #region IEncryptionUtils Members

        /// <summary>
        /// Encrypt the specified element in an XML document
        /// </summary>
        /// <param name="Doc">XmlDocument object of the document</param>
        /// <param name="ElementName">Name of the target element</param>
        /// <returns>True if the element is encrypted</returns>
        public bool EncryptXMLElement(ref XmlDocument Doc, string ElementName)
        {
            return _encryptionUtils.EncryptXMLElement(ref Doc, ElementName);
        }

        /// <summary>
        /// Decrypt the XML Document
        /// </summary>
        /// <param name="Doc">XmlDocument element</param>
        /// <returns>true if the element is decrypted</returns>
        public bool DecryptXMLElement(ref XmlDocument Doc)
        {
            return _encryptionUtils.DecryptXMLElement(ref Doc);
        }

        #endregion
    }
}
