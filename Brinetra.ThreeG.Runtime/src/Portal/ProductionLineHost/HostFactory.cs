/*
 * Starts the application as a single instance. A process-named mutex gates startup, a splash
 * screen covers building the main form, and the form is faded in only when it has pages. Handlers
 * for unhandled exceptions on any thread and on the UI thread both lead to
 * HandleUnhandledExceptions, which uses the shared _mainForm. That method shows a dialog unless
 * the exception is known, then saves it to Exception.txt.
 */
using Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns;
using Brinetra.ThreeG.Utilities.Localisation;
using System.Globalization;
using System.Collections.Generic;
using System;

namespace Brinetra.ThreeG.Runtime.Portal.ProductionLineHost
{
    using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
    using System.Windows.Forms;

    public static class HostFactory
    {
        /// <summary>
        /// Culture lookup sits outside the try, so its exceptions propagate; a failure while
        /// applying the culture is swallowed and leaves any setter that already ran in effect.
        /// </summary>
        public static void SetDefaultLanguage(string DefaultLanguage)
        {
            CultureInfo newCi = LanguageManager.Instance.GetCultureFromLanguage(DefaultLanguage);
            try
            {
                LanguageManager.Instance.CurrentCulture = newCi;
                ApplicationPhrases.SetLanguage(newCi);
            }
            catch
            {
                // Cannot set Request Culture
            }
        }

        /// <summary>
        /// Main form recorded by StartHost; the exception handlers marshal to it and close it.
        /// </summary>
        static Form _mainForm = null;

        static System.Threading.Mutex _instanceMutex = null;

        public static ApplicationContext StartHost()
        {
            ApplicationContext returnValue = null;

            // Handle any thrown unhandled exceptions.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(AppDomain_UnhandledException);
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

            // Asks for initial ownership of a mutex named after the process; WaitOne(0) succeeds
            // at once for the owner and fails immediately in a second instance, which shows an
            // error box and returns null.
            System.Threading.Mutex mutex = new System.Threading.Mutex(true, System.Diagnostics.Process.GetCurrentProcess().ProcessName);
            _instanceMutex = mutex;
            if ((mutex != null) && (mutex.WaitOne(0, false)))
            {
                SplashScreen _splash = SplashScreen.Instance;
                _splash.Show();
                _splash.Refresh();

                ProductionLineHostForm form = new ProductionLineHostForm();
                form.Opacity = 0;
                form.Visible = true;
                _mainForm = form as Form;
                // Only a form with at least one page gets an ApplicationContext; otherwise the
                // form is closed and null is returned.
                if (form != null && form.PageCount > 0)
                {
                    returnValue = new ApplicationContext(_mainForm);
                    form.Refresh();
                    form.FadeIn();

                    if (_splash != null)
                    {
                        _splash.Close();
                        _splash.Dispose();
                        _splash = null;
                    }
                }
                else if (form != null)
                {
                    _mainForm.Close();
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("An instance of the application is already running.", System.Diagnostics.Process.GetCurrentProcess().ProcessName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return returnValue;
        }

        /// <summary>
        /// Shows the release notes PDF once. FirstRun must read true in one of three casings and
        /// the file must exist. The flag is then set to False, and any error is ignored.
        /// </summary>
        private static void HandleReleaseNotes()
        {
            try
            {
                string dataDir = System.Environment.CurrentDirectory;
                bool displayReleaseNotes = false;
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\ASP.NET\0.4.8745.6", true);
                
                if(key != null)
                {
                    string firstRun = key.GetValue("FirstRun") as string;
                    if (firstRun == "True" || firstRun == "TRUE" || firstRun == "true")
                    {
                        displayReleaseNotes = true;
                    }
                    dataDir = dataDir + @"\Data\ReleaseNotes\ReleaseNotes.pdf";

                    if (displayReleaseNotes && System.IO.File.Exists(dataDir))
                    {
                        ReleaseNotes releaseNotes = new ReleaseNotes(new Uri(@"file:///" + dataDir));
                        releaseNotes.ShowDialog();
                        key.SetValue("FirstRun", "False");
                    }
                }
            }
            catch (System.Exception)
            {
                // Catch any reg key existence exceptions, but do nothing, because this exception is ignorable.
            }
        }

        delegate void UnhandledException(Exception e);

        /// <summary>
        /// Can run on any thread; off the UI thread the handling is invoked synchronously on the
        /// main form's thread.
        /// </summary>
        static void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (_mainForm.InvokeRequired)
            {
                object[] param = { e.ExceptionObject };
                UnhandledException oController = new UnhandledException(HandleUnhandledExceptions);
                _mainForm.Invoke(oController, param);
            }
            else
            {
                HandleUnhandledExceptions(e.ExceptionObject as Exception);
            }
        }


        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Handle Exception
            HandleUnhandledExceptions(e.Exception);
        }

        /// <summary>
        /// Abort closes the main form, while Retry or Ignore keep running. If the dialog path
        /// throws, a fixed message is shown and the form is closed. The exception is saved in every
        /// case, including known ones.
        /// </summary>
        static void HandleUnhandledExceptions(Exception e)
        {
            try
            {
                if (!CheckForKnownExceptions(e))
                {
                    System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(e);
                    List<string> stackTrace = new List<string>();

                    for (int i = 0; i < trace.FrameCount; i++)
                    {
                        System.Diagnostics.StackFrame sf = trace.GetFrame(i);
                        stackTrace.Add(sf.GetMethod().Module.Name + " " + sf.GetMethod().Name);
                    }

                    string title = LanguageManager.Instance.GetString("TECHCENTRE_TITLE");

                    if (DialogResult.Abort == System.Windows.Forms.MessageBox.Show(e.ToString(), title, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning))
                    {
                        _mainForm.Close();
                    }
                }

            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("An error has occurred and Techcentre must close.", "Techcentre", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                _mainForm.Close();
            }

            SaveExceptionFile(e);
        }

        /// <summary>
        /// Replaces any earlier file with the current time, a blank line and the full exception
        /// text, and swallows I/O failures.
        /// </summary>
        static void SaveExceptionFile(Exception e)
        {
            string exceptionFile = System.Environment.CurrentDirectory + @"\Exception.txt";

            try
            {

                if (System.IO.File.Exists(exceptionFile))
                {
                    System.IO.File.Delete(exceptionFile);
                }

                System.IO.StreamWriter sw = new System.IO.StreamWriter(exceptionFile);
                sw.WriteLine(System.DateTime.Now);
                sw.WriteLine("");
                sw.WriteLine(e.ToString());
                sw.Close();

            }
            catch
            {
                //cannot save exception file. 
            }


        }

        /// <summary>
        /// Matches only an mscorlib IOException whose message starts with the given text.
        /// </summary>
        static bool CheckForKnownExceptions(Exception e)
        {
            return (e is System.IO.IOException &&
                    e.Message.StartsWith("The handle is invalid.") &&
                    e.Source == "mscorlib");
        }
    }
}
