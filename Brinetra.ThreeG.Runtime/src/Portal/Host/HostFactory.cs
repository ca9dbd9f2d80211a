using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using Brinetra.ThreeG.Utilities.Localisation;
using Microsoft.Win32;
using System.Threading;
using System.IO;
using System.Reflection;

namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    /// <summary>
    /// Contains methods used to start up the runtime and main toolbox host
    /// </summary>
    public static class HostFactory
    {
        private delegate void UnhandledException(System.Exception e);
        private static Form _mainForm;
        private static Mutex _instanceMutex;

        /// <summary>
        /// Sets the default language of the application.
        /// </summary>
        /// <param name="DefaultLanguage">The three letter language code of the default
        /// culture.</param>
        public static void SetDefaultLanguage(string DefaultLanguage)
        {
            CultureInfo culture = LanguageManager.Instance.GetCultureFromLanguage(
                DefaultLanguage);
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
        /// Start up the main host form
        /// </summary>
        /// <returns>ApplicationContext</returns>
        /// <example>
        /// Example:
        /// HostFactory.StartHost()
        /// </example>
        public static ApplicationContext StartHost()
        {
            return StartHost(false);
        }

        /// <summary>
        /// Start up the main host form
        /// </summary>
        /// <returns>ApplicationContext</returns>
        /// <example>
        /// Example:
        /// HostFactory.StartHost()
        /// </example>
        public static ApplicationContext StartHost(bool usePIMS) 
        {
            ApplicationContext applicationContext = null;

            // Add the event handlers for unhandled exceptions
            AppDomain.CurrentDomain.UnhandledException +=
                new UnhandledExceptionEventHandler(AppDomain_UnhandledException);
            Application.ThreadException +=
                new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

            // Ensure that only one instance can ever run
	        Mutex m = new Mutex(true, Process.GetCurrentProcess().ProcessName);
            _instanceMutex = m;
            // A zero timeout returns at once instead of waiting; when another instance holds the
            // mutex, a message is shown and null is returned, so the caller must handle a null
            // context.
            if (m.WaitOne (0, false))
            {
                HandleReleaseNotes();

                LookFeel lookFeel = LookFeel.Instance;
                SplashScreen splash = null;
                Form dynamicSplash = null;                
                
                //new splash
                string[] controlstring = lookFeel.SplashControl;
                // Only the two-entry dll form is honoured here; any other value uses the built-in
                // SplashScreen.
                if (controlstring != null &&
                    controlstring.Length == 2 && File.Exists(controlstring[0] + ".dll"))
                {
                    Assembly assemblySplash =
                        Assembly.LoadFrom(controlstring[0] + ".dll");
                    dynamicSplash = (Form)(assemblySplash.CreateInstance(controlstring[1]));
                }
                
                if (dynamicSplash == null)
                {
                    //old splash
                    splash = new SplashScreen();
                    splash.Show();
                    splash.Refresh();
                }
                else 
                {
                    dynamicSplash.Show();
                    dynamicSplash.Refresh();
                }

                HostForm hostForm = new HostForm();
                // Zero opacity lets the form be made visible and populated without flashing before
                // FadeIn.
                hostForm.Opacity = 0;
                hostForm.Visible = true;
                _mainForm = hostForm;

                // Only continue start up if we have Nav pages
                if (hostForm.PageCount > 0)
                {
                    applicationContext = new ApplicationContext(_mainForm);
                    hostForm.Refresh();
                    hostForm.FadeIn();

                    // Ensure that the splash is removed after the main form is visible
                    if (splash != null)
                    {
                        splash.Close();
                        splash.Dispose();
                        splash = null;
                    }

                    // Same for the dynamic splash
                    if (dynamicSplash != null)
                    {
                        dynamicSplash.Close();
                        dynamicSplash.Dispose();
                        dynamicSplash = null;
                    }
                }
                else
                    _mainForm.Close();
            }
            else
            {
                MessageBox.Show("An instance of the application is already running.", Process.GetCurrentProcess().ProcessName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return applicationContext;
        }

        /// <summary>
        /// Start up the release notes based on whether this is the first
        /// time the application has run or not
        /// </summary>
        private static void HandleReleaseNotes()
        {
            try
            {
                string releaseNotesPath = Environment.CurrentDirectory;
                bool firstRun = false;
                // Check the FirstRun parameter to see if the Runtime application has already
                // been run on this machine
                RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\ASP.NET\\0.4.8745.6", true);
                if (registryKey != null)
                {
                    Object regKeyValue = registryKey.GetValue("FirstRun");
                    // A non-string registry value makes this cast throw, and the outer catch then
                    // skips the release notes.
                    string firstRunValue = (string)regKeyValue;				
                    // Only these three spellings mean true; any other value, or a missing value,
                    // counts as not first run.
                    if ((firstRunValue == "True") ||
                        (firstRunValue == "TRUE") ||
                        (firstRunValue == "true"))
                        firstRun = true;
                    else
                        firstRun = false;

                    releaseNotesPath += "\\Data\\ReleaseNotes\\ReleaseNotes.pdf";
				
				    if (firstRun)
				    {
				        if (File.Exists(releaseNotesPath))
				        {
                            ReleaseNotes releaseNotesForm = new ReleaseNotes(new Uri("file:///" + releaseNotesPath));
                            releaseNotesForm.ShowDialog();
					
                            // Update the registry to indicate that the app has already
                            // been run
                            registryKey.SetValue("FirstRun", "False");
				        }
				    }
                }
            }
            catch
            {                
            }
        }

        #region Handling unhandled exceptions

        // Catch unhandled exceptions
        private static void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // _mainForm is set only once startup reaches the host form, so an exception raised
            // before that throws here.
            if (_mainForm.InvokeRequired)
            {
                object[] objs = new object[1];
                objs[0] = e.ExceptionObject;
                UnhandledException unhandledExceptionHandler = new UnhandledException(HandleUnhandledExceptions);
                _mainForm.Invoke(unhandledExceptionHandler, objs);
            }
            else
            {
                HandleUnhandledExceptions(e.ExceptionObject as Exception);
            }
        }

        // Catch unhandled thread exceptions
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            HostFactory.HandleUnhandledExceptions(e.Exception);
        }

        // Handle the unhandled exceptions by giving the user a chance to exit. May as well not
        // catch them at all and just let the application quite but this way gives the user a
        // chance to save data
        private static void HandleUnhandledExceptions(Exception e)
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

                if (ucform.ShowDialog() == DialogResult.Abort)
                {
                    if (_mainForm != null)
                    {
                        _mainForm.Close();
                    }
                }
            }
            catch
            {
                MessageBox.Show("An error has occurred and Techcentre must close.", "Techcentre",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Uses _mainForm without a null check, unlike the Abort path.
                _mainForm.Close();
            }
            SaveExceptionFile(e);
        }

        private static bool CheckForKnownExceptions(Exception e)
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

        private static void SaveExceptionFile(Exception e)
        {
            string fileName = System.Environment.CurrentDirectory + "\\Exception.txt";
            try
            {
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
