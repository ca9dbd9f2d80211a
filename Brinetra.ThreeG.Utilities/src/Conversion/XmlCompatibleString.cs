/*
 * Encodes text as UTF-8 Base64 with '+', '/' and '=' replaced by '-', '.' and '_', and reverses
 * that mapping to decode.
 */
namespace Brinetra.ThreeG.Utilities.Conversion
{
    using System;
    using System.Text;
    using System.Linq;

    public class XmlCompatibleString
    {
        public static string ToXml(string value)
        {
            // For example, "A" is byte 0x41, which is "QQ==" in Base64 and "QQ__" here. A null
            // value throws ArgumentNullException from GetBytes.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value)).Replace('+','-').Replace('/','.').Replace('=','_');
        }

        public static string FromXml(string value)
        {
            // A null value throws NullReferenceException here, before the try block is reached.
            string valB64 = value.Replace('-', '+');
            valB64 = valB64.Replace('.', '/');
            valB64 = valB64.Replace('_', '=');
            // Input that is not valid Base64 after mapping gives "", which callers cannot tell
            // apart from an encoded empty string.
            try
            {
                byte[] rawValue = Convert.FromBase64String(valB64);
                return Encoding.UTF8.GetString(rawValue, 0, rawValue.Count());
            }
            catch (ArgumentNullException)
            {
                return "";
            }
            catch (FormatException)
            {
                return "";
            }
           
        }
    }
}
