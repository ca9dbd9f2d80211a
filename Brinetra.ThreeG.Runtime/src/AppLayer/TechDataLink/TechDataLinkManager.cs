/*
 * Links the menu a user is in to external technical-data programs. One shared instance keeps
 * manufacturer, model and engine-code filter lists for the Autodata and Vivid data sets;
 * UpdateMetadata fills them from menu item metadata, and GetAutodataItems/GetVividItems pass them
 * to TechDataDataAccess. The Start methods find each program through HKEY_LOCAL_MACHINE registry
 * keys, start it or bring its running window forward, and for Autodata and Vivid send a record ID
 * over DDE, while the ContiSysData integration program gets its number through a text file.
 * UseH8DB and Use3GDB choose the menu databases UpdateMetadata reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

using Brinetra.ThreeG.Runtime;
using Brinetra.ThreeG.Runtime.AppLayer;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.H8MenuDataAccess;
using Brinetra.ThreeG.DataTypes;

using Microsoft.Win32;

namespace Brinetra.ThreeG.Runtime.AppLayer.TechDataLink
{
    public class TechDataLinkManager
    {

        #region Variables

        /// <summary>
        /// Created on first use of the type; this constructs TechDataDataAccess, which reads the
        /// connection string from config.
        /// </summary>
        private static readonly TechDataLinkManager instance = new TechDataLinkManager();

        private TechDataDataAccess dataAccess;


        /// <summary>
        /// Current filters, rewritten by UpdateMetadata and read by the Get*Items methods. Each set
        /// is a hierarchy: manufacturer above model above engine code.
        /// </summary>
        private List<string> autodataManufacturers;
        private List<string> autodataModels;
        private List<string> autodataEngineCodes;

        private List<string> vividManufacturers;
        private List<string> vividModels;
        private List<string> vividEngineCodes;


        /// <summary>
        /// Metadata keys UpdateMetadata acts on; any other key is ignored.
        /// </summary>
        private const string VIVID_MANUFACTURER = "Vivid_Manufacturer";
        private const string VIVID_MODEL = "Vivid_Model";
        private const string VIVID_ENGINECODE = "Vivid_EngineCode";
        private const string AUTODATA_MANUFACTURER = "Autodata_Manufacturer";
        private const string AUTODATA_MODEL = "Autodata_Model";
        private const string AUTODATA_ENGINECODE = "Autodata_EngineCode";

        /// <summary>
        /// Subkeys under HKEY_LOCAL_MACHINE; for ContiSysData the old key is tried before the new
        /// one.
        /// </summary>
        private const string AUTODATA_KEY = @"SOFTWARE\Autodata\ExePath";
        private const string VIVID_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\workshop.exe";
        private const string CONTISYSDATA_KEY_OLD = @"SOFTWARE\Continental\ContiSysData";
        private const string CONTISYSDATA_KEY_NEW = @"SOFTWARE\Continental Trading GmbH\ContiSysData";


        /// <summary>
        /// Win32 calls that restore and focus a program that is already running.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Win32 ShowWindow command values; StartTechInfoApplication passes SW_RESTORE.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;

        #endregion

        #region Properties

        public static TechDataLinkManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Both sources are read by default; with both off, UpdateMetadata on a non-empty menu list
        /// finds nothing and leaves the filters unchanged.
        /// </summary>
        private Boolean useH8DB = true;

        /// <summary>
        /// Gets or sets the use H8 DB.
        /// </summary>
        /// <value>The use H8 DB.</value>
        public Boolean UseH8DB
        {
            get { return useH8DB; }
            set { useH8DB = value; }
        }

        private Boolean use3GDB = true;

        /// <summary>
        /// Gets or sets the use3 GDB.
        /// </summary>
        /// <value>The use3 GDB.</value>
        public Boolean Use3GDB
        {
            get { return use3GDB; }
            set { use3GDB = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="TechDataLinkManager"/> class from being created.
        /// </summary>
        private TechDataLinkManager()
        {
            // All six lists start empty, so the Get*Items methods return empty lists until
            // UpdateMetadata sets something.
            this.dataAccess = new TechDataDataAccess();

            this.autodataManufacturers = new List<string>();
            this.autodataModels = new List<string>();
            this.autodataEngineCodes = new List<string>();

            this.vividManufacturers = new List<string>();
            this.vividModels = new List<string>();
            this.vividEngineCodes = new List<string>();
        }

        #endregion

        #region Public Methods

        public Boolean AutodataInstalled()
        {

            string exePath = GetAutodataExePath();
            // File.Exists is false for an empty path, so a missing registry key counts as not
            // installed; the same holds for the two checks below.
            return File.Exists(exePath);

        }

        public Boolean VividInstalled()
        {
            string exePath = GetVividExePath();
            return File.Exists(exePath);
        }

        public Boolean ContiSysDataInstalled()
        {
            string exePath = GetContiSysDataExePath();
            return File.Exists(exePath);
        }

        public string GetVividVariantName()
        {
            // Opened read-only; gives the appl_name value of the same App Paths key used to find
            // the executable, or empty when the key is missing.
            RegistryKey vividKey = Registry.LocalMachine.OpenSubKey(VIVID_KEY, false);
            if (vividKey == null)
            {
                return String.Empty;
            }

            return vividKey.GetValue("appl_name", String.Empty) as string;

        }

        /// <summary>
        /// Calls the overload for the most specific non-empty list; every overload filters the
        /// manufacturers. E.g. models set and engine codes empty use the two-list overload. With
        /// all three lists empty no query runs and the result is empty.
        /// </summary>
        public List<TechDataItem> GetAutodataItems()
        {
            List<TechDataItem> autodataItems = new List<TechDataItem>();
            if (this.autodataEngineCodes.Count > 0)
            {
                autodataItems.AddRange(this.dataAccess.GetAutodataDataFor(this.autodataManufacturers, this.autodataModels, this.autodataEngineCodes));
            }
            else if (this.autodataModels.Count > 0)
            {
                autodataItems.AddRange(this.dataAccess.GetAutodataDataFor(this.autodataManufacturers, this.autodataModels));
            }
            else if (this.autodataManufacturers.Count > 0)
            {
                autodataItems.AddRange(this.dataAccess.GetAutodataDataFor(this.autodataManufacturers));
            }
            return autodataItems;
        }


        /// <summary>
        /// Same selection as GetAutodataItems, for the Vivid lists.
        /// </summary>
        public List<TechDataItem> GetVividItems()
        {
            List<TechDataItem> vividItems = new List<TechDataItem>();
            if (this.vividEngineCodes.Count > 0)
            {
                vividItems.AddRange(this.dataAccess.GetVividDataFor(this.vividManufacturers, this.vividModels, this.vividEngineCodes));
            }
            else if (this.vividModels.Count > 0)
            {
                vividItems.AddRange(this.dataAccess.GetVividDataFor(this.vividManufacturers, this.vividModels));
            }
            else if (this.vividManufacturers.Count > 0)
            {
                vividItems.AddRange(this.dataAccess.GetVividDataFor(this.vividManufacturers));
            }
            return vividItems;
        }


        public void UpdateMetadata(List<MenuItem3G> menuItems)
        {
            // No menu path means no context, so every filter list is emptied.
            if ((menuItems == null) || (menuItems.Count == 0))
            {
                this.ClearMetadata();
                return;
            }

            // Metadata comes from one menu item only: the loop walks from the last item toward the
            // first and stops at the first that carries any of the six keys. If none does, allMeta
            // ends empty and the lists keep what an earlier call left.
            List<KeyValuePair<string, string>> allMeta = new List<KeyValuePair<string, string>>();

            // go from the last step up to the first step
            for (int i=menuItems.Count; i>0; i--)
            {

                // try to read out the next set of data
                if (this.useH8DB)
                    allMeta.AddRange(H8MenuDBData.Instance.GetMenuItemMetadata(menuItems[i-1].MenuItemId));
                // Metadata from both databases for the same item is merged before the key check.
                if (this.use3GDB)
                    allMeta.AddRange(DBData.Instance.GetMenuItemMetadata(menuItems[i-1].MenuItemId));

                // if there is something suitable then we leave
                if (allMeta.Count > 0)
                {
                    // One of the six keys is enough; an item with only other keys is dropped by
                    // clearing allMeta, so its entries never reach the lists.
                    Boolean done = false;
                    foreach (KeyValuePair<string,string> o in allMeta)
                    {
                        string key = o.Key;
                        if (key == VIVID_MANUFACTURER || key == VIVID_MODEL || key == VIVID_ENGINECODE || key == AUTODATA_MANUFACTURER || key == AUTODATA_MODEL || key == AUTODATA_ENGINECODE)
                            done = true;
                    }
                    if (done)
                        break;
                    else
                        allMeta.Clear();
                }
                else
                    continue; // there is nothing,we go on with the search...
            }

            // First pass: for each key present, clear that level and the levels below it; e.g. an
            // Autodata_Model key empties models and engine codes but keeps the earlier
            // manufacturers. Clearing everything before adding lets several values under one key
            // accumulate instead of each wiping the last.
            foreach (KeyValuePair<string, string> o in allMeta)
            {
                string key = o.Key;
                switch (key)
                {
                    case VIVID_MANUFACTURER:
                        this.vividManufacturers.Clear();
                        this.vividModels.Clear();
                        this.vividEngineCodes.Clear();
                        break;
                    case VIVID_MODEL:
                        this.vividModels.Clear();
                        this.vividEngineCodes.Clear();
                        break;
                    case VIVID_ENGINECODE:
                        this.vividEngineCodes.Clear();
                        break;
                    case AUTODATA_MANUFACTURER:
                        this.autodataManufacturers.Clear();
                        this.autodataModels.Clear();
                        this.autodataEngineCodes.Clear();
                        break;
                    case AUTODATA_MODEL:
                        this.autodataModels.Clear();
                        this.autodataEngineCodes.Clear();
                        break;
                    case AUTODATA_ENGINECODE:
                        this.autodataEngineCodes.Clear();
                        break;
                }
            }


            // Second pass appends each value to its list; duplicate values are kept.
            foreach (KeyValuePair<string, string> o in allMeta)
            {
                string key = o.Key;
                switch (key)
                {
                    case VIVID_MANUFACTURER:
                        this.vividManufacturers.Add(o.Value);
                        break;
                    case VIVID_MODEL:
                        this.vividModels.Add(o.Value);
                        break;
                    case VIVID_ENGINECODE:
                        this.vividEngineCodes.Add(o.Value);
                        break;
                    case AUTODATA_MANUFACTURER:
                        this.autodataManufacturers.Add(o.Value);
                        break;
                    case AUTODATA_MODEL:
                        this.autodataModels.Add(o.Value);
                        break;
                    case AUTODATA_ENGINECODE:
                        this.autodataEngineCodes.Add(o.Value);
                        break;
                }
            }

        }

        public Process StartVividApplication()
        {
            return StartTechInfoApplication(GetVividExePath());
        }

        /// <summary>
        /// TryConnect returns 0 on success. If the DDE server does not answer, the program is
        /// started or brought forward and the connect is retried once a second, up to 30 tries; the
        /// ID is sent only over a live connection. Every exception is swallowed, and the returned
        /// process is null when the first connect already succeeded.
        /// </summary>
        public Process StartVividApplication(string vividID)
        {

            Process proc = null;

            try
            {
                VividDDEClient vividClient = new VividDDEClient();

                if (vividClient.TryConnect() != 0)
                {
                    // start TechInfo
                    proc = StartVividApplication();

                    for (int i = 0; i < 30; i++)  //wait up to 30 x 1 second to connect to the TechInfo DDE server
                    {
                        if (vividClient.TryConnect() == 0)
                            break;
                        Thread.Sleep(1000);
                    }
                }


                if (vividClient.IsConnected)
                {
                    vividClient.Send(vividID);
                }
            }
            catch (Exception)
            {
            }

            return proc;

        }


        public Process StartAutodataApplication()
        {
            return StartTechInfoApplication(GetAutodataExePath());
        }

        /// <summary>
        /// Same connect, start, retry and send sequence as StartVividApplication(string), with the
        /// Autodata DDE client.
        /// </summary>
        public Process StartAutodataApplication(string autodataID)
        {

            Process proc = null;

            try
            {
                AutodataDDEClient autodataClient = new AutodataDDEClient();

                if (autodataClient.TryConnect() != 0)
                {
                    //start TechInfo
                    proc = StartAutodataApplication();

                    for (int i = 0; i < 30; i++)  //wait up to 30 x 1 second to connect to the TechInfo DDE server
                    {
                        if (autodataClient.TryConnect() == 0)
                            break;
                        Thread.Sleep(1000);
                    }
                }

                if (autodataClient.IsConnected)
                {
                    autodataClient.Send(autodataID);
                }

            }
            catch (Exception)
            {

            }

            return proc;

        }

        public Process StartContiSysDataApplication()
        {
            return StartTechInfoApplication(GetContiSysDataExePath(), GetContiSysCWDir());
        }

        /// <summary>
        /// The number is written to a file in the ContiSysData folder before the integration
        /// program starts, so the file is there when that program launches.
        /// </summary>
        public Process StartContiSysDataIntegrationApplication(string KTypNr)
        {
            WriteKTypNrToFile(GetContiSysDataKTypNrFilePath(), KTypNr);
            return StartTechInfoApplication(GetContiSysDataIntegrationExePath(), GetContiSysCWDir());
        }
        #endregion

        #region Private Methods

        private void WriteKTypNrToFile(string filename, string KTypNr)
        {
            // StreamWriter(string) creates or overwrites the file, leaving only this one line.
            StreamWriter writer = new StreamWriter(filename);
            writer.WriteLine(KTypNr);
            writer.Close();
        }

        private Process StartTechInfoApplication(string exePath)
        {
            return StartTechInfoApplication(exePath, null);
        }

        /// <summary>
        /// Returns the first running process whose name matches the executable, restored and
        /// focused, or else a newly started one.
        /// </summary>
        private Process StartTechInfoApplication(string exePath, string wkgDirPath)
        {

            // The file name is the text after the last backslash, e.g. C:\Apps\Tool.exe gives
            // Tool.exe.
            string procName = exePath.Substring(exePath.LastIndexOf('\\')+1);

            Process proc;

            // Dropping the last four characters strips the extension (Tool.exe gives Tool); an
            // empty path, as the path getters return when a key is missing, makes Remove throw.
            Process[] processes = Process.GetProcessesByName(procName.Remove(procName.Length-4));

            // if the process is already running
            if (processes.Length != 0)
            {     

                // bring the window to the front and give it focus
                ShowWindowAsync(processes[0].MainWindowHandle, SW_RESTORE);
                SetForegroundWindow(processes[0].MainWindowHandle);

                // Only the first match is used when several instances run.
                proc = processes[0];

            }
            else
            {  

                // else start the application
                proc = new Process();
                proc.StartInfo.FileName = exePath;
                // Lets a caller handle the Exited event of the started program.
                proc.EnableRaisingEvents = true;
                // Null from the one-argument overload also passes this test.
                if (wkgDirPath != "")
                {
                    proc.StartInfo.WorkingDirectory = wkgDirPath;
                }
                proc.Start();

                // Returns once the new program's message loop waits for input or after 60 seconds,
                // whichever comes first.
                proc.WaitForInputIdle(60000); // wait 60 seconds for 'idle'
            
            }

            return proc;

        }

        private void ClearMetadata()
        {
            // Leaves both Get*Items methods returning empty lists until the next UpdateMetadata.
            this.vividManufacturers.Clear();
            this.vividModels.Clear();
            this.vividEngineCodes.Clear();

            this.autodataManufacturers.Clear();
            this.autodataModels.Clear();
            this.autodataEngineCodes.Clear();
        }

        private string GetAutodataExePath()
        {
        
            RegistryKey key = Registry.LocalMachine.OpenSubKey(AUTODATA_KEY, false);
            if (key == null)
            {
                return String.Empty;
            }

            // Both values are required; e.g. PATH C:\AD and EXE run.exe give C:\AD\run.exe.
            string path = key.GetValue("PATH", String.Empty) as string;
            string exe = key.GetValue("EXE", String.Empty) as string;

            if ((path == String.Empty) || (exe == String.Empty))
            {
                return String.Empty;
            }

            return path + @"\" + exe;
        }

        private string GetVividExePath()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(VIVID_KEY, false);
            if (key == null)
            {
                return String.Empty;
            }

            // The unnamed default value of an App Paths key holds the executable's full path.
            return key.GetValue(String.Empty, String.Empty) as string;
        }

        private string GetContiSysDataExePath()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(CONTISYSDATA_KEY_OLD, false);
            if (key != null)
            {
                // Application_Path is joined to the file name with no separator, so it must end in
                // a backslash; a missing value leaves just the bare file name.
                return (key.GetValue("Application_Path", String.Empty) as string) + @"Projekt1.exe";
            }

            key = Registry.LocalMachine.OpenSubKey(CONTISYSDATA_KEY_NEW, false);
            if (key != null)
            {
                return (key.GetValue("Application_Path", String.Empty) as string) + @"Projekt1.exe";
            }

            return String.Empty;
        }


        private string GetContiSysDataIntegrationExePath()
        {
            // Same old-then-new key lookup as GetContiSysDataExePath, for the integration
            // executable.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(CONTISYSDATA_KEY_OLD, false);
            if (key != null)
            {
                return (key.GetValue("Application_Path", String.Empty) as string) + @"Schnittstelle.exe";
            }

            key = Registry.LocalMachine.OpenSubKey(CONTISYSDATA_KEY_NEW, false);
            if (key != null)
            {
                return (key.GetValue("Application_Path", String.Empty) as string) + @"Schnittstelle.exe";
            }

            return String.Empty;
        }

        private string GetContiSysDataKTypNrFilePath()
        {
            // Same lookup again, giving the text file the integration program is handed its number
            // through.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(CONTISYSDATA_KEY_OLD, false);
            if (key != null)
            {
                return (key.GetValue("Application_Path", String.Empty) as string) + @"Schnittstelle.txt";
            }

            key = Registry.LocalMachine.OpenSubKey(CONTISYSDATA_KEY_NEW, false);
            if (key != null)
            {
                return (key.GetValue("Application_Path", String.Empty) as string) + @"Schnittstelle.txt";
            }

            return String.Empty;
        }

        private string GetContiSysCWDir()
        {
            // The application folder itself, used as working directory for both ContiSysData
            // programs.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(CONTISYSDATA_KEY_OLD, false);
            if (key != null)
            {
                return (key.GetValue("Application_Path", String.Empty) as string); 
            }

            key = Registry.LocalMachine.OpenSubKey(CONTISYSDATA_KEY_NEW, false);
            if (key != null)
            {
                return (key.GetValue("Application_Path", String.Empty) as string);
            }

            return String.Empty;
        }

        #endregion

    }

}
