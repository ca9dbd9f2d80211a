/*
 * Describes one input field of a guided-routine data-entry form: its prompt, initial-value and
 * invalid-entry phrases, the variable name it feeds, length and trim rules, a validation pattern
 * and masked-text-box settings, all mapped to XML for storage. At run time the on-screen control
 * is put in Tag, GetValue reads its text, and IsValid checks that text against the length and the
 * pattern. A Variables collection, handed in from outside, lets both the pattern and the mask
 * length come from current variable values. The MaskedTextBoxMask getter derives the mask from
 * that length and the chosen character width.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Phrases;
    using Brinetra.ThreeG.Utilities;
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    [XmlType]
    public class DataEntryElement
    {
        private Phrase _dataEntryElementPhrase = new Phrase();
        private Phrase _dataEntryInitialValue = new Phrase();
        private string _validationRegularExpression;
        private Phrase _invalidEntryPhrase = new Phrase();
        /// <summary>
        /// Zero turns the length check in IsValid off; any other value requires the checked text to
        /// have exactly that many characters.
        /// </summary>
        private int _length;
        private DataEntryType _type;
        /// <summary>
        /// When true, IsValid trims whitespace from both ends of the text before the length and
        /// pattern checks.
        /// </summary>
        private bool _trimValue;
        private string _maskedTextBoxMask;
        [XmlAttribute]
        private object _dataValue;
        private string _variableName;
        /// <summary>
        /// Holds the live control for this field; it is kept out of XML and the property grid and
        /// is assigned from outside.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public object Tag;
        /// <summary>
        /// Defaults to Hex, the first enum member, until MaskedTextBoxDynamicLengthTypeValue
        /// assigns it; XML stores it only through that string property.
        /// </summary>
        private MaskedTextBoxDynamicLengthType _maskedTextBoxDynamicLengthType;

        public DataEntryElement()
        {
        }

        [XmlAttribute]
        public string ValidationRegularExpression
        {
            get { return _validationRegularExpression; }
            set { _validationRegularExpression = value; }
        }

        [XmlAttribute]
        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        [XmlAttribute]
        public DataEntryType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlAttribute]
        public bool TrimValue
        {
            get { return _trimValue; }
            set { _trimValue = value; }
        }

        [XmlAttribute]
        public string MaskedTextBoxMask
        {
            // Whenever a positive dynamic length is in effect the getter returns the derived mask,
            // not the stored one, so serializing, or reading and writing back, can replace the
            // stored mask with the derived one.
            get { return SetupMaskedTextBoxMask(); }
            set { _maskedTextBoxMask = value; }
        }

        /// <summary>
        /// Builds the mask from MaskedTextBoxDynamicLength times a per-type width. Hex uses 2,
        /// HexSpaced 3 and ASCII 1, so a length of 4 HexSpaced gives 12. With the stored mask
        /// longer than 12, this returns its 12 characters after the first; otherwise it returns
        /// "&gt;" plus 11 'A's.
        /// </summary>
        private string SetupMaskedTextBoxMask()
        {
            // A missing Variables collection or variable yields -1, and zero also fails this test,
            // so in both cases the stored mask comes back unchanged.
            if (MaskedTextBoxDynamicLength > 0)
            {
                int typeLength;
                switch (_maskedTextBoxDynamicLengthType)
                {
                    case MaskedTextBoxDynamicLengthType.Hex:
                        typeLength = 2;
                        break;

                    case MaskedTextBoxDynamicLengthType.HexSpaced:
                        typeLength = 3;
                        break;

                    // ASCII takes one mask character per character.
                    default:
                        typeLength = 1;
                        break;
                }
                string mask;

                // The strict greater-than guarantees at least width plus one characters, which
                // Substring needs to skip the first character and still take the full width.
                if (_maskedTextBoxMask != null && _maskedTextBoxMask.Length > (MaskedTextBoxDynamicLength * typeLength))
                {
                    mask = _maskedTextBoxMask.Substring(1, MaskedTextBoxDynamicLength * typeLength);
                }
                else
                {
                    StringBuilder sb = new StringBuilder(">");
                    // The leading ">" counts toward the width, so an ASCII length of 1 gives ">"
                    // with no 'A's at all.
                    mask = sb.Append(new string('A', (MaskedTextBoxDynamicLength * typeLength) - 1)).ToString();
                }

                return mask;
            }
            return _maskedTextBoxMask;
        }

        [XmlIgnore]
        [Browsable(false)]
        public Variables Variables { get; set; }

        public object DataValue
        {
            get { return _dataValue; }
            set
            {
                _dataValue = value;
            }
        }

        [XmlAttribute]
        [Editor("Brinetra.Portal.GuidedRoutineEditor.PropertyEditors.VariableEditor, Brinetra.Portal.GuidedRoutineEditor.PropertyEditors",
            "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string VariableName
        {
            get { return _variableName; }
            set { _variableName = value; }
        }

        [XmlElement]
        public Phrase DataEntryElementPhrase
        {
            get { return _dataEntryElementPhrase; }
            set { _dataEntryElementPhrase = value; }
        }

        [XmlElement]
        public Phrase DataEntryInitialValue
        {
            get { return _dataEntryInitialValue; }
            set { _dataEntryInitialValue = value; }
        }

        [XmlElement]
        public Phrase InvalidEntryPhrase
        {
            get { return _invalidEntryPhrase; }
            set { _invalidEntryPhrase = value; }
        }

        [XmlAttribute]
        public string MaskedTextBoxDynamicLengthVariable { get; set; }

        [XmlIgnore]
        public int MaskedTextBoxDynamicLength
        {
            get
            {
                // The name lookup's result is tested with Contains before its Value is read;
                // without a match the property reports -1, which SetupMaskedTextBoxMask treats as
                // no dynamic length.
                if (Variables != null && Variables.Contains(Variables[MaskedTextBoxDynamicLengthVariable]))
                {
                    return Utilities.Conversion.ConvertUtil.ToInt32(Variables[MaskedTextBoxDynamicLengthVariable].Value);
                }
                return -1;
            }
            set
            {
                if (Variables != null && Variables.Contains(Variables[MaskedTextBoxDynamicLengthVariable]))
                {
                    // The length is written back as text; with no Variables or no matching
                    // variable the value is dropped without error.
                    Variables[MaskedTextBoxDynamicLengthVariable].Value = value.ToString();
                }
            }
        }

        [XmlAttribute]
        public string MaskedTextBoxDynamicLengthTypeValue
        {
            get
            {
                return _maskedTextBoxDynamicLengthType.ToString();
            }
            set
            {
                _maskedTextBoxDynamicLengthType = EnumUtil.Parse<MaskedTextBoxDynamicLengthType>(value);
            }
        }

        public bool IsValid()
        {
            bool valid = true;
            bool validLength = true;

            // GetValue returns an empty string when Tag holds none of the supported controls, so
            // such a field fails whenever Length is set. With Length 4 and TrimValue on, the text
            // " AB12 " is checked as "AB12" and passes the length test.
            string value = _trimValue ? GetValue().Trim() : GetValue();

            if (_length != 0 && value.Length != _length)
            {
                validLength = false;
            }

            // A null or empty pattern leaves valid true, so only the length check decides.
            if (ValidationRegularExpression != null && ValidationRegularExpression.Length > 0)
            {
                // If the pattern text names a variable, that variable's current value is the
                // pattern; ValidationRegularExpression keeps the name for later calls.
                string pattern = PopulateExpressionFromVariable();
                try
                {
                    Regex rx = new Regex(pattern);
                    valid = rx.IsMatch(value);
                    if (valid)
                    {
                        // IsMatch alone accepts a partial match, so the whole value must also
                        // match the pattern anchored at both ends (the first match can be a shorter
                        // alternative, as "A" of "A|ABC" in "ABC").
                        valid = Regex.IsMatch(value, @"\A(?:" + pattern + @")\z");
                    }
                }
                catch
                {
                    // A pattern that will not compile is logged at info level and makes the entry
                    // invalid instead of throwing to the caller.
                    LoggerSingleton.Instance.InfoFormat("DataEntryElement.IsValid() - Invalid Expression \"{0}\"", pattern);
                    valid = false;
                }
            }

            // The entry passes only when both the length and the pattern accept it.
            return valid && validLength;
        }

        private string PopulateExpressionFromVariable()
        {
            if (Variables != null)
            {
                // The first variable whose name equals the pattern text exactly, case-sensitively,
                // wins; with no match the text itself is the pattern, so a pattern equal to some
                // variable's name is never applied literally.
                foreach (Variable variable in Variables)
                {
                    if (ValidationRegularExpression == variable.Name)
                    {
                        return variable.Value;
                    }
                }
            }
            return ValidationRegularExpression;
        }

        /// <summary>
        /// Copies the field with its own phrases.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone is shallow, so the copy shares Tag, Variables and DataValue with the
            // source; only the three phrases below get their own clones.
            DataEntryElement element = (DataEntryElement)MemberwiseClone();
            element._dataEntryElementPhrase = _dataEntryElementPhrase.Clone() as Phrase;
            element._dataEntryInitialValue = _dataEntryInitialValue.Clone() as Phrase;
            element._invalidEntryPhrase = _invalidEntryPhrase.Clone() as Phrase;
            return element;
        }

        public string GetValue()
        {
            string value = string.Empty;
            // TextBox, MaskedTextBox and RichTextBox each derive from TextBoxBase without deriving
            // from one another, so exactly one of these tests can match a given control.
            if (Tag is TextBox)
            {
                value = (Tag as TextBox).Text;
            }
            else if (Tag is MaskedTextBox)
            {
                value = (Tag as MaskedTextBox).Text;
            }
            else if (Tag is RichTextBox)
            {
                value = (Tag as RichTextBox).Text;
            }
            return value;
        }

        /// <summary>
        /// Only stored here; GetValue goes by the actual type of the control in Tag, not by this
        /// setting.
        /// </summary>
        public enum DataEntryType
        {
            TextBox,
            MaskedTextBox,
            RichTextBox
        }

        /// <summary>
        /// Sets the per-unit mask width in SetupMaskedTextBoxMask; ASCII gets its width through the
        /// switch's default branch.
        /// </summary>
        public enum MaskedTextBoxDynamicLengthType
        {
            Hex,
            ASCII,
            HexSpaced
        }
    }
}
