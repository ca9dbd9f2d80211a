/*
 * Imports a connection configuration from a folder holding exactly one .properties file and keeps
 * it under a per-machine registry key. SetIXLARENPropertiesDirectory finds the file, and
 * ProcessIXLARENPropertiesFile parses it into the private fields. When all required values are
 * present, it empties the shared data folder, copies the key and certificate files there and
 * writes every value to the registry. At start InitialiseTab reads those values back through the
 * Get methods, and GetIXLARENPropertiesStatus turns the fields into the status label text. The two
 * radios map onto the base class's wireless and not-in-use settings.
 */
using System.Windows.Forms;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System;

namespace ConfigurationUtility
{
    /// <summary>
    /// Network tab: imports a properties file with its key and certificate into a shared folder,
    /// and stores the values under the IXLAREN registry key.
    /// </summary>
    public class Ixlaren : DataServer
    {
        /// <summary>
        /// Names are compared case-insensitively with the start of each trimmed line, so
        /// "CLIENTID=x" and "clientId = x" both match.
        /// </summary>
        private string _certFilePropertyName = "certificateFile";
        private string _privateKeyPropertyName = "privateKeyFile";
        private string _siteNumberPropertyName = "siteNumber";
        private string _topicPrefixPropertyName = "topicPrefix";
        private string _clientIdPropertyName = "clientId";
        private string _clientEndPointPropertyName = "clientEndpoint";

        /// <summary>
        /// Set only when a browse finds exactly one properties file; otherwise it keeps its
        /// previous value, which stays empty until the first such browse.
        /// </summary>
        private string _propertiesFilePath;
        /// <summary>
        /// Destination path inside IXLARENDirectory, not the source path; it stays empty while the
        /// matching source file is not found beside the properties file.
        /// </summary>
        private string _privateKeyPath = string.Empty;
        private string _certificatePath = string.Empty;

        // properties in upload properties file
        private bool _userHasSelectedDirectory;
        /// <summary>
        /// Raw file names as written in the properties file, relative to that file's folder; the
        /// two paths above are derived from them.
        /// </summary>
        private string _certFile;
        private string _privateKey;
        private string _siteNumber;
        private string _topicPrefix;
        private string _clientId;
        private string _clientEndPoint;
        
        /// <summary>
        /// All IXLAREN values are read and written under LocalMachine.
        /// </summary>
        private RegistryKey rkHKLMKey = Registry.LocalMachine;
        protected const string RegistryRoot = @"Software\Elbenor\DataServers\Network";
        protected const string RegistryRootIXLAREN = @"Software\Elbenor\DataServers\Network\IXLAREN";

        /// <summary>
        /// Every field starts empty, which the Get methods read as "not loaded yet" and the status
        /// check reads as "not configured".
        /// </summary>
        public Ixlaren(ConfigUtilityMainForm mainform) : base(mainform)
        {
            m_MainForm.LanguageChangedEvent += new ConfigUtilityMainForm.LanguageChangedDelegate(this.TranslateTab);
            _certFile = string.Empty;
            _privateKey = string.Empty;
            _siteNumber = string.Empty;
            _topicPrefix = string.Empty;
            _clientId = string.Empty;
            _clientEndPoint = string.Empty;
            _propertiesFilePath = string.Empty;
        }

        public override string GetServerKeyName()
        {
            return "Network";
        }

        public override string GetServerName()
        {
            return @"IXLAREN\TorveDor.exe";
        }

        private string IXLARENDirectory
        {
            get
            {
                // Machine-wide common application data folder, so every user of the machine shares
                // the imported files.
                return Path.Combine( Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Elbenor\TorveDor");
            }
        }

        /// <summary>
        /// Copy the source file to the relevant directory
        /// </summary>
        private bool CopyFileToDirectory(string sourceFilePath, string destinationFilePath)
        {
            // Overwrites any existing destination and creates its folder when needed. Returns
            // false when the source is missing or any exception occurs. The callers in this class
            // ignore the result, so a failed copy shows up only later, as a missing file in the
            // status check.
            try
            {
                if (File.Exists(sourceFilePath))
                { 
                    if (!Directory.Exists(Path.GetDirectoryName(destinationFilePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(destinationFilePath));
                    }
                    File.Copy(sourceFilePath, destinationFilePath, true);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        public override void InitialiseTab()
        {
            // Registry values are read before the status is built, and _userHasSelectedDirectory
            // is still false here, so the label shows the stored configuration or "not
            // configured", never a file-not-found message.
            ReadPropetiesFromRegistry();
            LoadSettings();
            UpdateTab();
            TranslateTab();
            UpdatePropertiesStatus();
        }

        private void TranslateTab()
        {
			m_MainForm.IxlarenTab.Text = LanguageManager.Instance.Translator("ixlaren");
			m_MainForm.IxlarenConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
			m_MainForm.IxlarenNotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
			m_MainForm.IxlarenEnabledRadio.Text = LanguageManager.Instance.Translator("enabled");
        }

        protected override void LoadSettings()
        {
            base.LoadSettings();
        }

        public override void SaveSettings()
        {
            base.SaveSettings();
        }

        private void UpdateTab()
        {
            // Enabled shows only when the stored setting is wireless and the base class also
            // reports the generic wireless server as available; any other case shows not in use.
            if (IsWirelessServer() && IsGenericWirelessAvailable())
            {
                m_MainForm.IxlarenEnabledRadio.Checked = true;
                m_MainForm.IxlarenNotInUseRadio.Checked = false;
            }
            else
            {
                m_MainForm.IxlarenNotInUseRadio.Checked = true;
                m_MainForm.IxlarenEnabledRadio.Checked = false;
            }
        }

        public void ConnectionChanged()
        {
            // After storing the choice, UpdateTab redraws from the stored state, so choosing
            // enabled while no server is available falls back to showing not in use.
            if (m_MainForm.IxlarenNotInUseRadio.Checked)
            {
                SetNotInUse();
            }
            else if (m_MainForm.IxlarenEnabledRadio.Checked)
            {
                SetWirelessServer();
            }
            UpdateTab();
        }

        protected override int GetBaudRate()
        {
            return 57600;
        }

        public void SetIXLARENPropertiesDirectory(string dirPath)
        {
            // This flag lets the next status build report a missing properties file;
            // GetIXLARENPropertiesStatus clears it again on every call.
            _userHasSelectedDirectory = true;
            try
            {
                // Only the top level of the folder is searched; a missing or unreadable folder
                // throws, and the catch below puts the exception message in the label.
                string[] files = Directory.GetFiles(dirPath, "*.properties");
                if (files.Length > 1)
                {
                    m_MainForm.lblIXLARENStatus.Text = LanguageManager.Instance.Translator("aproblemhasoccured") + ":  more than one property file found in folder, unable to proceed";
                }
                else if (files.Length == 1)
                {
                    _propertiesFilePath = files[0];       
                    if (!string.IsNullOrEmpty( _propertiesFilePath) && File.Exists(_propertiesFilePath))
                    {
                        ProcessIXLARENPropertiesFile();
                    }
                }
                
                // With several files, the error text already in the label must not be replaced by
                // the status, and the radios keep their current state.
                if (files.Length > 1)
                {
                    return;
                }

                // A folder with no properties file reaches here with the old path; on a first
                // browse that path is empty, so the status reads "properties file not found".
                UpdatePropertiesStatus();

                // Validity includes the copied key and certificate existing in IXLARENDirectory,
                // so an import whose copies failed selects not in use.
                if (IsValidConfiguration())
                {
                    m_MainForm.IxlarenEnabledRadio.Checked = true;
                }
                else
                {
                    m_MainForm.IxlarenNotInUseRadio.Checked = true;   
                }
            }
            catch (Exception ex)
            {
                m_MainForm.lblIXLARENStatus.Text = LanguageManager.Instance.Translator("aproblemhasoccured") + ": " + ex.Message;
            }
        }

        private void ProcessIXLARENPropertiesFile()
        {
            // All values, including any loaded from the registry, are cleared first so nothing
            // from an earlier configuration survives a file that omits a key.
            _certFile = string.Empty;
            _privateKey = string.Empty;
            _siteNumber = string.Empty;
            _topicPrefix = string.Empty;
            _clientId = string.Empty;
            _clientEndPoint = string.Empty;
            _privateKeyPath = string.Empty;
            _certificatePath = string.Empty;

            // Any read error propagates to the catch in SetIXLARENPropertiesDirectory.
            StreamReader sr = new StreamReader(_propertiesFilePath);
            string line;
            // Each line is tested against all six names with no else, so a key repeated later in
            // the file overrides the earlier one.
            while ((line = sr.ReadLine()) != null)
            {
                if (line.Trim().ToLower().StartsWith(_clientIdPropertyName.ToLower()))
                {
                    if (line.Contains("="))
                    {
                        // The value is everything after the last '=', untrimmed: "clientId=abc"
                        // gives "abc", "clientId = abc" gives " abc", and "clientId=a=b" gives
                        // "b".
                        _clientId = line.Substring(line.LastIndexOf('=') + 1);
                    }
                }
                if (line.Trim().ToLower().StartsWith(_clientEndPointPropertyName.ToLower()))
                {
                    if (line.Contains("="))
                    {
                        _clientEndPoint = line.Substring(line.LastIndexOf('=') + 1);
                    }
                }
                if (line.Trim().ToLower().StartsWith(_siteNumberPropertyName.ToLower()))
                {
                    if (line.Contains("="))
                    {
                        _siteNumber = line.Substring(line.LastIndexOf('=') + 1);
                    }
                }
                if (line.Trim().ToLower().StartsWith(_topicPrefixPropertyName.ToLower()))
                {
                    if (line.Contains("="))
                    {
                        _topicPrefix = line.Substring(line.LastIndexOf('=') + 1);
                    }
                }
                if (line.Trim().ToLower().StartsWith(_privateKeyPropertyName.ToLower()))
                {
                    if (line.Contains("="))
                    {
                        _privateKey = line.Substring(line.LastIndexOf('=') + 1);
                        // File names are relative to the properties file's folder. The stored path
                        // points into IXLARENDirectory, where the copy below puts it, and is empty
                        // when the source file is missing.
                        if (!string.IsNullOrEmpty(_privateKey) && File.Exists(Path.Combine(Path.GetDirectoryName(_propertiesFilePath), _privateKey)))
                        {
                            _privateKeyPath = Path.Combine(IXLARENDirectory, _privateKey);
                        }
                        else
                        {
                            _privateKeyPath = string.Empty;
                        }
                    }
                }
                if (line.Trim().ToLower().StartsWith(_certFilePropertyName.ToLower()))
                {
                    if (line.Contains("="))
                    {
                        _certFile = line.Substring(line.LastIndexOf('=') + 1);
                        if (!string.IsNullOrEmpty(_certFile) && File.Exists(Path.Combine(Path.GetDirectoryName(_propertiesFilePath), _certFile)))
                        {
                            _certificatePath = Path.Combine(IXLARENDirectory, _certFile) ;
                        }
                        else
                        {
                            _certificatePath = string.Empty;
                        }
                    }
                }
            }
            sr.Close();
            // Import runs only when all these values are present; the site number is not part of
            // the test. Otherwise the registry and IXLARENDirectory are left untouched.
            if (!string.IsNullOrEmpty(_clientEndPoint) && !string.IsNullOrEmpty(_clientEndPoint) &&  !string.IsNullOrEmpty(_clientId) && !string.IsNullOrEmpty(_topicPrefix) && !string.IsNullOrEmpty(_privateKeyPath) && !string.IsNullOrEmpty(_certificatePath))
            {
                // Every file directly in the shared folder is deleted before the new copies
                // arrive, so key and certificate files from an earlier import do not linger;
                // subfolders are left alone.
                if (Directory.Exists(IXLARENDirectory))
                {
                    DirectoryInfo info = new DirectoryInfo(IXLARENDirectory);
                    foreach (FileInfo file in info.GetFiles())
                    {
                        file.Delete();
                    } 
                }
                // Each write and each copy swallows its own errors, so one failure does not stop
                // the remaining steps of the import.
                SetClientID();
                SetClientEndpoint();
                SetSiteNumber();
                SetTopicPrefix();
                // The source is the file name joined to the properties file's folder, the same
                // path whose existence set _privateKeyPath above.
                CopyFileToDirectory( Path.Combine( Path.GetDirectoryName(_propertiesFilePath) , _privateKey) , _privateKeyPath);
                SetPrivateKeyFilePath();
                CopyFileToDirectory( Path.Combine(Path.GetDirectoryName(_propertiesFilePath), _certFile), _certificatePath);
                SetCertificateFilePath();
            }
        }

        /// <summary>
        /// Each Get call fills its field from the registry only while that field is empty, which
        /// holds for every field on the first call after construction.
        /// </summary>
        private void ReadPropetiesFromRegistry()
        {
            GetClientID();
            GetClientEndpoint();
            GetTopicPrefix();
            GetPrivateKeyFilePath();
            GetCertificateFilePath();
            GetSiteNumber();
        }

        private void UpdatePropertiesStatus()
        {
            m_MainForm.lblIXLARENStatus.Text = GetIXLARENPropertiesStatus();
        }

        private string GetIXLARENPropertiesStatus()
        {
            StringBuilder sb = new StringBuilder();
            if (_userHasSelectedDirectory == true)
            {
                // A browse that found no usable file reports only that and stops.
                if (string.IsNullOrEmpty(_propertiesFilePath) || File.Exists(_propertiesFilePath) == false)
                {
                    sb.Append(LanguageManager.Instance.Translator("dvsapropertiesfilenotfound"));
                    _userHasSelectedDirectory = false;
                    return sb.ToString();
                }
            }
            // "Not configured" needs every value empty; a single present value leads to the
            // detailed list below instead. It also forces the not-in-use radio.
            if (string.IsNullOrEmpty(_clientEndPoint) && string.IsNullOrEmpty(_clientEndPoint) && string.IsNullOrEmpty(_clientId) && string.IsNullOrEmpty(_topicPrefix) && string.IsNullOrEmpty(_privateKeyPath) && string.IsNullOrEmpty(_certificatePath))
            {
                sb.Append(LanguageManager.Instance.Translator("notconfigured"));
                _userHasSelectedDirectory = false;
                m_MainForm.IxlarenNotInUseRadio.Checked = true;
            }
            else
            {
                if (IsValidConfiguration())
                {
                    // The success text shows the site number, which may be blank because validity
                    // does not depend on it.
                    sb.Append("Configuration OK\n\nSite Number: " + _siteNumber + "\n\nClient ID: " + _clientId);                   
                }
                else
                {
                    if (string.IsNullOrEmpty(_siteNumber))
                    {
                        sb.Append("Site Number not found in properties\n");
                    }
                    if (string.IsNullOrEmpty(_clientEndPoint))
                    {
                        sb.Append("Client End Point not found in properties\n");
                    }
                    if (string.IsNullOrEmpty(_clientId))
                    {
                        sb.Append("Client ID Point not found in properties\n");
                    }
                    if (string.IsNullOrEmpty(_topicPrefix))
                    {
                        sb.Append("Topic Prefix Point not found in properties\n");
                    }
                    // Unlike the other entries, the key and certificate are also checked on disk,
                    // so a stored path whose file was removed is reported as not found.
                    if (string.IsNullOrEmpty(_privateKeyPath) || File.Exists(_privateKeyPath) == false)
                    {
                        sb.Append("Private Key file not found\n");
                    }
                    if (string.IsNullOrEmpty(_certificatePath) || File.Exists(_certificatePath) == false)
                    {
                        sb.Append("Certificate file not found\n");
                    }
                }
            }
            // The flag is cleared on every path, so the file-not-found message appears at most
            // once per browse.
            _userHasSelectedDirectory = false;
            return sb.ToString();
        }

        /// <summary>
        /// Besides the non-empty values, both destination files must exist in IXLARENDirectory.
        /// </summary>
        private bool IsValidConfiguration()
        {
            return (
                      !string.IsNullOrEmpty(_clientEndPoint) &&
                      !string.IsNullOrEmpty(_clientEndPoint) &&
                      !string.IsNullOrEmpty(_clientId) &&
                      !string.IsNullOrEmpty(_topicPrefix) &&
                      !string.IsNullOrEmpty(_privateKeyPath) &&
                      !string.IsNullOrEmpty(_certificatePath) &&
                      File.Exists(_privateKeyPath) &&
                      File.Exists(_certificatePath)
                  );
        }

        /// <summary>
        /// Lazy read: the registry is consulted only while the field is empty. A missing key leaves
        /// the field empty. A missing value makes GetValue return null, so ToString throws and the
        /// catch returns an empty string with the field unchanged.
        /// </summary>
        public string GetPrivateKeyFilePath()
        {
            if (string.IsNullOrEmpty(_privateKeyPath))
            {
                try
                {
                    using (RegistryKey rkIXLARENKey = rkHKLMKey.OpenSubKey(RegistryRootIXLAREN))
                    {
                        if (rkIXLARENKey != null)
                        {
                            _privateKeyPath = rkIXLARENKey.GetValue("PrivateKeyPath").ToString();
                        }
                    }
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            return _privateKeyPath;
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it, so the first import works on a machine without
        /// the key; errors such as denied access are swallowed and the value stays unwritten.
        /// </summary>
        public void SetPrivateKeyFilePath()
        {
            try
            {
                using (RegistryKey rkIXLARENKey = rkHKLMKey.CreateSubKey(RegistryRootIXLAREN))
                {
                    if (rkIXLARENKey != null)
                    {
                        rkIXLARENKey.SetValue("PrivateKeyPath", _privateKeyPath, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same lazy read as GetPrivateKeyFilePath, using the "CertificatePath" value.
        /// </summary>
        public string GetCertificateFilePath()
        {
            if (string.IsNullOrEmpty(_certificatePath))
            {
                try
                {
                    using (RegistryKey rkIXLARENKey = rkHKLMKey.OpenSubKey(RegistryRootIXLAREN))
                    {
                        if (rkIXLARENKey != null)
                        {
                            _certificatePath = rkIXLARENKey.GetValue("CertificatePath").ToString();
                        }
                    }
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            return _certificatePath;
        }

        /// <summary>
        /// Same write and error handling as SetPrivateKeyFilePath, for the "CertificatePath" value.
        /// </summary>
        public void SetCertificateFilePath()
        {
            try
            {
                using (RegistryKey rkIXLARENKey = rkHKLMKey.CreateSubKey(RegistryRootIXLAREN))
                {
                    if (rkIXLARENKey != null)
                    {
                        rkIXLARENKey.SetValue("CertificatePath", _certificatePath, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same lazy read as GetPrivateKeyFilePath, using the "ClientEndPoint" value.
        /// </summary>
        public string GetClientEndpoint()
        {
            if (string.IsNullOrEmpty(_clientEndPoint))
            {
                try
                {
                    using (RegistryKey rkIXLARENKey = rkHKLMKey.OpenSubKey(RegistryRootIXLAREN))
                    {
                        if (rkIXLARENKey != null)
                        {
                            _clientEndPoint = rkIXLARENKey.GetValue("ClientEndPoint").ToString();
                        }
                    }
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            return _clientEndPoint;
        }

        public void SetClientEndpoint()
        {
            try
            {
                using (RegistryKey rkIXLARENKey = rkHKLMKey.CreateSubKey(RegistryRootIXLAREN))
                {
                    if (rkIXLARENKey != null)
                    {
                        rkIXLARENKey.SetValue("ClientEndPoint", _clientEndPoint, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
 
        /// <summary>
        /// Same lazy read as GetPrivateKeyFilePath, using the "ClientID" value.
        /// </summary>
        public string GetClientID()
        {
            if (string.IsNullOrEmpty(_clientId))
            {
                try
                {
                    using (RegistryKey rkIXLARENKey = rkHKLMKey.OpenSubKey(RegistryRootIXLAREN))
                    {
                        if (rkIXLARENKey != null)
                        {
                            _clientId = rkIXLARENKey.GetValue("ClientID").ToString();
                        }
                    }
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            return _clientId;
        }

        public void SetClientID()
        {
            try
            {
                using (RegistryKey rkIXLARENKey = rkHKLMKey.CreateSubKey(RegistryRootIXLAREN))
                {
                    if (rkIXLARENKey != null)
                    {
                        rkIXLARENKey.SetValue("ClientID", _clientId, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same lazy read as GetPrivateKeyFilePath, using the "SiteNumber" value.
        /// </summary>
        public string GetSiteNumber()
        {
            if (string.IsNullOrEmpty(_siteNumber))
            {
                try
                {
                    using (RegistryKey rkIXLARENKey = rkHKLMKey.OpenSubKey(RegistryRootIXLAREN))
                    {
                        if (rkIXLARENKey != null)
                        {
                            _siteNumber = rkIXLARENKey.GetValue("SiteNumber").ToString();
                        }
                    }
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            return _siteNumber;
        }

        /// <summary>
        /// Unlike the other writes during an import, this one can store an empty string, since the
        /// import does not require a site number.
        /// </summary>
        public void SetSiteNumber()
        {
            try
            {
                using (RegistryKey rkIXLARENKey = rkHKLMKey.CreateSubKey(RegistryRootIXLAREN))
                {
                    if (rkIXLARENKey != null)
                    {
                        rkIXLARENKey.SetValue("SiteNumber", _siteNumber, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same lazy read as GetPrivateKeyFilePath, using the "TopicPrefix" value.
        /// </summary>
        public string GetTopicPrefix()
        {
            if (string.IsNullOrEmpty(_topicPrefix))
            {
                try
                {
                    using (RegistryKey rkIXLARENKey = rkHKLMKey.OpenSubKey(RegistryRootIXLAREN))
                    {
                        if (rkIXLARENKey != null)
                        {
                            _topicPrefix = rkIXLARENKey.GetValue("TopicPrefix").ToString();
                        }
                    }
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            return _topicPrefix;
        }

        public void SetTopicPrefix()
        {
            try
            {
                using (RegistryKey rkIXLARENKey = rkHKLMKey.CreateSubKey(RegistryRootIXLAREN))
                {
                    if (rkIXLARENKey != null)
                    {
                        rkIXLARENKey.SetValue("TopicPrefix", _topicPrefix, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
