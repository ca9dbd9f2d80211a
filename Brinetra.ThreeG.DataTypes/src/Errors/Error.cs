using System;
using System.Xml;

namespace Brinetra.ThreeG.DataTypes.Errors
{
    /// <summary>
    /// The outcome of a failed call: how bad it is, its number, its description and any extra
    /// data, with the exception that caused it when there was one. Methods hand it back to the
    /// caller that reports or shows it.
    /// </summary>
    public class Error
    {
        private Exception _exception;
        private ErrorLevel _errorLevel;
        private ErrorNumberType _errorNumber;
        private string _errorDescription;
        private string _extraData;

        public Error(Exception exception, ErrorLevel errorLevel, ErrorNumberType errorNumber, string errorDescription)
            : this(exception, errorLevel, errorNumber, errorDescription, string.Empty)
        {
        }

        public Error(Exception exception, ErrorLevel errorLevel, ErrorNumberType errorNumber, string errorDescription, string extraData)
        {
            _exception = exception;
            _errorLevel = errorLevel;
            _errorNumber = errorNumber;
            _errorDescription = errorDescription;
            _extraData = extraData;
        }

        public Exception Exception { get { return _exception; } set { _exception = value; } }
        public ErrorLevel ErrorLevel { get { return _errorLevel; } set { _errorLevel = value; } }
        public ErrorNumberType ErrorNumber { get { return _errorNumber; } set { _errorNumber = value; } }
        public string ErrorDescription { get { return _errorDescription; } set { _errorDescription = value; } }
        public string ExtraData { get { return _extraData; } set { _extraData = value; } }
        public string ErrorFilePath { get; set; }

        /// <summary>
        /// Writes the error's details into a new document under one "Error" element, ready to be
        /// encrypted and saved as a report.
        /// </summary>
        public void EncodeErrorDetail(out XmlDocument errorDocument)
        {
            errorDocument = new XmlDocument();
            XmlElement root = errorDocument.CreateElement("Error");
            errorDocument.AppendChild(root);
            AddDetail(root, "ErrorLevel", _errorLevel.ToString());
            AddDetail(root, "ErrorNumber", string.Format("0x{0:X8} {1}", (long)_errorNumber, _errorNumber));
            AddDetail(root, "ErrorDescription", _errorDescription);
            AddDetail(root, "ExtraData", _extraData);
            if (_exception != null)
            {
                AddDetail(root, "Exception", _exception.ToString());
            }
        }

        private static void AddDetail(XmlElement parent, string name, string value)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = value ?? string.Empty;
            parent.AppendChild(element);
        }

        public override string ToString()
        {
            return string.Format("{0} {1} (0x{2:X8}): {3} {4}", _errorLevel, _errorNumber, (long)_errorNumber, _errorDescription, _extraData).TrimEnd();
        }
    }
}
