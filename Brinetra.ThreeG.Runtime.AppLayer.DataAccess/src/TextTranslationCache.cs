/*
 * Process-wide map from mnemonic to translated text, reached through one static instance. Callers
 * store a translation with setText and read it with getText, which falls back to the mnemonic
 * itself when nothing is stored.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class TextTranslationCache
    {
        public static TextTranslationCache Instance
        {
            get
            {
                return instance;
            }
        }

        private static readonly TextTranslationCache instance = new TextTranslationCache();

        private Dictionary<string, string> translationCache;

        private TextTranslationCache()
        {
            translationCache = new Dictionary<string, string>();
        }

        public bool ContainsKey(string mnemonic)
        {
           return translationCache.ContainsKey(mnemonic);
        }

        public string getText(string mnemonic)
        {
            if (translationCache.ContainsKey(mnemonic))
            {
                return translationCache[mnemonic];
            }
            else
            {
                // No stored entry, so the key comes back unchanged rather than null.
                return mnemonic;
            }
        }

        public void setText(string mnemonic, string text)
        {
            // Only the first text set for a mnemonic is kept; later calls with the same key are
            // ignored.
            if (!translationCache.ContainsKey(mnemonic))
            {
                translationCache[mnemonic] = text;
            }
        }
    }
}
