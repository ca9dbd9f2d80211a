using System.IO;
using System.Text;

namespace Brinetra.TwoG.Logging
{
    /// <summary>
    /// A StringWriter that reports the given encoding, so an XmlTextWriter over it declares that
    /// encoding.
    /// </summary>
    public class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding _encoding;

        public StringWriterWithEncoding(Encoding encoding)
        {
            _encoding = encoding;
        }

        public override Encoding Encoding
        {
            get { return _encoding; }
        }
    }
}
