/*
 * A single shared dictionary from mnemonic to translated text, reached through Instance. Readers
 * call getText, which falls back to the mnemonic itself, and writers call setText.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class TextTranslationCache
    {
        private static readonly TextTranslationCache instance = new TextTranslationCache();
        private Dictionary<string, string> translationCache;

        private TextTranslationCache()
        {
            translationCache = new Dictionary<string, string>();
        }

        public static TextTranslationCache Instance => instance;

        public bool ContainsKey(string mnemonic)
        {
            return translationCache.ContainsKey(mnemonic);
        }

        public string getText(string mnemonic)
        {
            if (translationCache.ContainsKey(mnemonic)) return translationCache[mnemonic];

            // An unknown key returns the mnemonic unchanged, so getText("X") gives "X" until a
            // text is stored.
            return mnemonic;
        }

        public void setText(string mnemonic, string text)
        {
            // The first text stored for a mnemonic is kept, and later calls with the same key do
            // nothing. Dictionary throws on a null key.
            if (!translationCache.ContainsKey(mnemonic)) translationCache[mnemonic] = text;
        }
    }
}
