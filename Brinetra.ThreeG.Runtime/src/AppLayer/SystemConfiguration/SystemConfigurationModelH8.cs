using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    /// <summary>
    /// System configuration of the H8 scan tool: its language is read from and set on the tool
    /// through the shared H8Model. The tool is reached over its serial link, so it has no IP
    /// address, connection mode, wireless setting or company details of its own.
    /// </summary>
    public class SystemConfigurationModelH8 : AppLayerModelBaseH8, ISystemConfigurationModel
    {
        /// <summary>
        /// The tool holds no IP address, so this model never raises it.
        /// </summary>
        public event EventHandler<FeedbackEventIPAddressConfig> IPAddressConfiguration { add { } remove { } }

        /// <summary>
        /// Raised with the tool's language, as a culture code, whenever the tool reports its
        /// languages or confirms a change.
        /// </summary>
        public event EventHandler<FeedbackEventLanguageConfig> LanguageConfiguration;

        public SystemConfigurationModelH8()
        {
            H8Model.Instance._languageSupportReceived += new EventHandler<LanguageSupportEventArgs>(Instance__languageSupportReceived);
            H8Model.Instance._languageChanged += new EventHandler<EventArgs>(Instance__languageChanged);
        }

        protected override void ActivateModel(bool activate)
        {
            // The tool is asked for its languages each time the tab is selected; the answer comes
            // back through LanguageConfiguration.
            if (activate)
            {
                H8Model.Instance.GetLanguageSupport();
            }
        }

        void Instance__languageSupportReceived(object sender, LanguageSupportEventArgs e)
        {
            RaiseLanguageConfiguration(e.Support.ActiveLanguage);
        }

        void Instance__languageChanged(object sender, EventArgs e)
        {
            RaiseLanguageConfiguration(H8Model.Instance.CurrentLanguage);
        }

        private void RaiseLanguageConfiguration(ScanToolLanguage language)
        {
            if (LanguageConfiguration != null)
            {
                LanguageConfiguration(this, new FeedbackEventLanguageConfig(LanguageSupport.ToCutureCode(language)));
            }
        }

        /// <summary>
        /// The tool's languages, keyed by name (for example "French") with their culture code.
        /// Empty until the tool has reported its languages.
        /// </summary>
        public Dictionary<string, string> SupportedLanguages
        {
            get
            {
                Dictionary<string, string> languages = new Dictionary<string, string>();
                foreach (ScanToolLanguage language in H8Model.Instance.SupportedLanguages)
                {
                    languages[language.ToString()] = LanguageSupport.ToCutureCode(language);
                }
                return languages;
            }
        }

        /// <summary>
        /// The name of the tool's current language, a key of SupportedLanguages.
        /// </summary>
        public string CurrentLanguage
        {
            get
            {
                return H8Model.Instance.CurrentLanguage.ToString();
            }
            set
            {
                RequestLanguageChange(value);
            }
        }

        /// <summary>
        /// Asks the tool to switch to a language it supports. Returns false for a language the
        /// tool does not list, for its current language, or when the tool cannot take the request
        /// now; the change itself is confirmed later through LanguageConfiguration.
        /// </summary>
        public bool RequestLanguageChange(string language)
        {
            string cultureCode;
            if (language == null || language == CurrentLanguage || !SupportedLanguages.TryGetValue(language, out cultureCode))
            {
                return false;
            }
            return H8Model.Instance.SetLanguage(LanguageSupport.FromCutureCode(cultureCode));
        }

        /// <summary>
        /// The user settings file is shared with the dealer model, so the path is set there.
        /// </summary>
        public string UserSettingsFilePath
        {
            set
            {
                UserSettings.Instance.FilePath = value;
            }
        }

        // The members below have no meaning for the serial scan tool, as in the other H8 models.
        public List<ConnectionMode> SupportedConnectionModes
        {
            get { throw new NotSupportedException(); }
        }

        public ConnectionMode CurrentConnectionMode
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public bool WirelessConfigured
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public string CurrentCompanyName
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public string CurrentCompanyAddress
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public string CurrentCompanyTelephone
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
    }
}
