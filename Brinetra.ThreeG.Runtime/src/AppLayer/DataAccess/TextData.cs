/*
 * A text entry found by Id and Mnemonic whose display text is looked up through LanguageManager on
 * first use and then kept. ToString returns that same resolved text.
 */
using System;
using Brinetra.ThreeG.Utilities.Localisation;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class TextData
    {
        private string _text;

        public TextData()
        {
            Id = Guid.Empty;
            Text = String.Empty;
        }

        public TextData(Guid textId)
        {
            Id = textId;
            Text = String.Empty;
        }

        /// <summary>
        /// Only the mnemonic is known: the first read of Text resolves it.
        /// </summary>
        public TextData(Guid textId, string mnemonic)
            : this(textId, mnemonic, null)
        {
        }

        public TextData(Guid textId, string mnemonic, string text)
        {
            Id = textId;
            _text = text;
            Mnemonic = mnemonic;
        }

        public Guid Id { get; set; }
        public string Mnemonic { get; set; }

        public string Text
        {
            get
            {
                // Empty text, or text equal to the mnemonic, counts as not yet translated and is
                // looked up again. For example, text "HDR_A" with mnemonic "HDR_A" is replaced by
                // the lookup result. The first two constructors leave Mnemonic null, so this
                // lookup then gets a null mnemonic.
                if (String.IsNullOrEmpty(_text) || _text.Equals(Mnemonic))
                    _text = LanguageManager.Instance.GetString(Mnemonic, null, true);
                return _text;
            }
            set { _text = value; }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
