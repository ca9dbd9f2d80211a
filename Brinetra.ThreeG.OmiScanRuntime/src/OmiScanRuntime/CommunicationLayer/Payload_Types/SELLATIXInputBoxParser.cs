namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The SELLATIX input box payload type.
    /// </summary>
    public abstract class SELLATIXInputBoxParser
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SELLATIXInputBoxParser"/> class.
        /// </summary>
        public SELLATIXInputBoxParser(SELLATIXInputBox.enuInputBoxTypes inputBoxType, List<byte> messageBytes)
        {
            // The defaults set here stay for any field ParseMsg does not replace.
            this.InputBoxType = (SELLATIXInputBox.enuInputBoxTypes?)inputBoxType;
            this.PreDefinedBoxType = SELLATIXInputBox.enuPreDefinedTypes.None;
            this.InputMin = String.Empty;
            this.InputMax = String.Empty;
            this.InputRegex = ".*";
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Reads from index 3: string format, icon, a language byte only for LangId, the text,
        /// default value, input type byte, then min and max. Returns the index after the last field
        /// so subclasses can read further fields.
        /// </summary>
        public virtual int ParseMsg(List<byte> messageBytes)
        {
            int iIdx = 2;  // message command/sub command or header byte                        
            this.StringFormat = (SELLATIXInputBox.enuStringFormats)messageBytes[++iIdx];
            this.Icon = messageBytes[++iIdx];

            switch (this.StringFormat)
            {
                case SELLATIXInputBox.enuStringFormats.LangId:
                    this.LanguageId = messageBytes[++iIdx];
                    break;
            }

            // ItemFromMsg depends on StringFormat already being set above. The out argument
            // reassigns the index to the position after the text.
            this.TextMultiLang = ItemFromMsg(messageBytes, ++iIdx, out iIdx);
            this.DefaultValue = ScanMath.stringFromZeroTermBytes(messageBytes, iIdx, out iIdx, true);
            // Post-increment: the byte at the current index is read, then the index moves past it.
            this.UserInputType = (SELLATIXInputBox.enuUserInputTypes)messageBytes[iIdx++];
            this.InputMin = ScanMath.stringFromZeroTermBytes(messageBytes, iIdx, out iIdx, true);
            this.InputMax = ScanMath.stringFromZeroTermBytes(messageBytes, iIdx, out iIdx, true);
            // The regex is always reset to match anything; no regex is read from the message.
            this.InputRegex = ".*";
            return iIdx;
        }
        /// <summary>
        /// ASCII reads a zero-terminated string; LangId reads a two-byte lookup id. Any other
        /// format skips one byte and leaves the item empty.
        /// </summary>
        public MsgBoxText ItemFromMsg(List<byte> messageBytes, int iPos, out int iNewPos)
        {
            var item = new MsgBoxText();
            switch (StringFormat)
            {
                case SELLATIXInputBox.enuStringFormats.ASCII:
                    item.Text = ScanMath.stringFromZeroTermBytes(messageBytes, iPos, out iPos);
                    iNewPos = iPos;
                    break;
                case SELLATIXInputBox.enuStringFormats.LangId:
                    item.LookUpId = ScanMath.GetInt16(messageBytes, iPos);
                    iNewPos = iPos + 2; // 2 bytes
                    break;
                default:
                    iNewPos = iPos + 1; // enum size
                    break;
            }
            return item;
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets or sets the type of the input box.
        /// </summary>
        /// <value>The type of the input box.</value>
        public SELLATIXInputBox.enuInputBoxTypes? InputBoxType { get; set; }

        /// <summary>
        /// The base type of the form.
        /// </summary>
        /// <value>The form base type.</value>
        public SELLATIXInputBox.enuFormBaseTypes FormBaseType { get; set; }

        /// <summary>
        /// Gets the pre defined box type.
        /// </summary>
        /// <value>The pre defined box type.</value>
       public SELLATIXInputBox.enuPreDefinedTypes PreDefinedBoxType { get; set; }

        /// <summary>
        /// If non-zero, specifies the language - any new language is inserted before 
        /// this value, so total message size is constant. A value of 0 indicates the current language as set by the Select Language Scan-Tool Command.
        /// </summary>
        /// <value>The language identifier.</value>
        public int LanguageId { get; set; }
        /// <summary>
        /// The string format.
        /// </summary>
        /// <value>Variant of the string format.</value>
        public SELLATIXInputBox.enuStringFormats StringFormat { get; set; }
        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public byte Icon { get; set; }
        /// <summary>
        /// Gets or sets the multi lang.
        /// </summary>
        /// <value>The multi lang.</value>
        public MsgBoxText TextMultiLang { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public string DefaultValue { get; set; }

        /// <summary>
        /// The user input type.
        /// </summary>
        /// <value>The variant of the user input type.</value>
        public SELLATIXInputBox.enuUserInputTypes UserInputType { get; set; }

        /// <summary>
        /// The input min value.
        /// </summary>
        /// <value>The input min.</value>
        public string InputMin { get; set; }

        /// <summary>
        /// The input max value.
        /// </summary>
        /// <value>The input max.</value>
        public string InputMax { get; set; }

        /// <summary>
        /// The input increment.
        /// </summary>
        /// <value>The value of the input increment.</value>
        public decimal InputIncrement { get; set; }

        /// <summary>
        /// The input regex.
        /// </summary>
        /// <value>The value of the input regex.</value>
        public string InputRegex { get; set; }        
        #endregion Properties
    }
}
