using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Brinetra.ThreeG.Utilities.Localisation;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Phrases
{
    /// <summary>
    /// A text of a routine, held as its mnemonic and shown in the current language through the
    /// guided-routine phrase table. PhraseString is null when the table has no such mnemonic.
    /// VariableNames lists, in order, the variables shown in its "{0}", "{1}"... placeholders.
    /// </summary>
    [XmlType]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Phrase : ICloneable
    {
        private string _phraseMnemonic = string.Empty;
        private List<string> _variableNames = new List<string>();

        [XmlAttribute]
        public string PhraseMnemonic
        {
            get { return _phraseMnemonic; }
            set { _phraseMnemonic = value; }
        }

        [XmlArray]
        [XmlArrayItem("VariableName")]
        public List<string> VariableNames
        {
            get { return _variableNames; }
            set { _variableNames = value; }
        }

        [XmlIgnore]
        public string PhraseString
        {
            get
            {
                if (string.IsNullOrEmpty(_phraseMnemonic))
                {
                    return string.Empty;
                }
                string text = GuidedRoutinePhrases.Text(_phraseMnemonic);
                // The table hands the mnemonic back when it does not hold it.
                return text == _phraseMnemonic ? null : text;
            }
        }

        public virtual object Clone()
        {
            Phrase phrase = (Phrase)MemberwiseClone();
            phrase._variableNames = new List<string>(_variableNames);
            return phrase;
        }
    }

    /// <summary>
    /// A phrase shown on a form, with the values of its variables put in its placeholders.
    /// </summary>
    [XmlType]
    public class DisplayString : Phrase
    {
    }

    /// <summary>
    /// The note under a form's text; Type tells the form how to show it.
    /// </summary>
    [XmlType]
    public class Note : DisplayString
    {
        public enum NoteType
        {
            Information,
            Warning,
            Stopwatch
        }

        [XmlAttribute]
        public NoteType Type { get; set; }
    }
}
