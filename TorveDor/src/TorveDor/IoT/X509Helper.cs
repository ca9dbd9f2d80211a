/*
 * Turns PEM files into .NET certificate objects with BouncyCastle. A plain certificate is parsed
 * and converted directly; for the client certificate, the certificate and its PEM private key are
 * packed into an in-memory PKCS#12 store and reloaded, which yields an X509Certificate2 that
 * carries the private key.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Elbenor.Dataservers.DataserverFramework;
using X509Certificate = System.Security.Cryptography.X509Certificates.X509Certificate;

namespace TorveDor.IoT
{
    public class X509Helper
    {
        public X509Certificate2 GetX509Certificate2(string certFilePath, string privateKeyFilePath)
        {
            DataLogger.Instance.Log("IOT:", $"In GetX509Certificate2 key {certFilePath} path {privateKeyFilePath}");

            var x509 = CreateX509(certFilePath);
            if (x509 != null)
            {
                var store = new Pkcs12Store();
                // The subject DN serves as the alias for both entries, and the key entry's chain
                // points to the same certificate entry, so the two are paired in the store.
                string friendlyName = x509.SubjectDN.ToString();
                var certificateEntry = new X509CertificateEntry(x509);
                // The PEM reader must return a key pair; a file that yields any other object makes
                // the cast throw.
                var asymmetricKeyEntry = new AsymmetricKeyEntry(GetKeyParameterFromPemFile(privateKeyFilePath).Private);
                store.SetCertificateEntry(friendlyName, certificateEntry);
                store.SetKeyEntry(friendlyName, asymmetricKeyEntry, new[] { certificateEntry });

                MemoryStream p12Stream = new MemoryStream();
                var random = new SecureRandom();
                // The password only protects this in-memory round trip and must equal the one
                // given to X509Certificate2 below, or the load fails.
                store.Save(p12Stream, "password".ToCharArray(), random);

                return new X509Certificate2(p12Stream.ToArray(), "password");
            }
            else
            {
                DataLogger.Instance.Log("IOT:", $"In GetX509Certificate2: X509Certificate object is null");
            }

            return null;
        }

        public X509Certificate GetX509Certificate(string certificateFilePath)
        {
            DataLogger.Instance.Log("IOT:", $"In GetX509Certificate  path {certificateFilePath}");

            var x509 = CreateX509(certificateFilePath);
            if (x509 != null)
            {

                return DotNetUtilities.ToX509Certificate(x509);
            }

            return null;
        }

        private Org.BouncyCastle.X509.X509Certificate CreateX509(string certPath)
        {
            DataLogger.Instance.Log("IOT:", $"In CreateX509  path {certPath}");

            string input;
            // PEM is text, so ASCII decoding suffices. ReadObject returns only the first PEM
            // object, null if there is none, and the cast throws if that object is not a
            // certificate.
            FileStream fileStream = new FileStream(certPath, FileMode.Open, FileAccess.Read);
            using (StreamReader streamReader = new StreamReader(fileStream, Encoding.ASCII))
            {
                input = streamReader.ReadToEnd();
            }
            PemReader pemReader = new PemReader(new StringReader(input));
            return (Org.BouncyCastle.X509.X509Certificate)pemReader.ReadObject();
        }

        private AsymmetricCipherKeyPair GetKeyParameterFromPemFile(string filePath)
        {
            DataLogger.Instance.Log("IOT:", $"In GetKeyParameterFromPemFile  path {filePath}");

            // The password finder is consulted only when the PEM key is encrypted.
            PemReader pemReader = new PemReader(File.OpenText(filePath), new PasswordFinder("password"));
            return (AsymmetricCipherKeyPair)pemReader.ReadObject();
        }
    }

    /// <summary>
    /// Supplies a fixed password to BouncyCastle's PEM reader on request.
    /// </summary>
    public class PasswordFinder : IPasswordFinder
    {
        private readonly string _password;

        public PasswordFinder(string password)
        {
            _password = password;
        }

        public char[] GetPassword()
        {
            return _password.ToCharArray();
        }
    }
}
