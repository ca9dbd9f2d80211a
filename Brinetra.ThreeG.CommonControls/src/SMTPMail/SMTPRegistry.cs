/*
 * Stores SMTP settings as string values under the current user's Software\<ProductName> registry
 * key. Every getter and setter opens that key fresh through OpenActivatorKey, reads or writes one
 * value, and closes it, so nothing is cached between calls. Getters return an empty string when
 * the key or the value is absent. Setters silently do nothing when the key does not exist, because
 * it is opened, never created. IsConfigured counts the settings as present once the server value
 * is non-empty.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.SMTPMail
{
    /// <summary>
    /// SMTPEmailHandler's attachment send reads its server, addresses and credentials from here.
    /// </summary>
    class SMTPRegistry
    {

        /// <summary>
        /// Built once in the static constructor. For example, a ProductName of "X" gives the path
        /// Software\X.
        /// </summary>
        private static readonly String _ourKey;
        private static readonly String SMTP_SERVER = "SmtpServer";
        private static readonly String SMTP_USERNAME = "SmtpUsername";
        private static readonly String SMTP_PASSWORD = "SmtpPassword";
        private static readonly String SMTP_EMAIL_TO = "SmtpEmailTo";
        private static readonly String SMTP_EMAIL_FROM = "SmtpEmailFrom";

        /// <summary>
        /// Static class variables
        /// </summary>
        static SMTPRegistry()
        {
            _ourKey = @"Software\" + Application.ProductName; 
        }

        /// <summary>
        /// Access methods
        /// </summary>
        public static bool IsConfigured
        {
            // Reads the registry on every call, so a server written later is seen immediately.
            get { return (SmtpServer.Length > 0); }
        }

        public static string SmtpServer
        {
            get { return (GetSmtpServerName()); }
            set
            {
                // The setter does nothing when the key is absent, since OpenActivatorKey opens the
                // key but never creates it.
                RegistryKey key = OpenActivatorKey();
                if (key != null)
                {
                    key.SetValue(SMTP_SERVER, value);
                    key.Close();
                }
            }
        }

        public static string SmtpUsername
        {
            get { return (GetSmtpUsername()); }
            set
            {
                RegistryKey key = OpenActivatorKey();
                if (key != null)
                {
                    key.SetValue(SMTP_USERNAME, value);
                    key.Close();
                }
            }
        }

        public static string SmtpPassword
        {
            get { return (GetSmtpPassword()); }
            set
            {
                RegistryKey key = OpenActivatorKey();
                if (key != null)
                {
                    key.SetValue(SMTP_PASSWORD, value);
                    key.Close();
                }
            }
        }

        public static string SmtpEmailTo
        {
            get { return (GetSmtpEmailTo()); }
            set
            {
                RegistryKey key = OpenActivatorKey();
                if (key != null)
                {
                    key.SetValue(SMTP_EMAIL_TO, value);
                    key.Close();
                }
            }
        }

        public static string SmtpEmailFrom
        {
            get { return (GetSmtpEmailFrom()); }
            set
            {
                RegistryKey key = OpenActivatorKey();
                if (key != null)
                {
                    key.SetValue(SMTP_EMAIL_FROM, value);
                    key.Close();
                }
            }
        }

        /// <summary>
        /// Support functions
        /// </summary>
        private static String GetSmtpServerName() 
        { 
            return (GetSMTPRegistryString(SMTP_SERVER)); 
        }

        private static String GetSmtpUsername() 
        { 
            return (GetSMTPRegistryString(SMTP_USERNAME)); 
        }

        private static String GetSmtpPassword() 
        { 
            return (GetSMTPRegistryString(SMTP_PASSWORD)); 
        }

        private static String GetSmtpEmailTo() 
        { 
            return (GetSMTPRegistryString(SMTP_EMAIL_TO)); 
        }

        private static String GetSmtpEmailFrom() 
        { 
            return (GetSMTPRegistryString(SMTP_EMAIL_FROM)); 
        }

        private static String GetSMTPRegistryString(String valueName)
        {
            String s = String.Empty; //default empty string

            RegistryKey key = OpenActivatorKey();
            if (key != null)
            {
                // Values that are not strings, such as DWORDs, and missing values both come back
                // as an empty string.
                s = key.GetValue(valueName) as String ?? String.Empty;
                key.Close();
            }

            return (s);
        }

        private static RegistryKey OpenActivatorKey()
        {
            // Opens the key writable and returns null when it is missing. Each call opens a new
            // handle, which the caller must close.
            return (Registry.CurrentUser.OpenSubKey(_ourKey, true));
        }

    }
}
