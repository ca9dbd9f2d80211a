using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Configuration;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using Brinetra.ThreeG.Utilities.Localisation;
using System.Threading;


namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    /// <summary>
    /// A class that will construct the Host form and will also manage any 
    /// splash screen that should be displayed. This class can either be used
    /// to charge the default Host form, or any other Host form. Any other form
    /// that implements the Host class can be created and used. 
    /// </summary>
    public class HostManager
    {
        private string _releaseNotesPath = string.Empty;

        private Host _host = null;
        private Form newSplash = null;
        private Thread splashThread = null;
        private ManualResetEvent splashReady = new ManualResetEvent(false);
        private bool isLicensed = false;
        private bool displaysReleaseNotes = false;
        private bool updatesFirmware = false;
        private bool fadeInHostForm = false;
        private bool dynamicSplashScreen = false;

        /// <summary>
        /// Signals whether the application is bound to a licence.
        /// </summary>
        public bool IsLicensedApplication
        {
            get { return isLicensed; }
            set { isLicensed = value; }
        }

        /// <summary>
        /// Signals whether the application is going to display the release notes
        /// at startup.
        /// </summary>
        public bool DisplaysReleaseNotes
        {
            get { return displaysReleaseNotes; }
            set { displaysReleaseNotes = value; }
        }

        /// <summary>
        /// Sets the path where the release notes will be found.
        /// </summary>
        public string ReleaseNotesPath
        {
            get { return _releaseNotesPath; }
            set { _releaseNotesPath = value; }
        }

        /// <summary>
        /// Signals whether the application is going to update the firmware of
        /// available interfaces at startup.
        /// </summary>
        public bool UpdatesFirmware
        {
            get { return updatesFirmware; }
            set { updatesFirmware = value; } 
        }

        /// <summary>
        /// Signals whether the application is going to fade-in
        /// on start up.
        /// </summary>
        public bool FadeInHostForm
        {
            get { return fadeInHostForm; }
            set { fadeInHostForm = value; }
        }

        /// <summary>
        /// Signals whether the splash screen of the application is a movie.
        /// This is mainly for selection of font color purposes.
        /// </summary>
        public bool DynamicSplashScreen
        {
            get { return dynamicSplashScreen; }
            set { dynamicSplashScreen = value; }
        }

        /// <summary>
        /// The constructor of the class. Takes the Host form that should be
        /// started.
        /// </summary>
        /// <param name="host">The Host form that must be started.</param>
        public HostManager(Host host) 
        {
            _host = host;
        }

        /// <summary>
        /// The method that will start the Host form. At its simplest, this method
        /// creates new application context passing the Host form to the constructor.
        /// 
        /// It also fires methods that will show the splash screen if it has to
        /// and the release notes.
        /// </summary>
        /// <returns>Returns an application context that can be run.</returns>
        public ApplicationContext StartHost()
        {
            // Add the event handlers for unhandled exceptions
            AppDomain.CurrentDomain.UnhandledException +=
                new UnhandledExceptionEventHandler(AppDomain_UnhandledException);
            Application.ThreadException +=
                new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            
            // Release notes are shown modally before the splash starts, so the splash never sits
            // over the dialog.
            if (displaysReleaseNotes)
                this.HandleReleaseNotes();
            
            // Start off the splash in a separate thread
            splashThread = new Thread(new ThreadStart(StartSplash));
            // The splash gets its own Application.Run loop on this thread, so it keeps painting
            // while the host form loads on the calling thread.
            splashThread.Start();
            CultureInfo currentCulture = LanguageManager.Instance.CurrentCulture;

            // Resources are initialised on this thread while the splash runs on its own message
            // loop, so the splash stays responsive during this work.
            _host.InitialiseResources();
            // Zero out the opacity of the form
            if (fadeInHostForm)
                (_host as Form).Opacity = 0;

            // Show the form to populate it with the phrases
            _host.Visible = true;
            (_host as Form).Activate();

            // The context is bound to the host form, so the message loop run on it ends when that
            // form closes.
            ApplicationContext applicationContext = new ApplicationContext(_host as Form);
            _host.Refresh();

            // Fade in the form if required
            if (fadeInHostForm)
                _host.FadeIn();

            // At the end close the splash
            CloseSplash();

            return applicationContext;
        }

        /// <summary>
        /// Sets the default language of the application.
        /// </summary>
        /// <param name="DefaultLanguage">The three letter language code of the default
        /// culture.</param>
        public void SetDefaultLanguage(string DefaultLanguage)
        {
            CultureInfo culture = LanguageManager.Instance.GetCultureFromLanguage(
                DefaultLanguage);
            // An unknown language leaves the previous culture in place; failures are swallowed.
            try
            {
                LanguageManager.Instance.CurrentCulture = culture;
                ApplicationPhrases.SetLanguage(culture);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Start up the release notes based on whether this is the first
        /// time the application has run or not
        /// </summary>
        private void HandleReleaseNotes()
        {
            bool firstRun = false;
            
            // Check the FirstRun parameter to see if the Runtime application has already
            // been run on this machine
            System.Configuration.UserSettingsGroup userSettingsGroup =
                    ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal)
                    .GetSectionGroup("userSettings") as System.Configuration.UserSettingsGroup;
            // With no userSettings group, firstRun stays false and no release notes are shown.
            if (userSettingsGroup != null)
            {
                try
                {
                    // Only the first section of the userSettings group is read. A missing section,
                    // setting or non-boolean value becomes an InvalidOperationException, which is
                    // thrown before the following try block and so reaches the caller.
                    firstRun = Boolean.Parse(((userSettingsGroup.Sections.Get(0) as
                        ClientSettingsSection).Settings.Get("FirstRun").Value.ValueXml.InnerText));
                }
                catch
                {
                    throw new InvalidOperationException("FirstRun setting not present in configuration");
                }
            }

			try
			{
				if (firstRun)
				{
                    string path = this._releaseNotesPath;

                    // if it was not been provided then look to the default location which
                    // is based on the main install folder, language and product/version
                    if (string.IsNullOrEmpty(path))
                    {
                        // The default path runs CommonApplicationData, UserDataPath,
                        // Documentation, culture name, ReleaseNotes, version folder.
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ConfigurationManager.AppSettings["UserDataPath"]);
                        path = Path.Combine(path, "Documentation");
                        path = Path.Combine(path, LanguageManager.Instance.CurrentCulture.Name.ToString());
                        path = Path.Combine(path, "ReleaseNotes");

                        int versionSuffixIndex = Application.ProductVersion.LastIndexOf(".");
                        string versionDirectory = "v" + Application.ProductVersion.Substring(0, versionSuffixIndex);

                        path = Path.Combine(path, versionDirectory);
                    }
					// The file name is appended in both cases, so a supplied ReleaseNotesPath must
					// name a folder, not the pdf itself.
					path = Path.Combine(path, "ReleaseNotes.pdf");

					if (File.Exists(path))
					{
						
						ReleaseNotes rnForm = new ReleaseNotes(new Uri("file:///" + path), LanguageManager.Instance.GetString("GENERIC_CLOSE_RELEASENOTES"), Application.ProductName);
						rnForm.ShowDialog();
					}
				}
			}
			catch (Exception)
			{
			}
        }

        /// <summary>
        /// Start up the assigned splash screen, by taking the splashcontrol parameter from the config file
        /// </summary>
        private void StartSplash()
        {
            // One entry names a form type in the entry assembly; two entries name a dll (without
            // extension) and a type inside it. Any other length, a missing dll or an unknown type
            // falls back to the built-in SplashScreen.
            string[] values = LookFeel.Instance.SplashControl;

            if (values == null)
                return;

            if (values.Length == 1)
            {
                // GetType returns null for an unknown name, which leaves newSplash null so the
                // built-in splash is used.
                Type splashType = Assembly.GetEntryAssembly().GetType(values[0]);
                if (splashType != null)
                    newSplash = (Form)Activator.CreateInstance(splashType);
            }
            else if (values.Length == 2 && File.Exists(values[0] + ".dll"))
            {
                Assembly assemblySplash =
                    Assembly.LoadFrom(values[0] + ".dll");
                newSplash = (Form)(assemblySplash.CreateInstance(values[1]));
            }

            if (newSplash == null)
                newSplash = new SplashScreen();

            // Allow the splash to show itself
            newSplash.Shown += delegate { splashReady.Set(); };
            Application.Run(newSplash);
        }

        // Close the splash screen, if it is running
        private void CloseSplash()
        {
            // The splash only exists once StartSplash has built it on the other thread; if that
            // thread has already ended, the form has no live message loop to Invoke into.
            while (splashThread.IsAlive && !splashReady.WaitOne(100, false))
            {
            }
            if (newSplash != null && splashThread.IsAlive)
            {
                // Close must run on the splash thread that owns the form, so it is marshalled with
                // Invoke rather than called directly.
                newSplash.Invoke((MethodInvoker)newSplash.Close);
            }
        }

        #region Handling unhandled exceptions

        // Delegate for cross thread call to close
        private delegate void UnhandledException(System.Exception e);

        // Catch unhandled exceptions
        private void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The handler can fire on a worker thread, and the dialog and host form must be used
            // on the UI thread, so the call is marshalled through the host.
            if (_host.InvokeRequired)
            {
                object[] objs = new object[1];
                objs[0] = e.ExceptionObject;
                UnhandledException unhandledExceptionHandler = new UnhandledException(HandleUnhandledExceptions);
                _host.Invoke(unhandledExceptionHandler, objs);
            }
            else
            {
                // A non-Exception object thrown from other code arrives as null here.
                HandleUnhandledExceptions(e.ExceptionObject as Exception);
            }
        }

        // Catch unhandled thread exceptions
        private void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            this.HandleUnhandledExceptions(e.Exception);
        }

        // Handle the unhandled exceptions by giving the user a chance to exit. May as well not
        // catch them at all and just let the application quite but this way gives the user a
        // chance to save data
        private void HandleUnhandledExceptions(Exception e)
        {
            try
            {
                // Handle known exceptions first
                if (CheckForKnownExceptions(e)) return;

                StackTrace st = new StackTrace(e);

                List<string> callsiteFunctionNames = new List<string>();
                for (int i = 0; i < st.FrameCount; i++)
                {
                    StackFrame sf = st.GetFrame(i);
                    callsiteFunctionNames.Add(sf.GetMethod().Module.Name + " " + sf.GetMethod().Name);
                }
                UnhandledExceptionForm ucform = new UnhandledExceptionForm();
                ucform.DisplayText = e.ToString();

                // Abort is the user's choice to quit; UnhandledExceptionClose is set first so the
                // host can tell this close apart from a normal one.
                if (ucform.ShowDialog() == DialogResult.Abort)
                {
                    if (_host != null)
                    {
                        _host.UnhandledExceptionClose = true;
                        (_host as Form).Close();
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("An error has occurred and Techcentre must close.", "Techcentre",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                _host.UnhandledExceptionClose = true;
                (_host as Form).Close();
            }
            // Reached after the dialog or the fallback close, so every handled exception except
            // the known ones is logged.
            SaveExceptionFile(e);
        }

        private bool CheckForKnownExceptions(Exception e)
        {
            // There is an issue when closing the comport during a connection.
            // It is not known what the cause of it is. As a temporary measure,
            // ignore it.
            if (e is System.IO.IOException &&
                e.Message.StartsWith("The handle is invalid.") &&
                e.Source == "mscorlib")
                return true;
            
            return false;
        }

        private void SaveExceptionFile(Exception e)
        {
            // The file lives in the current working directory, which may not be the install
            // folder.
            string fileName = System.Environment.CurrentDirectory + "\\Exception.txt";
            try
            {
                // Only the latest exception is kept; each write replaces the previous file.
                if (File.Exists(fileName))
                    File.Delete(fileName);

                StreamWriter sw = new StreamWriter(fileName);
                sw.WriteLine(System.DateTime.Now);
                sw.WriteLine("");
                sw.WriteLine(e.ToString());
                sw.Close();
            }
            catch
            {
            }
        }

        #endregion

    }
}
