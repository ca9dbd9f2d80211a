// Stand-in for the product's missing Brinetra.ThreeG.Security decoders. The database password
// hidden in Splash.bmp and the encrypted guided routines are not decoded: each call decodes
// nothing, leaves its output as it was given (or empty) and returns an error, as the callers
// expect from a failed decode. The shipped database has no password; shipped routines are plain.
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Security.Steganography;

namespace Brinetra.ThreeG.Security.Encryption.Utilities
{
    public class SecurityUtilities
    {
        /// <summary>
        /// Decodes nothing: the password is left unchanged and an error is returned.
        /// </summary>
        public Error ExtractDBPassword(string imagePath, ref string password, MergeBits mergeBits)
        {
            return new Error(null, ErrorLevel.Error, ErrorNumberType.ThreeG_AppError, "The database password is not decoded", imagePath);
        }

        /// <summary>
        /// Decrypts nothing: the result is empty and an error is returned, so callers keep the text
        /// as it was.
        /// </summary>
        public Error StringDecrypt(string encrypted, out string result)
        {
            result = string.Empty;
            return new Error(null, ErrorLevel.Error, ErrorNumberType.ThreeG_AppError, "Encrypted text is not decoded", string.Empty);
        }
    }
}
