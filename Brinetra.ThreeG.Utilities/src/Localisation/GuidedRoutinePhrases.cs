namespace Brinetra.ThreeG.Utilities.Localisation
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// This class is used to manage and deliver phrases for the language support.
    /// </summary>
    public static class GuidedRoutinePhrases
    {
        /// <summary>
        /// Dictionary approach for storing phrases
        /// </summary>
        public static Dictionary<string, string> _phrases = null;

        public static Phrases _grPhrases; //used for serialisation

        static readonly string _xmlPath = "GRPhrases.xml";

        /// <summary>
        /// The static constructor loads phrases for the default culture, enGB. Changing AppCulture
        /// later has no effect until LanguageUpdated is called again.
        /// </summary>
        static GuidedRoutinePhrases()
        {
            LanguageUpdated();
        }

        #region Properties

        static Culture _culture = Culture.enGB;
        /// <summary>Specific to the current application , culture for returning phrases for GR need to be configured at the beggining of the app.
        /// This in turns allows the phrsese to be imported for the correct language
        /// </summary>
        public static Culture AppCulture
        {
            get { return _culture; }
            // This only stores the culture. The lookup table keeps the previous culture's phrases
            // until LanguageUpdated runs.
            set { _culture = value;}
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Deserialise the phrases from file. 
        /// </summary>
        private static bool DeserialisePhrases()
        {
            bool success = false;
           
            // When the file is missing, this returns false and leaves _grPhrases and _phrases as
            // they were, which is null at start-up. Read and parse errors are not caught here and
            // reach the caller.
            if (File.Exists(_xmlPath))
            {
                    // Let's just make sure the file exists before attempting to read it.

                    XmlSerializer xs = new XmlSerializer(typeof(Phrases));
                    
                    using (StreamReader rd = new StreamReader(_xmlPath))
                    {
                        _grPhrases = (Phrases)xs.Deserialize(rd);
                    }
                    
                    success = true;
            }
            return success;
        }

        /// <summary>
        /// Populate the phrases for the current culture.
        /// </summary>
        public static void LanguageUpdated()
        {
                // The table is rebuilt only after a successful read. Otherwise the existing table
                // stays in use.
                if (DeserialisePhrases())
                {
                    _phrases = new Dictionary<string, string>();
                    if (_grPhrases!= null && _grPhrases.Phrase != null)
                    {
                        foreach (PhrasesPhrase p in _grPhrases.Phrase)
                        {
                            foreach (PhrasesPhraseTranslation t in p.Translations)
                            {
                                // Only translations for the culture in force at load time are
                                // kept.
                                if (t.Culture == _culture)
                                {
                                    // The key is the first 40 characters of the mnemonic plus its
                                    // string hash. "GR_PLEASE_WAIT" is 14 characters, so its key
                                    // is those 14 characters followed by the hash digits, which
                                    // may include a minus sign. Text(string) must build the key
                                    // the same way. Keys are built and looked up in the same
                                    // process, so the hash never has to match between runs.
                                    int maxLength = p.Mnemonic.ToString().Length;
                                    if (maxLength > 40) maxLength = 40;
                                    string mnemonic = p.Mnemonic.ToString().Substring(0, maxLength) + p.Mnemonic.ToString().GetHashCode().ToString();
                                    // When a mnemonic appears more than once for this culture, the
                                    // first entry wins.
                                    if (!_phrases.ContainsKey(mnemonic))
                                    {
                                        _phrases.Add(mnemonic, t.Text);
                                    }
                                }
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Find a phrase using the specified mnemonic.  The value returned depends on the current language.
        /// </summary>
        /// <param name="value">The mnemonic of the phrase.</param>
        /// <returns>The phrase to display.</returns>
        public static string Text(Mnemonic value)
        {
            return Text(value.ToString());
        }

        /// <summary>
        /// Find a phrase using the specified mnemonic.  The value returned depends on the current language.
        /// </summary>
        /// <param name="value">The mnemonic of the phrase.</param>
        /// <returns>The phrase to display.</returns>
        public static string Text(string value)
        {
            // When no phrase is found, the input comes back unchanged. CheckAppPhrases treats that
            // equality as "not found".
            string sReturn = value;

            int maxLength = value.Length;
            if (maxLength > 40) maxLength = 40;

            if (_phrases != null)
            {
                // This key must be built exactly as in LanguageUpdated.
                if (_phrases.ContainsKey(value.Substring(0,maxLength) + value.GetHashCode().ToString()))
                {
                    sReturn = _phrases[value.Substring(0, maxLength) + value.GetHashCode().ToString()];
                }
            }
            return sReturn;
        }
        #endregion

        #region PhraseUpdater Methods

        /// <summary>
        /// Given a mnemonic and text, add a new text phrase to the file for the curent language.  
        /// </summary>
        /// <param name="mnemonic">new unique textual reference to the phrases which is hashed to reduce file size</param>
        /// <param name="textValue">new phrase override for the specified reference</param>
        /// <returns>returns true for success/false for failure to add the new phrase</returns>
        public static bool AddPhrase(string mnemonic, string textValue)
        {
            // Any exception makes this return false. That includes the case where no file was ever
            // loaded and _grPhrases is null.
            try
            {
                PhrasesPhrase[] phraseArray = null;
                // The array is reallocated one slot larger on every call. Existing phrases are
                // copied in and the new one goes last.
                if (_grPhrases.Phrase == null) phraseArray = new PhrasesPhrase[1]; //not found previously, create 1 phrase
                else phraseArray = new PhrasesPhrase[_grPhrases.Phrase.Length + 1]; //add 1 more phrase to the size

                //Create a new phrase
                PhrasesPhrase p = new PhrasesPhrase();
                p.Mnemonic = mnemonic;

                if (!_phrases.ContainsKey(mnemonic))
                {
                    //Create a Phrase Translation for the current culture
                    PhrasesPhraseTranslation t = new PhrasesPhraseTranslation();
                    t.Text = textValue;
                    t.Culture = _culture; 

                    PhrasesPhraseTranslation[] transArray = new PhrasesPhraseTranslation[1];
                    transArray[0] = t;

                    p.Translations = transArray;

                    //Add the phrase into the existing array
                    if (_grPhrases.Phrase != null)  //if there was already a set of phrases in the serialised file, reconcile it in
                    {
                        _grPhrases.Phrase.CopyTo(phraseArray, 0); //copies the existing phrases into my extended array
                        phraseArray[phraseArray.Length - 1] = p; //add the new phrase onto the end
                    }
                    else //no phrases in the serialised file
                    {
                        phraseArray[0] = p; //add my phrase in
                    }
                    _grPhrases.Phrase = phraseArray; //Add the new phrase(s) into the overall structure ready for serialising to file

                    //Write back to the file (re-serialise and replace, not best practice but the simplest method for now)
                    if (File.Exists(_xmlPath))
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(Phrases));
                        XmlTextWriter xtw = new XmlTextWriter(_xmlPath, System.Text.Encoding.UTF8);
                        xtw.Formatting = System.Xml.Formatting.Indented;
                        ser.Serialize(xtw, _grPhrases);
                        xtw.Close();
                    }
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Clear the existing phrases serialised at design time back to zero. 
        /// This is used when a new version of the system has been created, and you need to refresh 
        /// the phrases to reduce the size of the poach.
        /// </summary>
        public static void ClearPhrases()
        {
            try
            {
                // The in-memory phrases are reset even when no file exists. The _phrases lookup
                // table is untouched until LanguageUpdated runs.
                _grPhrases = new Phrases();
                FileInfo fileInfo = new FileInfo(_xmlPath);

                //copy the old file onto the end of a timestamped newly named file
                if (File.Exists(_xmlPath))
                {
                    // The backup name is the file name followed directly by the local time in the
                    // form yyyyMMdd_HHmmss. FileInfo.CopyTo will not overwrite, so a second clear
                    // within the same second throws. The catch swallows it and the file is left
                    // unreset.
                    string _copyFileName = _xmlPath + DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    fileInfo.CopyTo(_copyFileName);

                    XmlSerializer ser = new XmlSerializer(typeof(Phrases));
                    XmlTextWriter xtw = new XmlTextWriter(_xmlPath, System.Text.Encoding.UTF8);
                    xtw.Formatting = System.Xml.Formatting.Indented;
                    ser.Serialize(xtw, _grPhrases);
                    xtw.Close();
                }
            }
            catch
            {
            }
        }

        #endregion

        #region MNEMONICS
    
        /// <summary>
        /// Enumeration of available software phrase mnemonics that are accessible within the software.
        /// These can be expanded.
        /// </summary>
        public enum Mnemonic
        {
            /// <summary>
            /// Lookups use each member's name via ToString, so renaming a member changes its key.
            /// </summary>
            GR_GUIDED_ROUTINES,
            GR_WELCOME_TO_GUIDED_ROUTINE,
            GR_SELECT_ROUTINE,
            GR_NEW_GUIDED_ROUTINE,
            GR_SUMMARY_STRING,
            GR_PLEASE_WAIT,
            GR_ARE_YOU_SURE_YOU_WISH_TO_EXIT,
            GR_COMPLETED_SUCCESSFULLY,
            GR_COMPLETED_UNSUCCESSFULLY
        }

        #endregion
    }
}
