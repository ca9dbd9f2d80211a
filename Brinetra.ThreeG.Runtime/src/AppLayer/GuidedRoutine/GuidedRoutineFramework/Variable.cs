/*
 * A named, typed value for guided routine expressions, serialised as XML attributes. The Name
 * setter requires a leading "@", and the Value setter parses the text by its Type and throws
 * before storing if it does not parse, so Type has to be set before Value for that check to apply.
 * Validate repeats the checks on stored data and wraps any failure with the variable name.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    /// <summary>
    /// This class represents a Variable
    /// </summary>
    [XmlType]
    public class Variable : IDisposable, IValidate
    {
        /// <summary>
        /// Members are written to XML by name, so renaming one breaks routines saved with the old
        /// name.
        /// </summary>
        public enum VariableType
        {
            String,
            Int,
            Float,
            Double,
            Bool,
            Enum,
            Byte,
            UShort,
            DatabaseLiveItem,
            DatabaseForceItem
        }

        /// <summary>
        /// Defaults to String, the first member, so a Value set before Type goes through unparsed.
        /// </summary>
        private VariableType _type;
        // ReSharper disable InconsistentNaming
        private string _name = "";
        private string _value = "";
        // ReSharper restore InconsistentNaming

        #region Public methods

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Variable"/> class. This constructor is used in a serialisation scenario
        /// </summary>
        public Variable()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Variable"/> class.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public Variable(string name, VariableType type, string value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        #endregion
        #endregion

        #region Public properties and methods

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Name", "Can not be null");
                // An empty string also fails here because it has no leading "@".
                if (!value.StartsWith("@"))
                    throw new ArgumentException("Variable name must start with @", "Name");
                _name = value;
            }
        }

        [XmlAttribute]
        public VariableType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlAttribute]
        public string Value
        {
            get { return _value; }
            set
            {
                // Logs before parsing, so a rejected value still appears in the info log.
                LoggerSingleton.Instance.InfoFormat("Setting variable {0} to {1}",  Name, value);
                switch (_type)
                {
                    case VariableType.Bool:
                        bool.Parse(value);
                        break;
                    case VariableType.Int:
                        // Parsed only as a check and the result discarded; for example "12"
                        // passes, while "1.5" throws a FormatException and the old value stays.
                        int.Parse(value);
                        break;
                    case VariableType.Float:
                        // Float and Double use the invariant culture, so "1.5" parses whatever the
                        // current culture, while the integer types use the current culture.
                        float.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case VariableType.Double:
                        double.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case VariableType.Byte:
                        // Out-of-range text such as "300" throws an OverflowException rather than
                        // wrapping.
                        byte.Parse(value);
                        break;
                    case VariableType.UShort:
                        ushort.Parse(value);
                        break;
                }
                _value = value;
            }
        }
        public void Dispose()
        {
        }

        public void Validate()
        {
            try
            {
                // The length test rejects a bare "@", which the Name setter allows.
                if (!_name.StartsWith("@") || _name.Length < 2)
                {
                    throw new Exception("Variable name not valid:" + _name);
                }
                // String, Enum and both database types are not parsed, so any text is accepted for
                // them.
                switch (_type)
                {
                    case VariableType.Bool:
                        bool.Parse(_value);
                        break;
                    case VariableType.Int:
                        int.Parse(_value);
                        break;
                    case VariableType.Float:
                        float.Parse(_value, CultureInfo.InvariantCulture);
                        break;
                    case VariableType.Byte:
                        byte.Parse(_value);
                        break;
                    case VariableType.UShort:
                        ushort.Parse(_value);
                        break;
                }
            }
            catch (Exception e)
            {
                // The rethrown message keeps only the original text, not its exception type or
                // stack trace.
                throw new Exception(string.Format("Error validating variable {0}:{1}\n", Name, e.Message));
            }
        }

        #endregion
    }
}
