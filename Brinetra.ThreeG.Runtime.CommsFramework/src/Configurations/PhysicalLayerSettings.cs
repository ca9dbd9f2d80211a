using System;
using System.Collections.Generic;
using System.Reflection;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Configurations
{
    /// <summary>
    /// Default settings of a physical layer. Each member that is set becomes a configuration
    /// default under its own name (PhysicalLayer, DataRate, BitSamplePoint, UEB_T0_MIN, ...).
    /// </summary>
    public class PhysicalLayerSettings
    {
        protected string PhysicalLayer;
        protected int? DataRate;
        protected bool? FlushBeforeTx;
        protected byte? EcuAddress;
        protected byte? TesterAddress;
        protected byte? FunctionalAddress;
        protected string WakeUpMode;

        public PhysicalLayerSettings()
        {
        }

        /// <summary>
        /// Settings for a named layer with no settings class of its own.
        /// </summary>
        public PhysicalLayerSettings(string physicalLayer)
        {
            PhysicalLayer = physicalLayer;
        }

        /// <summary>
        /// The settings class for a "PhysicalLayer" value ("FT_CAN" gives
        /// FTCANPhysicalLayerSettings), or plain settings naming that layer.
        /// </summary>
        public static PhysicalLayerSettings Create(string physicalLayer)
        {
            if (string.IsNullOrEmpty(physicalLayer))
            {
                return new PhysicalLayerSettings();
            }

            Type type = typeof(PhysicalLayerSettings).Assembly.GetType(typeof(PhysicalLayerSettings).Namespace + "." + physicalLayer.Replace("_", string.Empty) + "PhysicalLayerSettings", false, true);
            return type != null ? (PhysicalLayerSettings)Activator.CreateInstance(type) : new PhysicalLayerSettings(physicalLayer);
        }

        public Dictionary<string, string> GetDefaultDictionary()
        {
            Dictionary<string, string> defaults = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (Type type = GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this);
                    if (value != null && !defaults.ContainsKey(field.Name))
                    {
                        defaults[field.Name] = value.ToString();
                    }
                }
            }

            return defaults;
        }
    }
}
