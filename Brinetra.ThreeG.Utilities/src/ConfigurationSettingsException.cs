/*
 * Internal ApplicationException subclass whose three constructors pass an optional message and
 * inner exception straight to the base class.
 */
using System;

namespace Brinetra.ThreeG.Utilities
{
    internal class ConfigurationSettingsException : ApplicationException
    {
        public ConfigurationSettingsException() { }
        public ConfigurationSettingsException(string message) : base(message) { }
        public ConfigurationSettingsException(string message, Exception innerException) : base(message, innerException) { }
    }
}
