/*
 * Holds the settings behind a system configuration screen and keeps them in three stores. Company
 * details go through the UserSettings singleton, device connection settings go to the current
 * user's registry, and logging options go to an XML file under DataDirectory. The company detail
 * setters raise _saveRequired so that SetCompanyDetails writes to disk only after an edit. Bug
 * reports go out either as a mailto link or through an SMTP handler, whose status callbacks are
 * turned into MailState events. Firmware checks shut down the running comms before opening a
 * J2534UpdateCheck, which is kept in a field so that later update and close calls reuse the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using Microsoft.Win32;

using Brinetra.ThreeG.Runtime.AppLayer.J2534UpdateChecker;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.CommonControls.SMTPMail;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.JobSheet;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;


namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    /// <summary>
    /// The registry-backed properties read the registry on every access, while the supported and
    /// current connection modes are cached after their first read.
    /// </summary>
    public class SystemConfigurationModel : AppLayerModelBase, ISystemConfigurationModel
    {
        /// <summary>
        /// Values passed to _updateMailSending listeners; emailer__mailStatusUpdate maps each SMTP
        /// send status onto one of these.
        /// </summary>
        public enum MailState
        {
            idle = 0,
            initialised = 1,
            sending = 2,
            sendingFailed = 3,
            sendingComplete = 4
        }

        /// <summary>
        /// Stays empty until PopulateLoggingSettings sets it, so read it only after that call.
        /// </summary>
        public string XmlDocumentPath
        {
            get
            {
                return _xmlDocumentPath;
            }
        }

        private string _xmlDocumentPath = string.Empty;


        /// <summary>
        /// Created in the constructor, so every registry read and write below goes through this one
        /// instance.
        /// </summary>
        private RegistrySettings _registrySettings;

        private List<ConnectionMode> _supportedConnectionModes = new List<ConnectionMode>();

        public List<ConnectionMode> SupportedConnectionModes
        {
            get
            {
                // The list is filled only while it is empty. If no flag is set it is rebuilt on
                // every read, but once filled, later flag changes are not seen.
                if (_supportedConnectionModes.Count == 0)
                {
                    if (ConnectionModesConfiguration.USB)
                    {
                        _supportedConnectionModes.Add(new ConnectionMode(ConnectionModes.USB));
                    }
                    if (ConnectionModesConfiguration.WiFi)
                    {
                        _supportedConnectionModes.Add(new ConnectionMode(ConnectionModes.Wifi));
                    }
                    if (ConnectionModesConfiguration.Bluetooth)
                    {
                        _supportedConnectionModes.Add(new ConnectionMode(ConnectionModes.Bluetooth));
                    }
                }
                // The cached list itself is returned, so a caller that adds or removes items
                // changes what every later caller sees.
                return _supportedConnectionModes;
            }
        }

        public string UserSettingsFilePath
        {
            set
            {
                // Only points the singleton at a file and loads nothing; LoadSettingsFile(string)
                // sets the path and reloads in one call.
                UserSettings.Instance.FilePath = value;
            }
        }

        private ConnectionMode _currentConnectionMode;

        public ConnectionMode CurrentConnectionMode
        {
            get
            {
                // The first read takes SelectedMode from the registry; later reads return the
                // cached object even if the registry changes.
                if (_currentConnectionMode == null)
                {
                    _currentConnectionMode = GetConnectionMode();
                }
                return _currentConnectionMode;
            }
            set
            {
                // The registry is written before the cache, so if the write throws, the cached
                // mode keeps its old value.
                SetConnectionMode(value);
                _currentConnectionMode = value;
            }
        }

        private string _currentLanguage = string.Empty;

        private string _currentCompanyName = string.Empty;

        public string CurrentCompanyName
        {
            get
            {
                return _currentCompanyName;
            }
            set
            {
                // Each company setter marks a save as needed even when the new value equals the
                // old one.
                _currentCompanyName = value;
                _saveRequired = true;
            }
        }

        private string _currentCompanyAddress = string.Empty;

        public string CurrentCompanyAddress
        {
            get
            {
                return _currentCompanyAddress;
            }
            set
            {
                _currentCompanyAddress = value;
                _saveRequired = true;
            }
        }

        private string _currentCompanyTelephone = string.Empty;

        public string CurrentCompanyTelephone
        {
            get
            {
                return _currentCompanyTelephone;
            }
            set
            {
                _currentCompanyTelephone = value;
                _saveRequired = true;
            }
        }

        /// <summary>
        /// Set by the company detail setters and read by SetCompanyDetails, which does not clear
        /// it; callers reset it through SaveRequired.
        /// </summary>
        private bool _saveRequired;

        public bool SaveRequired
        {
            get
            {
                return _saveRequired;
            }
            set
            {
                _saveRequired = value;
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public SystemConfigurationModel()
        {
            _registrySettings = new RegistrySettings();
        }

        public string CurrentLanguage
        {
            get
            {
                return _currentLanguage;
            }
            set
            {
                _currentLanguage = value;
            }
        }

        /// <summary>
        /// Used to get whether we are wirelessly configured or not
        /// </summary>
        public bool WirelessConfigured
        {
            get
            {
                // True only when the stored DWORD is exactly 1; 0 or any other value reads as
                // false, and the setter writes only 1 or 0.
                return ((uint)_registrySettings.GetDWORDValue(Registry.CurrentUser, @"SOFTWARE\Brinetra\OmiPassThruDevice\2.0\Device1",
                   "WirelessConfigured") == 1);
            }
            set
            {
                int wirelessConfigured = value ? 1 : 0;
                _registrySettings.SetDWORDValue(Registry.CurrentUser, @"SOFTWARE\Brinetra\OmiPassThruDevice\2.0\Device1",
                    "WirelessConfigured", wirelessConfigured);
            }
        }

        #region Custom events
        /// <summary>
        /// Raised by ChangeUiState with a MailStateEventArgs for each mapped SMTP status change.
        /// </summary>
        public event EventHandler<MailStateEventArgs> _updateMailSending;
        #endregion Custom events

        /// <summary>
        /// Replaced on each SMTP SendBugReport call, and the status handler is attached to the new
        /// instance.
        /// </summary>
        private SMTPEmailHandler _emailer;

        public string GetLoadedAssemblies(string dynamicVersion, string dynamicDate, string assemblyVersion, string loadedAssemblies, string codeBase)
        {
            // Builds an HTML page in which the parameters are label text: a version line, a date
            // line, a heading, and the labels for each assembly's version and code base lines.
            string loadedAssembliesString = "<html>";
            loadedAssembliesString += "\r\n<head>";
            loadedAssembliesString += "\r\n\t<title>About</Title>";
            loadedAssembliesString += "\r\n</head>";
            loadedAssembliesString += "\r\n<body bgcolor='White'>";
            loadedAssembliesString += "\r\n<font color=\"#000000\" face=\"Tahoma\">";
            loadedAssembliesString += "<br>";
            loadedAssembliesString += "\r\n<b><font size=\"3\">Version :  </font><font size=\"3\"> </font></b><b><font size=\"3\">" + dynamicVersion + "</font></u><font size=\"3\"> <br></b>";
            loadedAssembliesString += "<br>";
            loadedAssembliesString += "\r\n<b><font size=\"2\">Date : </font><font size=\"2\"> </font></b><b><font size=\"2\">" + dynamicDate + "</font></u><font size=\"2\"> <br></b>";
            loadedAssembliesString += "<br>";
            loadedAssembliesString += "\r\n<b><u><font size=\"2\">" + loadedAssemblies + "</font></u><font size=\"2\"> <br></b>";

            string loadedAssembliesCopy = "";

            // Only assemblies whose EscapedCodeBase is a non-empty file URI are listed, so
            // assemblies with no code base are skipped. Each listed assembly adds a bold name,
            // then "assemblyVersion: " and its Version, then "codeBase: " and its file URI.
            Assembly[] defaultDomainAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly defaultDomainAssembly in defaultDomainAssemblies)
            {
                AssemblyName AssemblyName = defaultDomainAssembly.GetName();
                if (AssemblyName.EscapedCodeBase != null && AssemblyName.EscapedCodeBase.Length > 0 && new Uri(AssemblyName.EscapedCodeBase).Scheme == Uri.UriSchemeFile)
                {
                    new StringBuilder(AssemblyName.EscapedCodeBase).Replace("file:///", "").Replace("/", "\\");
                    loadedAssembliesCopy += "<br>";
                    loadedAssembliesCopy += "<br>" + "<b>" + AssemblyName.Name + "</b>";
                    loadedAssembliesCopy += "<br>" + assemblyVersion + ": " + AssemblyName.Version;
                    loadedAssembliesCopy += "<br>" + codeBase + ": " + AssemblyName.EscapedCodeBase;
                    loadedAssembliesCopy += "\r\n\r\n";
                }
            }
            // The assembly entries go after the heading and before the closing tags.
            loadedAssembliesString += loadedAssembliesCopy;

            loadedAssembliesString += "</font></body></html>";

            return loadedAssembliesString;
        }

        public void LoadSettingsFile(string filePath)
        {
            // A null or empty path keeps whatever file the singleton already points to, and that
            // file is then reloaded.
            if (!string.IsNullOrEmpty(filePath))
            {
                UserSettings.Instance.FilePath = filePath;
            }

            LoadSettingsFile();
        }

        protected void LoadSettingsFile()
        {
            // Update our current settings to persisted settings
            ConfigCompanyDetails details = UserSettings.Instance.GetCompanyDetails();
            // Fields are assigned directly, bypassing the setters, so reloading does not mark a
            // save as needed.
            _currentCompanyName = details.Name;
            _currentCompanyAddress = details.Address;
            _currentCompanyTelephone = details.Telephone;
        }

        /// <summary>
        /// Provides a means of retrieving the currently persisted Company Details
        /// </summary>
        /// <returns></returns>
        public CompanyDetails GetCompanyDetails()
        {
            // The details are loaded first only if the singleton reports no file loaded yet.
            if (!UserSettings.Instance.FileLoaded)
            {
                LoadSettingsFile();
            }
            // Built from the saved details, not from the Current* fields, so edits that have not
            // been saved are not in the result.
            return new CompanyDetails(UserSettings.Instance.SavedCompanyDetails.Name, UserSettings.Instance.SavedCompanyDetails.Address, UserSettings.Instance.SavedCompanyDetails.Telephone);
        }

        /// <summary>
        /// Saves the details as persisted settings to the configured file
        /// </summary>
        public void SetCompanyDetails()
        {
            // Nothing is written unless a company setter or SaveRequired has set the flag since
            // the last reset.
            if (_saveRequired)
            {
                UserSettings.Instance.SavedCompanyDetails = new ConfigCompanyDetails(CurrentCompanyName, CurrentCompanyAddress, CurrentCompanyTelephone);
                UserSettings.Instance.SaveCompanyDetails();
            }
        }

        public void SendBugReport(string emailBody)
        {
            // Set up the filename for exception report.
            string filename = Environment.CurrentDirectory + @"\Exception.txt";

            // Read the support email address from the app.config file
            string supportEmailAddress = ConfigurationManager.AppSettings["SupportEmailAddress"];
            // The body is escaped with Uri.EscapeDataString but the address and subject are
            // inserted as they are. A missing SupportEmailAddress setting gives a URI that starts
            // "mailto:?subject=".
            string subject = "MTS1 Bug Report";
            Process process = new Process();
            // Configure the process using the StartInfo properties.
            process.StartInfo.FileName = String.Format(@"mailto:{0}?subject={1}&body={2}", supportEmailAddress, subject, Uri.EscapeDataString(emailBody ?? string.Empty));
            // Starting a mailto URI depends on shell execution handing it to the registered mail
            // handler; nothing here waits for or checks the result.
            process.Start();
        }

        /// <param name="description">Description and steps to recreate</param>
        public bool SendBugReport(string contactName, string contactEmail, string description, string steps)
        {
            // The outcome of delivery reaches callers through _updateMailSending events raised by
            // emailer__mailStatusUpdate, not through this return value.
            bool messageSent = false;
            string emailBody = "";
            _emailer = new SMTPEmailHandler();
            _emailer._mailStatusUpdate += new EventHandler<SMTPStatusEventArgs>(emailer__mailStatusUpdate);
            emailBody = _emailer.FormatEmailBody(contactName, contactEmail, description, steps);
            _emailer.InitialiseErrorMailSend("MTS Bug Report", emailBody);
            _emailer.SendEmail();
            return messageSent;
        }

        private void emailer__mailStatusUpdate(object sender, SMTPStatusEventArgs e)
        {
            // The three failure statuses all become sendingFailed, so listeners cannot tell a
            // configuration failure from a send failure.
            switch (e.MailStatus)
            {
                case SendStatusType.Idle:
                    ChangeUiState(MailState.idle);
                    break;
                case SendStatusType.SendingFailed:
                case SendStatusType.ConfigurationFailed:
                case SendStatusType.InitialiseFailed:
                    ChangeUiState(MailState.sendingFailed);
                    break;
                case SendStatusType.Initialised:
                    ChangeUiState(MailState.initialised);
                    break;
                // Configured means the report is being sent. No event is raised while sending, so
                // listeners stay in the initialised state until a final status arrives. Statuses not listed here also raise nothing.
                case SendStatusType.Configured:
                    break;
                case SendStatusType.Sent:
                    ChangeUiState(MailState.sendingComplete);
                    break;
            }
        }

        private void ChangeUiState(MailState mailState)
        {
            // The event is raised only when a handler is attached; otherwise the state change is
            // dropped.
            MailStateEventArgs e = new MailStateEventArgs(mailState);
            if (_updateMailSending != null)
                _updateMailSending(this, e);
        }

        /// <summary>
        /// The languages SelectLanguage(int) offers, by name with their culture, in its index order.
        /// </summary>
        public Dictionary<string, string> SupportedLanguages
        {
            get
            {
                // A new dictionary is built on every read, so changing the returned instance does
                // not affect later reads.
                return new Dictionary<string, string> { { "English", "en-GB" }, { "Italian", "it-IT" }, { "French", "fr-FR" }, { "Portuguese", "pt-PT" }, { "Spanish", "es-ES" } };
            }
        }

        public void SelectLanguage(int selectedIndex)
        {
            Culture m_culture;
            CultureInfo cultInfo;
            // Indexes 0 to 4 match SupportedLanguages. Any other index falls back to en-GB: index
            // 2 gives fr-FR and index 7 gives en-GB.
            switch (selectedIndex)
            {
                case 0:
                    m_culture = Culture.enGB;
                    cultInfo = new CultureInfo("en-GB");
                    break;
                case 1:
                    m_culture = Culture.itIT;
                    cultInfo = new CultureInfo("it-IT");
                    break;
                case 2:
                    m_culture = Culture.frFR;
                    cultInfo = new CultureInfo("fr-FR");
                    break;
                case 3:
                    m_culture = Culture.ptPT;
                    cultInfo = new CultureInfo("pt-PT");
                    break;
                case 4:
                    m_culture = Culture.esES;
                    cultInfo = new CultureInfo("es-ES");
                    break;
                default:
                    m_culture = Culture.enGB;
                    cultInfo = new CultureInfo("en-GB");
                    break;
            }
            SelectLanguage(m_culture, cultInfo);
        }

        public void SelectLanguage(Culture culture, CultureInfo cultInfo)
        {
            SelectLanguage(cultInfo);
        }

        public void SelectLanguage(CultureInfo cultInfo)
        {
            // The culture is published to the hub as a one-entry map under HubAccessId.Culture;
            // subscribers to that key apply it.
            IDictionary<HubAccessId, object> data = new Dictionary<HubAccessId, object>();
            data.Add(HubAccessId.Culture, cultInfo);
            ap.SetData(data);
        }

        public string SelectLanguageFromConfig()
        {
            try
            {
                // A missing key returns null rather than "English"; the fallback applies only when
                // reading the configuration throws.
                return ConfigurationManager.AppSettings["LanguageSettings"];
            }
            catch
            {
                return "English";
            }
        }

        public uint SelectedMode()
        {
            // Returns the raw DWORD that GetConnectionMode also reads.
            return _registrySettings.GetDWORDValue(Registry.CurrentUser, @"Software\Brinetra\OmiPassThruDevice\2.0\Device1",
                "SelectedMode");
        }

        public void SetSelectedMode(int currentVCISetting)
        {
            // Writes the same value that backs CurrentConnectionMode, but the cached mode is not
            // updated by this call.
            _registrySettings.SetDWORDValue(Registry.CurrentUser, @"Software\Brinetra\OmiPassThruDevice\2.0\Device1",
                    "SelectedMode", currentVCISetting);
        }

        public string FormatIpAddress()
        {
            // Reads the stored address string and returns it with every octet padded to three
            // digits.
            return FormatIPAddress(_registrySettings.GetStringValue(Registry.CurrentUser, @"Software\Brinetra\OmiPassThruDevice\2.0\Device1\OCII Socket Mode", "IP Address"));
        }

        public void SetIpAddress(string ipAddress)
        {
            _registrySettings.SetStringValue(Registry.CurrentUser, @"Software\Brinetra\OmiPassThruDevice\2.0\Device1\OCII Socket Mode", "IP Address", ipAddress);
        }

        private string FormatIPAddress(string ipAddress)
        {
            string workStr = string.Empty;
            string[] segments = ipAddress.Split('.');
            for (int i = 0; i < segments.Length; i++)
            {
                segments[i] = segments[i].PadLeft(3, char.Parse("0"));
                workStr = workStr + segments[i] + ".";
            }
            // Removes the dot left after the last segment.
            workStr = workStr.Remove(workStr.Length - 1, 1);
            return workStr;
        }

        public bool CheckInput(string mask, string text)
        {
            // The mask is compiled on every call. IgnorePatternWhitespace makes spaces in the mask
            // ignored and # start a comment, and ExplicitCapture stops unnamed groups from
            // capturing. An invalid mask throws ArgumentException.
            Regex validator = new Regex(mask, RegexOptions.IgnoreCase
                                        | RegexOptions.ExplicitCapture
                                        | RegexOptions.IgnorePatternWhitespace);
            // IsMatch succeeds on a match anywhere in the text, so a mask must be anchored with ^
            // and $ to check the whole input.
            return validator.IsMatch(text);
        }

        public XmlDocument PopulateLoggingSettings()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources such as DTDs referenced by the file are not
            // fetched during Load.
            doc.XmlResolver = null;
            // DataDirectory is joined by plain concatenation, so it must end with a path
            // separator. A missing ConfigFile setting throws here because ToString is called on
            // null.
            _xmlDocumentPath = DataDirectory + ConfigurationManager.AppSettings["ConfigFile"].ToString();
            if (!File.Exists(_xmlDocumentPath))
            {
                if (!Directory.Exists(DataDirectory))
                {
                    Directory.CreateDirectory(DataDirectory);
                }
                // On first run the template is read from the ConfigFile path relative to the
                // current directory. The template must contain /Config/logFile/File with a value
                // attribute, because the result of the next line is dereferenced directly.
                doc.Load(ConfigurationManager.AppSettings["ConfigFile"].ToString());
                SelectSingleNodeFile(doc).Attributes["value"].Value = DataDirectory + @"LogFiles\ThreeGLog.log";
                // The copy with the log path pointed under DataDirectory is saved, then reloaded
                // so the returned document reflects the saved file.
                doc.Save(_xmlDocumentPath);
                doc.Load(_xmlDocumentPath);
            }
            else
            {
                doc.Load(_xmlDocumentPath);
            }
            return doc;
        }

        public void LoggingSettingsSave(XmlDocument doc)
        {
            // Depends on PopulateLoggingSettings having run first; before that the path is empty
            // and Save throws.
            doc.Save(_xmlDocumentPath);
        }

        public XmlNode SelectSingleNodeTraceFlag(XmlDocument doc, string name)
        {
            // Returns the level child of the first traceFlag whose name attribute equals name, or
            // null if none matches.
            return doc.SelectSingleNode("/Config/traceFlag[@name='" + name + "']/level");
        }

        public XmlNode SelectSingleNodeFile(XmlDocument doc)
        {
            // Returns null when the node is absent; PopulateLoggingSettings relies on it being
            // present.
            return doc.SelectSingleNode("/Config/logFile/File");
        }

        public XmlNode SelectSingleNodeMaxFileSize(XmlDocument doc)
        {
            return doc.SelectSingleNode("/Config/logFile/maximumFileSize");
        }

        public XmlNode SelectSingleNodeMaxSizeRollBackups(XmlDocument doc)
        {
            return doc.SelectSingleNode("/Config/logFile/maxSizeRollBackups");
        }

        public void StartProcess(string processName)
        {
            using (Process p = new Process())
            {
                // Configure the process using the StartInfo properties.
                p.StartInfo.FileName = "notepad.exe";
                // The argument is passed to Notepad as a file to open, whatever the method name
                // suggests. Disposing the Process releases its handle without closing the editor.
                p.StartInfo.Arguments = processName;
                p.Start();
            }
        }

        public bool RequestLanguageChange(string language)
        {
            bool result = false;
            // The comparison is ordinal and case sensitive. A repeated request for the same
            // language returns false, and the culture itself is applied elsewhere through
            // SelectLanguage.
            if (language != _currentLanguage)
            {
                _currentLanguage = language;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Null until CheckForJ2534Update or the fallback path of ReadPassThruVersion runs; each of
        /// those calls replaces it with a new instance.
        /// </summary>
        private J2534UpdateCheck _j2534Updater = null;

        public J2534UpdateCheck J2534Updater
        {
            get 
            {
                return _j2534Updater;
            }
        }

        public Error CheckForJ2534Update(out bool updateRequired, out string currentFirmware, out string availableFirmware, out string passThruDll)
        {
            Error pResult = null;
            // The out values are set first so that they are defined even when an earlier step
            // returns an error.
            updateRequired = false;
            currentFirmware = "";
            availableFirmware = "";
            passThruDll = "";

            //STOP present SysMgr and just try and communicate with VCI directly
            CleanUpSystemResources();

            // The VCI is reached directly only after the system resources and comms are shut down.
            // If closing fails, that error is returned and no updater is created.
            pResult = CloseDownAllComms();
            if (null == pResult)
            {
                _j2534Updater = new J2534UpdateCheck();
                // A null Error means success. Unlike ReadPassThruVersion, this path does not call
                // CloseDevice, so the updater stays available for ApplyJ2534Update and
                // J2534UpdaterCloseGracefully.
                pResult = _j2534Updater.UpdateRequired(out updateRequired);
                if (null == pResult)
                {
                    //IP datatypes available, return
                    currentFirmware = _j2534Updater.CurrentFWVersion;
                    availableFirmware = _j2534Updater.AvailableFWVersion;
                    passThruDll = _j2534Updater.OmiPtDllVersion;
                }
            }
            return pResult;
        }

        public Error J2534UpdaterCloseGracefully()
        {
            Error pResult = null;

            // With no updater created yet, this returns null, the same value as success.
            if (_j2534Updater != null)
            {
                pResult = _j2534Updater.CloseDevice();
            }
            return pResult;
        }

        public Error ApplyJ2534Update()
        {
            Error pResult = null;
            // Applies the update only through the updater created by an earlier
            // CheckForJ2534Update; otherwise it returns null without doing anything.
            if (_j2534Updater != null)
            {
                pResult = _j2534Updater.ApplyUpdate();
            }
            return pResult;
        }
    
        public bool SetUpBrinetraVCIForMicrosoftBluetoothStack(string BTDeviceName)
        {
            // get the set BT device address from the registry
            string currentBTAddress = _registrySettings.GetStringValue(Registry.CurrentUser, @"Software\Brinetra\OmiPassThruDevice\2.0\Device1\OCII BTSocket Mode", "BTAddress");

            // The device name and the stored address are handed to the Bluetooth helper, and an
            // empty or null result counts as not found.
            string detectedBTAddress = BluetoothConfigUtilities.Instance.GetDeviceBluetoothAddress(BTDeviceName, currentBTAddress);

            if (!string.IsNullOrEmpty(detectedBTAddress))
            {
                // set up the Brinetra registry with the new device details
                try 
                {
                    // Writes the detected address, a port number of 1 and a SelectedMode of 16.
                    // Only exceptions from these writes are caught and turned into false; errors
                    // from the earlier read or detection propagate.
                    _registrySettings.SetStringValue(Registry.CurrentUser, @"Software\Brinetra\OmiPassThruDevice\2.0\Device1\OCII BTSocket Mode", "BTAddress", detectedBTAddress);
                    _registrySettings.SetDWORDValue(Registry.CurrentUser, @"Software\Brinetra\OmiPassThruDevice\2.0\Device1\OCII BTSocket Mode", "PortNumber", 1);
                    // The cached CurrentConnectionMode is not refreshed by this write.
                    _registrySettings.SetDWORDValue(Registry.CurrentUser, @"Software\Brinetra\OmiPassThruDevice\2.0\Device1", "SelectedMode", 16);
                    _log.Info("SystemConfigurationModel: SetUpBrinetraVCIForMicrosoftBluetoothStack : finished setting up device registry entries");
                    return true;
                }
                catch (Exception exception)
                {
                    _log.Error("SystemConfigurationModel: SetUpBrinetraVCIForMicrosoftBluetoothStack : Error setting registry values for detected device", exception);
                    return false;
                }
            }
            else
            {
                return false;
            }
            
        }

        public string GetBTDeviceDescription()
        {
            // try current user
            string deviceDescription = _registrySettings.GetStringValue(Registry.CurrentUser, @"Software\Brinetra\OmiPassThruDevice\2.0\Device1\OCII BTSocket Mode", "DeviceDescription");
            // try local machine 
            if (null == deviceDescription)
            {
                // Falls back to the local machine hive only when the current user value is null.
                // An empty string is returned as it is, and null comes back if neither hive has
                // the value.
                deviceDescription = _registrySettings.GetStringValue(Registry.LocalMachine, @"Software\Brinetra\OmiPassThruDevice\2.0\Device1\OCII BTSocket Mode", "DeviceDescription");
            }
            return deviceDescription;
        }

        private void SetConnectionMode(ConnectionMode mode)
        {
            // Stores the mode's Mode enum value as an int in the same SelectedMode DWORD that
            // GetConnectionMode reads.
            _registrySettings.SetDWORDValue(Registry.CurrentUser,
                                                                              @"Software\Brinetra\OmiPassThruDevice\2.0\Device1\",
                                                                              "SelectedMode", (int)mode.Mode);
        }

        private ConnectionMode GetConnectionMode()
        {
            // The DWORD is cast straight to ConnectionModes, so a stored value with no matching
            // enum member still yields a ConnectionMode without error.
            return new ConnectionMode((ConnectionModes)_registrySettings.GetDWORDValue(Registry.CurrentUser,
                                                                              @"Software\Brinetra\OmiPassThruDevice\2.0\Device1",
                                                                              "SelectedMode"));
        }

        /// <summary>
        /// Read the Runtime, firmware, Pass-Thru dll and API version from PassThru
        /// </summary>
        public Error ReadPassThruVersion(out string firmwareVersion, out string dllVersion, out string apiVersion)
        {
            // A null Error means success, and the three out strings stay empty on any failure.
            Error pResult = null;
            firmwareVersion = "";
            dllVersion = "";
            apiVersion = "";

            List<IEcuSystem> pLiveSystems;
            pResult = _sessionMgr.ObtainLiveSystems(out pLiveSystems);

            // it is certain that we have a live system here so use it.
            if (null == pResult && (null != pLiveSystems && pLiveSystems.Count > 0) && null != pLiveSystems[0])
            {
                // The first live system answers when obtaining the list succeeded and it holds a
                // non-null first entry; the running comms are left untouched in that case.
                pResult = pLiveSystems[0].Services.ReadPassThruVersion(ref firmwareVersion, ref dllVersion, ref apiVersion);
             }
            else
            {
                 //STOP present SysMgr and just try and communicate with VCI directly
                CleanUpSystemResources();

                // Reached when ObtainLiveSystems returned an error, an empty list or a null first
                // entry. Any error from ObtainLiveSystems is replaced by the result of this
                // fallback.
                pResult = CloseDownAllComms();

                if (null == pResult)
                {
                    _j2534Updater = new J2534UpdateCheck();
                    bool updateRequired;
                    pResult = _j2534Updater.UpdateRequired(out updateRequired);
                    if (null == pResult)
                    {
                        //IP datatypes available, return
                        firmwareVersion = _j2534Updater.CurrentFWVersion;
                        dllVersion = _j2534Updater.OmiPtDllVersion;
                        apiVersion = _j2534Updater.APIVersion;
                        
                        // The fallback closes the device once the versions are copied, unlike
                        // CheckForJ2534Update, which keeps it for an update.
                        _j2534Updater.CloseDevice();
                    }
                }
            }
            return pResult;
        }
    }
}
