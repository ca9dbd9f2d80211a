using System;
using System.Collections.Generic;
using System.Linq;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Configurations
{
    /// <summary>
    /// An ECU's communication settings: named categories (e.g. "CurrentDefault", "Protocol",
    /// "PhysicalLayer") of case-insensitive parameter/value pairs. A key is looked up in the
    /// current category first, then in the others, then in the physical layer's defaults; a value
    /// set through the indexer goes to the current category.
    /// </summary>
    [Serializable]
    public class Configuration
    {
        public const string DefaultCategory = "CurrentDefault";

        private readonly Dictionary<string, Dictionary<string, string>> _dictionaries;
        private Dictionary<string, string> _defaults = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Configuration()
            : this(new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase))
        {
        }

        public Configuration(Dictionary<string, Dictionary<string, string>> dictionaries)
        {
            _dictionaries = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, Dictionary<string, string>> category in dictionaries)
            {
                _dictionaries[category.Key] = new Dictionary<string, string>(category.Value, StringComparer.OrdinalIgnoreCase);
            }

            CurrentCategory = DefaultCategory;
        }

        /// <summary>
        /// The category that the indexer reads first and writes to.
        /// </summary>
        public string CurrentCategory { get; set; }

        public string EcuMnemonic { get; set; }

        public Dictionary<string, Dictionary<string, string>> GetDictionaries()
        {
            if (!_dictionaries.ContainsKey(CurrentCategory))
            {
                _dictionaries[CurrentCategory] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }

            return _dictionaries;
        }

        /// <summary>
        /// Adds (or replaces) a parameter in a category.
        /// </summary>
        public void Add(string category, string parameter, string value)
        {
            Dictionary<string, string> values;
            if (!_dictionaries.TryGetValue(category, out values))
            {
                values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                _dictionaries[category] = values;
            }

            values[parameter] = value;
        }

        /// <summary>
        /// Sets the values used for keys that no category holds.
        /// </summary>
        public void SetDefaults(PhysicalLayerSettings settings)
        {
            _defaults = settings == null ? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) : settings.GetDefaultDictionary();
        }

        public bool KeyExists(string key)
        {
            string value;
            return TryGetValue(key, out value);
        }

        /// <summary>
        /// Whether the category holds the key.
        /// </summary>
        public bool KeyExists(string category, string key)
        {
            Dictionary<string, string> values;
            return _dictionaries.TryGetValue(category, out values) && values.ContainsKey(key);
        }

        public bool ContainsKey(string key)
        {
            return KeyExists(key);
        }

        public string this[string key]
        {
            get
            {
                string value;
                if (!TryGetValue(key, out value))
                {
                    throw new KeyNotFoundException("Configuration has no value for " + key);
                }

                return value;
            }

            set
            {
                Add(CurrentCategory, key, value);
            }
        }

        public string this[string category, string key]
        {
            get { return _dictionaries[category][key]; }
            set { Add(category, key, value); }
        }

        public bool TryGetValue(string key, out string value)
        {
            Dictionary<string, string> current;
            if (_dictionaries.TryGetValue(CurrentCategory, out current) && current.TryGetValue(key, out value))
            {
                return true;
            }

            foreach (Dictionary<string, string> category in _dictionaries.Values)
            {
                if (category.TryGetValue(key, out value))
                {
                    return true;
                }
            }

            return _defaults.TryGetValue(key, out value);
        }

        /// <summary>
        /// A copy with the same categories, so that a channel can change its own settings.
        /// </summary>
        public Configuration Clone()
        {
            Configuration copy = new Configuration(_dictionaries);
            copy.CurrentCategory = CurrentCategory;
            copy.EcuMnemonic = EcuMnemonic;
            copy._defaults = new Dictionary<string, string>(_defaults, StringComparer.OrdinalIgnoreCase);
            return copy;
        }

        /// <summary>
        /// Every setting as one dictionary: defaults, then the categories, the current one last.
        /// </summary>
        public Dictionary<string, string> GetDefaultDictionary()
        {
            Dictionary<string, string> values = new Dictionary<string, string>(_defaults, StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, Dictionary<string, string>> category in _dictionaries.Where(c => !string.Equals(c.Key, CurrentCategory, StringComparison.OrdinalIgnoreCase)).Concat(_dictionaries.Where(c => string.Equals(c.Key, CurrentCategory, StringComparison.OrdinalIgnoreCase))))
            {
                foreach (KeyValuePair<string, string> value in category.Value)
                {
                    values[value.Key] = value.Value;
                }
            }

            return values;
        }

        public IEnumerable<string> Keys
        {
            get { return _dictionaries.Values.SelectMany(d => d.Keys).Concat(_defaults.Keys).Distinct(StringComparer.OrdinalIgnoreCase); }
        }
    }
}
