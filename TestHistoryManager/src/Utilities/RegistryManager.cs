using System;
using System.IO;
using System.Security;
using Microsoft.Win32;

namespace TestHistoryManager.Utilities
{
    /// <summary>
    /// Handles reading from and writing to the registry
    /// </summary>
    internal class RegistryManager : IRegistryManager
    {
        private const string UserRoot = "HKEY_CURRENT_USER";
        private const string TestHistoryDatabaseRegistry = @"SOFTWARE\Elbenor\TestHistory\Database";
        private const string TestHistoryConnectionStringName = "ConnectionString";
        private const string TestHistoryLastBackupStringName = "LastBackup";

        public string ErrorStatus { get; private set; }

        /// <summary>
        /// SUT reads the connection string from the registry
        /// </summary>
        /// <returns>
        /// Connection string containing the in-use database path of Test History.
        /// </returns>
        public string GetConnectionString()
        {
            try
            {
                // A missing key yields null and a missing value yields the empty default. A
                // non-string value throws InvalidCastException, which becomes an empty string.
                return (string)Registry.GetValue($@"{UserRoot}\{TestHistoryDatabaseRegistry}", TestHistoryConnectionStringName, string.Empty);
            }
            catch (Exception ex) when (ex is SecurityException
                                       || ex is IOException
                                       || ex is ArgumentException
                                       || ex is InvalidCastException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// SUT writes the backup date into the registry
        /// </summary>
        public void WriteBackupDate()
        {
            ErrorStatus = string.Empty;
            // This is local time in a fixed invariant-style layout, so DateTime.TryParse can read
            // it back in GetLastBackupDate.
            var dateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // SetValue creates the key if it is missing. Exceptions are not caught here but by
            // TestHistoryDatabaseManager.WriteBackupDate.
            Registry.SetValue($@"{UserRoot}\{TestHistoryDatabaseRegistry}", TestHistoryLastBackupStringName, dateTime);

        }

        /// <summary>
        /// SUT reads the backup date from the registry
        /// </summary>
        /// <returns>
        /// The last backup date, if it can find it. Null if it cannot.
        /// </returns>
        public string GetBackupDate()
        {
            try
            {
                // This returns null, not the empty default, when the key itself is absent. The
                // caller checks with IsNullOrEmpty to handle both.
                return (string)Registry.GetValue($@"{UserRoot}\{TestHistoryDatabaseRegistry}", TestHistoryLastBackupStringName, string.Empty);
            }
            catch (Exception ex) when (ex is SecurityException
                                       || ex is IOException
                                       || ex is ArgumentException
                                       || ex is InvalidCastException)
            {
                return string.Empty;
            }
        }
    }
}
