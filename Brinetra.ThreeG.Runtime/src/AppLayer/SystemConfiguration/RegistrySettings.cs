using Microsoft.Win32;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    /// <summary>
    /// Reads and writes the VCI's values under a registry root, such as
    /// HKCU\Software\Brinetra\OmiPassThruDevice\2.0\Device1.
    /// </summary>
    public class RegistrySettings
    {
        /// <summary>
        /// The DWORD value, or 0 when the key or value is missing.
        /// </summary>
        public uint GetDWORDValue(RegistryKey root, string keyPath, string valueName)
        {
            using (RegistryKey key = root.OpenSubKey(keyPath.TrimEnd('\\')))
            {
                object value = key == null ? null : key.GetValue(valueName);
                return value == null ? 0 : unchecked((uint)System.Convert.ToInt32(value));
            }
        }

        public void SetDWORDValue(RegistryKey root, string keyPath, string valueName, int value)
        {
            using (RegistryKey key = root.CreateSubKey(keyPath.TrimEnd('\\')))
            {
                key.SetValue(valueName, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// The string value, or null when the key or value is missing.
        /// </summary>
        public string GetStringValue(RegistryKey root, string keyPath, string valueName)
        {
            using (RegistryKey key = root.OpenSubKey(keyPath.TrimEnd('\\')))
            {
                object value = key == null ? null : key.GetValue(valueName);
                return value == null ? null : value.ToString();
            }
        }

        public void SetStringValue(RegistryKey root, string keyPath, string valueName, string value)
        {
            using (RegistryKey key = root.CreateSubKey(keyPath.TrimEnd('\\')))
            {
                key.SetValue(valueName, value, RegistryValueKind.String);
            }
        }
    }
}
