using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Brinetra.ThreeG.Utilities
{
    /// <summary>
    /// Reads the "add" entries of the running program's own configuration file
    /// (for example MyProgram.exe.config), such as appSettings and connectionStrings.
    /// </summary>
    public static class ConfigFileManager
    {
        /// <summary>
        /// The configuration file of the running program.
        /// </summary>
        public static string ConfigFilePath
        {
            get { return AppDomain.CurrentDomain.SetupInformation.ConfigurationFile; }
        }

        /// <summary>
        /// The value attribute of the add entry of a section whose key attribute has the given
        /// value, e.g. ("connectionStrings", "name", "Db", "connectionString"); null when the file,
        /// the section or the entry is missing.
        /// </summary>
        public static string GetConfigAddElement(string section, string keyAttribute, string keyValue, string valueAttribute)
        {
            string value = null;
            foreach (XmlElement add in GetAddElements(section))
            {
                if (add.GetAttribute(keyAttribute) == keyValue && add.HasAttribute(valueAttribute))
                    value = add.GetAttribute(valueAttribute);
            }
            return value;
        }

        /// <summary>
        /// All add entries of a section as key attribute to value attribute; a later entry
        /// replaces an earlier one with the same key, as in the .NET configuration.
        /// </summary>
        internal static Dictionary<string, string> GetConfigAddElements(string section, string keyAttribute, string valueAttribute)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (XmlElement add in GetAddElements(section))
            {
                if (add.HasAttribute(keyAttribute))
                    values[add.GetAttribute(keyAttribute)] = add.GetAttribute(valueAttribute);
            }
            return values;
        }

        static IEnumerable<XmlElement> GetAddElements(string section)
        {
            string path = ConfigFilePath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                yield break;

            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(path);
            if (document.DocumentElement == null)
                yield break;

            foreach (XmlNode node in document.DocumentElement.GetElementsByTagName(section))
                foreach (XmlNode child in node.ChildNodes)
                {
                    XmlElement add = child as XmlElement;
                    if (add != null && add.Name == "add")
                        yield return add;
                }
        }
    }
}
