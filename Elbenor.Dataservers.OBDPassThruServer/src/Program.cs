using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Elbenor.Dataservers.DataserverFramework;
using Elbenor.Dataservers.DataserverFramework.Configuration;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;

using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;

using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Utilities.Logging;

namespace Elbenor.Dataservers.OBDPassThruServer
{
    static class Program
    {



        /// <summary>
        /// The order matters. Logging is set up first so later steps can log. SetupPassThruSettings
        /// must write PassThruDeviceType before any command reads OBDPassThruCommand.Device.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Read variable which indicates whether the dataserver should be 
            // automatically started. This will primarily be used for debugging
            // purposes, but there may also be other uses.
            bool autoStart = true;

            // The first element is the executable path. It never equals "-na", so it does not
            // affect the check.
            string[] args = System.Environment.GetCommandLineArgs();

            foreach (string arg in args)
            {
                // Disable automatic start if "-na" is edined
                if (true == arg.Equals("-na", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Any argument equal to "-na", in any letter case, disables the automatic
                    // start.
                    autoStart = false;
                }
            }
            // Setup logging before starting the main demon thread
            EnableLogFile();

            // DBData.SplashPath is set only when the bitmap exists next to the executable.
            string splashPath = Application.StartupPath + "\\Splash.bmp";
            if (File.Exists(splashPath) == true)
            {
                DBData.SplashPath = splashPath;
            }

            SetupLocalisation();

            SetupPassThruSettings();
            // Reading Instance creates the gateway singleton before the dataserver starts.
            var commsGateway = OBDPassThruCommsGateway.Instance;

            _dataserver = new OBDPassThruDataserver();

            // Added after the dataserver's own handler, so the pass-through connection is closed
            // before the message loop exits.
            _dataserver.RequestShutdown += new EventHandler<EventArgs>(_dataserver_RequestShutdown);

            _dataserver.Start(autoStart);

            // Finished, now enter into the Windows Message Loop to allow the 
            // dataserver to handle incoming request via registered callbacks.
            Application.Run();
        }

        static void _dataserver_RequestShutdown(object sender, EventArgs e)
        {
            Application.Exit();
        }


        /// <summary>
        /// Method to enable logging while running the Dataserver from
        /// the command line (non-service).
        /// </summary>
        private static void EnableLogFile()
        {
            // LogfileName must exist in the settings, because a missing key gives null and Trim
            // throws. A blank value turns file logging off.
            string logFileName = ConfigurationManager.AppSettings["LogfileName"];

            if (logFileName.Trim() != string.Empty)
            {

                String folderDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                ConfigurationManager.AppSettings["UserDataPath"]);


                // With UserDataPath "App" and LogfileName "obd.log", the file is
                // <CommonApplicationData>\App\Logging\obd.log.
                string loggingDataPath = BuildApplicationDataPath("Logging");

                Logging.Config.LogFilePath = System.IO.Path.Combine(loggingDataPath, logFileName);
                Logging.Config.Appenders = Brinetra.ThreeG.Utilities.Logging.AppenderType.File;
                Logging.Config.LoggingLevel = GetLogLevel();
                Logging.UpdateConfiguration();
            }
        }
        /// <summary>
        /// Mapping log level to configurable value
        /// </summary>
        /// <returns></returns>
        private static Brinetra.ThreeG.Utilities.Logging.LoggingLevelType GetLogLevel()
        {
            // LogLevel must exist in the settings. The value is trimmed and compared in lower
            // case, and any unknown value turns logging Off.
            switch (ConfigurationManager.AppSettings["LogLevel"].Trim().ToLower())
            {
                case ("fatal"):
                    return Brinetra.ThreeG.Utilities.Logging.LoggingLevelType.Fatal;
             
                case ("warn"):
                    return Brinetra.ThreeG.Utilities.Logging.LoggingLevelType.Warn;
            
                case ("info"):
                    return Brinetra.ThreeG.Utilities.Logging.LoggingLevelType.Info;
              
                case ("debug"):
                    return Brinetra.ThreeG.Utilities.Logging.LoggingLevelType.Debug;
                   
                case ("all"):
                    return Brinetra.ThreeG.Utilities.Logging.LoggingLevelType.All;
                  
                case ("error"):
                    return Brinetra.ThreeG.Utilities.Logging.LoggingLevelType.Error;
                  
                default:
                    return Brinetra.ThreeG.Utilities.Logging.LoggingLevelType.Off;
            }
        }

        private static string BuildApplicationDataPath(string target)
        {
            string folderDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                                ConfigurationManager.AppSettings["UserDataPath"]);



            return System.IO.Path.Combine(folderDataPath, target);
        }

        /// <summary>
        /// This function obtains the Z1 host computer's preference setting for which
        /// J2534 PassThru to use, as well as the actual name of the PassThru itself.
        /// </summary>
        private static void SetupPassThruSettings()
        {
            // Read the PassThru Registry Name from the registry.
            // This is the unique identifier for the PassThru, however it is quite cryptic.
            // A more human readable version is also available as the PassThru "Name", which is
            // why it is worth reading that here. 
            string passThruRegistry = GetPlatformPassThru();
            // The name is looked up from the registry id. If that fails, it falls back to the app
            // settings.
            string passThruName = GetPassThruName(passThruRegistry);


            // On systems where the Control Centre is installed, the Z1 host preference for
            // the PassThru device that it wish to use will be set, if that has already been
            // completed. The next OBD command from the Z1 application will use this PassThru.

            if (String.IsNullOrEmpty(passThruRegistry)) //This is used for the aplle mini-computer
            {
                // When the platform key holds no id, the id is recovered by matching the name
                // against the installed J2534 devices.
                passThruRegistry = GetPassThruRegistryFromName(passThruName);
            }

            Brinetra.ThreeG.Utilities.Configuration.ConfigurationSettings.AppSettings["PassThruRegistry"] = passThruRegistry;
            Brinetra.ThreeG.Utilities.Configuration.ConfigurationSettings.AppSettings["PassThruName"] = passThruName;
            // An id that matches none of the known devices gives AvailableDevices.Unknown. That
            // name is then stored and later parsed by OBDPassThruCommand.Device.
            Brinetra.ThreeG.Utilities.Configuration.ConfigurationSettings.AppSettings["PassThruDeviceType"] = GetDeviceType(passThruRegistry).ToString();

            DeviceFactory.Instance.DeviceInUse = GetDeviceType(passThruRegistry);
        }

        /// <summary>
        /// Obtain the PassThru registry name of the EOBD platform from the registry
        /// </summary>
        /// <returns></returns>
        private static string GetPlatformPassThru()
        {
            // Returns an empty string when the key or the value is missing.
            string passThruRegistry = string.Empty;
//Platforms > EOBD > PassThruRegistry
            RegistryKey eobdPlatform = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Elbenor\\Platform\\EOBD");

            if (eobdPlatform != null)
            {
                object value = eobdPlatform.GetValue("PassThruRegistry");
                if (value != null)
                {
                    passThruRegistry = value.ToString();
                }

                eobdPlatform.Close();
            }

            return passThruRegistry;
        }

        /// <summary>
        /// Gets the Passthru name for the J2534. First checks the registry. If the name is not in the registry,
        /// it will check the local settings.
        /// </summary>
        /// <returns></returns>
        private static string GetPassThruName(string passThruRegistry)
        {
            string passThruName = string.Empty;
            RegistryKey passThruSubKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\PassThruSupport.04.04\\" + passThruRegistry);

            if (passThruSubKey != null)
            {
                object value = passThruSubKey.GetValue("Name");
                if (value != null)
                {
                    passThruName = value.ToString();
                }

                passThruSubKey.Close();
            }

            // If we didn't find the PassThru name above, based on the registry, then fall
            // back to the PassThru Name.  If this is also not found, then the Z1 host app
            // will show an error, because it will be unasble to find the device to be used
            // for communications.
            if (string.IsNullOrEmpty(passThruName))
            {
                // This may still be null or empty if app settings has no PassThruName.
                passThruName = ConfigurationManager.AppSettings["PassThruName"];
            }

            return passThruName;
        }

        /// <summary>
        /// On some platforms, the name might be recorded in some regsitry, but not the 
        /// selected J2534 procedure. In this case, we try to find the J2534 procedure
        /// from the name, so that we can use that.
        /// 
        ///  This function loops through all J2534 procedures searching for the matching
        ///  case-insensitive name. If found the J2534 procedure number is returned. Else
        ///  an empty string is returned.
        /// </summary>
        /// <param name="passThruName"></param>
        /// <returns></returns>
        private static string GetPassThruRegistryFromName(string passThruName)
        {
            string passThruRegistry = string.Empty;

            RegistryKey passThruKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\PassThruSupport.04.04");

            if (passThruKey != null)
            {
                string[] subKeyNames = passThruKey.GetSubKeyNames();

                foreach (string deviceRegistry in subKeyNames)
                {
                    RegistryKey subKey = passThruKey.OpenSubKey(deviceRegistry);

                    if (subKey != null)
                    {

                        // Look for the "Name" key and compare it.
                        object obj = subKey.GetValue("Name");

                        // The subkey is closed as soon as the value is read, because only "Name"
                        // is needed.
                        subKey.Close();

                        if (obj != null)
                        {
                            // The comparison ignores case, and the first match stops the search.
                            // If nothing matches, an empty string is returned.
                            if (string.Compare(obj.ToString(), passThruName, true) == 0)
                            {
                                passThruRegistry = deviceRegistry;
                                break;
                            }
                        }
                    }
                }

                passThruKey.Close();
            }

            return passThruRegistry;
        }

        /// <summary>
        /// Maps the avaiable device registries to the device types
        /// This is used in the factories
        /// </summary>
        /// <param name="registryName"></param>
        /// <returns></returns>
        private static AvailableDevices GetDeviceType(string registryName)
        {

            // Comparisons ignore case. A null or empty id matches nothing and gives Unknown.
            if (String.Compare(registryName, "Continental - C75PassThru", true) == 0 || String.Compare(registryName, "Continental DAD-C1", true) == 0)
            {
                return AvailableDevices.ContinentalDAD;
            }
            else if (String.Compare(registryName, "Drew Technologies Inc. - AutoDiagnos VCI2", true) == 0)
            {
                return AvailableDevices.AutoDiagnos;
            }

            return AvailableDevices.Unknown;
        }

        private static void SetupLocalisation()
        {
            RegistryKey elbenor_platform_system = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Elbenor\\Platform\\System");

            // "EN" is used when the key or the value is missing.
            string selectedLanguageName = "EN";

            if (elbenor_platform_system != null)
            {
                selectedLanguageName = elbenor_platform_system.GetValue("SelectedLanguage", "EN").ToString();
            }

            Dictionary<string, CultureInfo> mappings = new Dictionary<string, CultureInfo>();

            // The format is "KEY,culture;KEY,culture", for example "EN,en-GB;FR,fr-FR". Each of
            // these throws: a missing setting, an entry without a comma, a duplicate key, or an
            // unknown culture name.
            string[] mappingList = ConfigurationManager.AppSettings["LocalisationMappings"].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string mapping in mappingList)
            {
                string[] keyValuePairList = mapping.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                mappings.Add(keyValuePairList[0], new CultureInfo(keyValuePairList[1]));
            }

            // en-GB is used when the selected language has no mapping. Matching keys is
            // case-sensitive.
            CultureInfo ci = new CultureInfo("en-GB");

            if (mappings.ContainsKey(selectedLanguageName))
            {
                ci = mappings[selectedLanguageName];
            }

            DBLanguageManager.Instance.CurrentCulture = ci;
        }

        private static OBDPassThruDataserver _dataserver;
    }

}
