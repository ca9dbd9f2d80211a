/*
 * Exception for configuration settings failures, with three constructors that pass straight
 * through to ApplicationException.
 */
namespace Brinetra.ThreeG.Utilities.Configuration
{
    using System;

    /// <summary>
    /// The class has no access modifier, so it is internal; code outside this assembly can catch it
    /// only as ApplicationException or Exception.
    /// </summary>
    class ConfigurationSettingsException : ApplicationException
    {
        public ConfigurationSettingsException()
            : base()
        {
        }

        public ConfigurationSettingsException(string message)
            : base(message)
        {
        }

        public ConfigurationSettingsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
