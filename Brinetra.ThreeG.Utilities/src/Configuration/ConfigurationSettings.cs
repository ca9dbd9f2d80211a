namespace Brinetra.ThreeG.Utilities.Configuration
{
    using System.Collections.Generic;

    /// <summary>
    /// The appSettings of the running program's configuration file, read on first use. Values
    /// can be set at run time; RefreshConfig reads the file again, replacing the values it holds
    /// and keeping those that were only set at run time. A missing key throws on reading, as
    /// in any dictionary: check with ContainsKey.
    /// </summary>
    public static class ConfigurationSettings
    {
        static readonly Dictionary<string, string> _appSettings = new Dictionary<string, string>();
        static bool _loaded;

        public static Dictionary<string, string> AppSettings
        {
            get
            {
                lock (_appSettings)
                {
                    if (!_loaded)
                        RefreshConfig();
                }
                return _appSettings;
            }
        }

        /// <summary>
        /// Reads the appSettings of the configuration file again.
        /// </summary>
        public static void RefreshConfig()
        {
            Dictionary<string, string> fromFile;
            try
            {
                fromFile = ConfigFileManager.GetConfigAddElements("appSettings", "key", "value");
            }
            catch (System.Exception e)
            {
                throw new ConfigurationSettingsException("The configuration file " + ConfigFileManager.ConfigFilePath + " could not be read.", e);
            }

            lock (_appSettings)
            {
                foreach (KeyValuePair<string, string> setting in fromFile)
                    _appSettings[setting.Key] = setting.Value;
                _loaded = true;
            }
        }
    }
}
