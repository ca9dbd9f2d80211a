namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// The SELLATIX input box payload type.
    /// </summary>
    public class SELLATIXInputBox : ILogScan
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SELLATIXInputBox"/> class.
        /// </summary>
        public SELLATIXInputBox()
        {
        }
        #endregion Constructor

        #region Methods
        #region Parsing

        /// <summary>
        /// Parses the specified message bytes.
        /// </summary>
        /// <param name="messageBytes">The message bytes.</param>
        public bool Parse(List<byte> messageBytes)
        {
            // Errors are cleared so each parse reports only its own problems.
            this.Errors.Clear();

            // check message is big enough
            if (messageBytes.Count < 1)
            {
                this.Errors.Add("Not enough bytes");
                // Returns true even when the message is too short; callers must check Errors
                // instead of the return value.
                return true;
            }

            // get the correct parser
            var factory = new SELLATIXInputBoxFactory(messageBytes);
            // The factory sets no parser for a Debug type or an unknown byte.
            var parser = factory.InputBoxParser;
            if (parser == null)
            {
                this.Errors.Add("No parser for input box type");
                return true;
            }
            this.InputBoxType = parser.InputBoxType;
            this.FormBaseType = parser.FormBaseType;
            this.StringFormat = parser.StringFormat;
            this.LanguageId = parser.LanguageId;
            this.Icon = parser.Icon;
            this.TextMultiLang = parser.TextMultiLang;
            this.DefaultValue = parser.DefaultValue;
            this.UserInputType = parser.UserInputType;
            this.InputMin = parser.InputMin;
            this.InputMax = parser.InputMax;
            this.InputIncrement = parser.InputIncrement;
            this.InputRegex = parser.InputRegex;

            this.ValidateFields();
            return true;
        }

        /// <summary>
        /// Validates the fields so that prerequisites are met.
        /// </summary>
        private void ValidateFields()
        {
            // Reflection finds every property tagged for the current form base type and reports it
            // when null, or when it is an empty string. Properties tagged for other types are not
            // checked.
            foreach (var propInfo in this.GetType().GetProperties())
            {
                foreach (var propAtribute in propInfo.GetCustomAttributes(typeof(SELLATIXInputBox.FormBaseTypeAttribute), false))
                {
                    // check for the base type, all prerequisites must pass otherwise will not be checked
                    var formBaseTypeAttribute = propAtribute as SELLATIXInputBox.FormBaseTypeAttribute;
                    if (formBaseTypeAttribute != null && formBaseTypeAttribute.FormBaseType == this.FormBaseType)
                    {
                        // Value-type properties such as UserInputType are never null, so this
                        // check only catches nullable and reference properties.
                        if (propInfo.GetValue(this, null) == null)
                        {
                            this.Errors.Add(propInfo.Name + " not set");
                        }
                        else if (propInfo.PropertyType == typeof(string) && String.IsNullOrEmpty(propInfo.GetValue(this, null).ToString()))
                        {
                            this.Errors.Add(propInfo.Name + " not set");
                        }
                    }
                }
            }
        }
        #endregion
        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets or sets the type of the input box.
        /// </summary>
        /// <value>The type of the input box.</value>
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Standard)]
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Increment)]
        public SELLATIXInputBox.enuInputBoxTypes? InputBoxType { get; private set; }

        /// <summary>
        /// Gets or sets the base type of the form.
        /// </summary>
        /// <value>The form base type.</value>
        public SELLATIXInputBox.enuFormBaseTypes? FormBaseType { get; private set; }

        /// <summary>
        /// The string format.
        /// </summary>
        /// <value>Variant of the string format.</value>
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Standard)]
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Increment)]
        public SELLATIXInputBox.enuStringFormats? StringFormat { get; private set; }
        /// <summary>
        /// If non-zero, specifies the language - any new language is inserted before 
        /// this value, so total message size is constant. A value of 0 indicates the current language as set by the Select Language Scan-Tool Command.
        /// </summary>
        /// <value>The language identifier.</value>
        public int LanguageId { get; private set; }
        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public byte Icon { get; private set; }
        /// <summary>
        /// Gets or sets the multi lang.
        /// </summary>
        /// <value>The multi lang.</value>
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Standard)]
        public MsgBoxText TextMultiLang { get; private set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public string DefaultValue { get; private set; }

        /// <summary>
        /// The user input type.
        /// </summary>
        /// <value>The variant of the user input type.</value>
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Standard)]
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Increment)]
        public SELLATIXInputBox.enuUserInputTypes UserInputType { get; private set; }

        /// <summary>
        /// The input min value.
        /// </summary>
        /// <value>The input min.</value>
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Increment)]
        public string InputMin { get; private set; }

        /// <summary>
        /// The input max value.
        /// </summary>
        /// <value>The input max.</value>
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Increment)]
        public string InputMax { get; private set; }

        /// <summary>
        /// The input increment.
        /// </summary>
        /// <value>The value of the input increment.</value>
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Increment)]
        public decimal InputIncrement { get; private set; }

        /// <summary>
        /// The input regex.
        /// </summary>
        /// <value>The value of the input regex.</value>
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Standard)]
        [SELLATIXInputBox.FormBaseType(enuFormBaseTypes.Increment)]
        public string InputRegex { get; private set; }

        /// <summary>
        /// A public field, so reflection over properties in ValidateFields does not include it.
        /// </summary>
        public List<string> Errors = new List<string>();
        #endregion Properties

        #region Enumerations

        public enum enuInputBoxTypes
        {
            Debug = 0,
            PreDefined = 1,
            Custom = 2,
            CustomIncrement = 3
        }

        public enum enuFormBaseTypes
        {
            Standard = 0,
            Increment = 1,
            Date = 2,
        }

        public enum enuPreDefinedTypes
        {
            None = 0,
            Date = 3,
            Vin = 5,
            I3C = 6,
        }

        public enum enuStringFormats
        {
            ASCII = 0x00,
            LangId = 0x01
        }

        public enum enuUserInputTypes
        {
            Unknown = 0,
            Textual = 1,  // keyboard entry through SELLATIX
            Hexbyte = 2, // byte-based as 2 hex character keyboard entry  - limited to 0-FF
            HexWord = 3, // byte-based as 4 hex character keyboard entry  - need input checking
            NoByte = 4, // byte-based numerical 3 byte max
            NoWord = 5, // integer-based numerical 5 byte max
            NoFloat = 8, // floating-point-based max 8 bytes inc '.'      - need input checking
            BCD = 9, // keyboard entry of numerical value to show what will be sent
            NoLength = 10,
            NoLengthHex = 11,
        }
        #endregion Enumerations

        #region Attributes

        /// <summary>
        /// A custom atribute to specify to which form base type a property belongs to. 
        /// </summary>
        [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
        public class FormBaseTypeAttribute : Attribute
        {
            public FormBaseTypeAttribute(SELLATIXInputBox.enuFormBaseTypes eFormBaseType)
            {
                this.FormBaseType = eFormBaseType;
            }
            public SELLATIXInputBox.enuFormBaseTypes FormBaseType { get; private set; }
        }
        #endregion Attributes


        #region ILogScan

        public string Info
        {
            get
            {
                var strBldr = new StringBuilder();
                LogHelper.AppendXML(strBldr, "InputBoxType", InputBoxType.ToString());
                LogHelper.AppendXML(strBldr, "FormBaseType", FormBaseType.ToString());
                LogHelper.AppendXML(strBldr, "StringFormat", StringFormat.ToString());
                LogHelper.AppendXML(strBldr, "LanguageId", LanguageId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                LogHelper.AppendXML(strBldr, "Icon", Icon.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // TextMultiLang is null when no parser ran or for increment-type boxes.
                LogHelper.AppendXML(strBldr, "LookUpId", TextMultiLang != null ? TextMultiLang.LookUpId.ToString(System.Globalization.CultureInfo.InvariantCulture) : null);
                LogHelper.AppendXML(strBldr, "Text", TextMultiLang != null ? TextMultiLang.Text : null);
                LogHelper.AppendXML(strBldr, "DefaultValue", DefaultValue);
                LogHelper.AppendXML(strBldr, "UserInputType", UserInputType.ToString());
                LogHelper.AppendXML(strBldr, "InputMin", InputMin);
                LogHelper.AppendXML(strBldr, "InputMax", InputMax);
                LogHelper.AppendXML(strBldr, "InputIncrement", InputIncrement.ToString(System.Globalization.CultureInfo.InvariantCulture));
                return strBldr.ToString();
            }
        }

        #endregion ILogScan
    }
}
