namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    using System.Collections.Generic;

    /// <summary>
    /// The InputBox Scan Tool message.
    /// </summary>
    public class InputBoxMessage : ILogScan
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputBoxMessage"/> class.
        /// </summary>
        /// <param name="key">The key that was pressed.</param>
        /// <param name="sText">The text from the message box.</param>
        public InputBoxMessage(ScanToolKeys key, string sText)
        {
            this.Key = key;
            this.Text = sText;
            // Keeps both the text and its byte form, built once when the object is created.
            this.Value = ScanMath.StringToListOfBytes(sText, true);
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public ScanToolKeys Key { get; private set; }
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; private set; }

        public List<byte> Value { get; private set; }

        #endregion Properties

        #region ILogScan

        public string Info
        {
            get
            {
                var strBldr = new System.Text.StringBuilder();
                LogHelper.AppendXML(strBldr, "Key", Key.ToString());
                LogHelper.AppendXML(strBldr, "Text", Text);
                return strBldr.ToString();
            }
        }

        #endregion ILogScan
    }
}
