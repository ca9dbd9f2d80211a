using System.Security.Cryptography;
using System.IO;

namespace Brinetra.ThreeG.Utilities.Encryption
{
    /// <summary>
    /// Key and IV are static and shared by every caller. Encrypt and Decrypt use whatever was set
    /// last, so SetKeyFromString or a direct assignment must come first.
    /// </summary>
    public static class EncryptionHelper
    {
        // We choose to remain with only CBC mode of operation in our implementation as we
        // presume that the majority of programmers need a way for encrypting/de-crypting
        // native bytes, MemoryStreams, Files and they are not expert in Encryption to order
        // to choose the right mode. CBC is still quite safe to be used. 

        public static byte[] Key { get; set; }
        public static byte[] IV { get; set; }

        public static void SetKeyFromString(string password)
        {
            // The salt is fixed, so the same password always yields the same Key and IV. Data
            // encrypted in one run can then be decrypted in another.
            Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
            Key = kdf.GetBytes(16);
            // Key and IV come from one derivation stream in call order: bytes 0-15 are the Key and
            // bytes 16-31 the IV. Reordering these calls swaps them.
            IV = kdf.GetBytes(16);
        }

        public static byte[] Encrypt(this byte[] clearBytes)
        {
            AesManaged algorithm = new AesManaged();
            algorithm.KeySize = 128;
            MemoryStream stream = new MemoryStream();
            // Disposing the CryptoStream writes the final padded block, so ToArray must run after
            // this using block. With the default padding, 20 input bytes give 32 output bytes, and
            // 16 also give 32.
            using (CryptoStream writeStream = new CryptoStream(stream, algorithm.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
            {
                writeStream.Write(clearBytes, 0, clearBytes.Length);
            }
            return stream.ToArray();
        }

        public static byte[] Decrypt(this byte[] encryptedBytes)
        {
            AesManaged algorithm = new AesManaged();
            algorithm.KeySize = 128;
            using (MemoryStream stream = new MemoryStream())
            {
                // Padding is checked and removed when this stream is disposed. A wrong Key or IV,
                // or truncated input, surfaces as an exception there.
                using (CryptoStream writeStream = new CryptoStream(stream, algorithm.CreateDecryptor(Key, IV), CryptoStreamMode.Write))
                {
                    writeStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                }
                return stream.ToArray();
            }
        }
    }
}
