namespace Brinetra.ThreeG.Utilities.Localisation
{
    /// <summary>
    /// Text lookups written as mnemonic.Localise().
    /// </summary>
    public static class LocalisationExtensions
    {
        /// <summary>
        /// The text of the mnemonic in the current language, looked up as LanguageManager.GetString does.
        /// </summary>
        public static string Localise(this string mnemonic)
        {
            return LanguageManager.Instance.GetString(mnemonic);
        }
    }
}
