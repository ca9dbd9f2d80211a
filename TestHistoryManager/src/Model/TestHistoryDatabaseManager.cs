using System;
using System.IO;
using System.Security;
using TestHistoryManager.Utilities;

namespace TestHistoryManager.Model
{
    /// <summary>
    /// Holds the database path found by CheckUserDatabaseExists. Restore, reset and backup all use
    /// that cached path, so CheckUserDatabaseExists must run first, or they act on an empty path.
    /// </summary>
    public class TestHistoryDatabaseManager : ITestHistoryDatabaseManager
    {
        private readonly IRegistryManager _registryManager;
        private string _historyFilePath;
        private readonly IFileManagement _fileManagement;
        private readonly IProcessManager _processManager;

        public event EventHandler EmissionsAppsClosedProcessCompleted;

        /// <summary>
        /// Passes an Exit Requested event to the ProcessManager in order to clean up
        /// </summary>
        public void ExitRequested()
        {
            _processManager.UserExitRequested();
        }

        /// <summary>
        /// Name of the backup file
        /// </summary>
        public string BackupFileName { get { return "TestHistory.bak"; } }

        /// <summary>
        /// An error message, if there is one
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Current error state, if there is one
        /// </summary>
        public TestHistoryDatabaseManagerErrorState ErrorState { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="processManager">Handles the logic around process checking and polling</param>
        /// <param name="registryManager">Handles logic around getting informatio from the registry</param>
        /// <param name="fileManagement">Handles logic around working with files directly</param>
        public TestHistoryDatabaseManager(IProcessManager processManager, IRegistryManager registryManager, IFileManagement fileManagement)
        {
            _registryManager = registryManager;
            _fileManagement = fileManagement;
            _processManager = processManager;
            // Subscribed once here. Every ProcessCompleted from the injected manager is forwarded
            // as EmissionsAppsClosedProcessCompleted.
            _processManager.ProcessCompleted += ProcessManager_ProcessCompleted;
            _historyFilePath = string.Empty;
        }

        /// <summary>
        /// Pass a Process Complete event to the Viewmodel via this class
        /// </summary>
        /// <param name="sender">the object that made the call, probably the ProcessManager</param>
        /// <param name="e">EventArgs</param>
        private void ProcessManager_ProcessCompleted(object sender, EventArgs e)
        {
            OnEmissionsAppsClosedProcessCompleted(e);            
        }

        /// <summary>
        /// Raises the EmissionsAppsClosedProcessCompleted event to the ViewModel
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected virtual void OnEmissionsAppsClosedProcessCompleted(EventArgs e)
        {
            EmissionsAppsClosedProcessCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Using the Registry Manager, gets the last backup date
        /// </summary>
        /// <returns>
        /// DateTime as a string, string empty if there isn't a backup date.
        /// </returns>
        public string GetLastBackupDate()
        {
            string backupDate = _registryManager.GetBackupDate();
            if (!string.IsNullOrEmpty(backupDate))
            {
                // A value that cannot be parsed is treated as no backup date. The time part is
                // dropped, so "2021-03-04 10:15:00" shows only the short date in the current
                // culture.
                if (DateTime.TryParse(backupDate, out var myDateTime))
                    return myDateTime.Date.ToShortDateString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks that the database exists
        /// </summary>
        /// <returns>
        /// True if the in-use database exists, false if it doesn't, uses ErrorState to convey what went wrong
        /// </returns>
        public bool CheckUserDatabaseExists()
        {
            // This polls the injected ProcessManager, so its completion event is forwarded
            // and ExitRequested can cancel its worker.
            _processManager.PollEmissionAppRunningState();
            // ErrorState is cleared only here. Later operations set it on failure but never reset
            // it on success, so a stale state can remain until the next check.
            ResetErrorState();
           
            // Remove the volatile data from the connection string that we don't need
            _historyFilePath = ExtractDataSourcePathFromConnectionString(_registryManager.GetConnectionString());

            if (string.IsNullOrEmpty(_historyFilePath))
            {
                ErrorState = TestHistoryDatabaseManagerErrorState.TestHistoryRegistryDataMissing;
                return false;
            }

            // This only tests that the path has a directory part, not that the directory is
            // present on disk. A missing directory is reported as a missing file by the next
            // check.
            if (!_fileManagement.DirectoryExists(_historyFilePath))
            {
                ErrorState = TestHistoryDatabaseManagerErrorState.TestHistoryDataDirectoryMissing;
                return false;
            }

            if (!_fileManagement.FileExists(_historyFilePath))
            {
                ErrorState = TestHistoryDatabaseManagerErrorState.TestHistoryDataFileMissing;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the in-use database with a backup
        /// </summary>
        /// <param name="backupDatabaseDirectory">Path to the backup database</param>
        /// <returns>
        /// True if the file was copied correctly, false if there isn't a directory provided or it didn't copy correctly, uses ErrorState to convey what went wrong
        /// </returns>
        public bool RestoreFromBackup(string backupDatabaseDirectory)
        {
            // The backup file name is fixed, so only a file named TestHistory.bak in the chosen
            // folder is restored.
            var sourceFile = Path.Combine(backupDatabaseDirectory, BackupFileName);
            if (!_fileManagement.FileExists(sourceFile))
            {
                ErrorState = TestHistoryDatabaseManagerErrorState.BackupFileNotFound;
                return false;
            }

            // ErrorMessage is not cleared on the file-not-found path above, so an older message
            // can remain next to BackupFileNotFound.
            return CopyFileWithOverwrite(sourceFile, _historyFilePath);
        }

        /// <summary>
        /// Resets the whole database, causing a clean database to be created
        /// </summary>
        /// <returns>
        ///  True if it deleted, false if it couldn't get rid of the database file, uses ErrorState to convey what went wrong
        /// </returns>
        public bool ResetDatabase()
        {
            try
            {
                // File.Delete does not throw when the file is already gone, so resetting twice
                // still returns true.
                _fileManagement.DeleteFile(_historyFilePath);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException
                                       || ex is ArgumentException
                                       || ex is PathTooLongException
                                       || ex is DirectoryNotFoundException
                                       || ex is FileNotFoundException
                                       || ex is IOException
                                       || ex is NotSupportedException)
            {
                ErrorState = TestHistoryDatabaseManagerErrorState.ErrorDeletingHistory;
                // ErrorState and ErrorMessage are set together so the view can show the exception
                // type and text after the status.
                ErrorMessage = $"{ex.GetType()} : {ex.Message}";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Backup the value database
        /// </summary>
        /// <param name="backupDatabaseDirectory">Location the backup database</param>
        /// <returns>
        /// True when the file is backed up correctly, false when there is either a problem copying the file or setting the current date. Uses ErrorState to convey what went wrong
        /// </returns>
        public bool BackupData(string backupDatabaseDirectory)
        {
            var destinationFile = Path.Combine(backupDatabaseDirectory, BackupFileName);

            // The date is written only after a successful copy, so a failed copy never moves the
            // last backup date.
            if (!CopyFileWithOverwrite(_historyFilePath, destinationFile))
            {
                return false;
            }

            // If the copy succeeds but the registry write fails, the backup file still exists, yet
            // this returns false with ErrorWritingToRegistry.
            return WriteBackupDate();
        }

        /// <summary>
        /// Calls the process poll method on the ProcessManager. Triggers the test history manager to poll for application state
        /// </summary>
        public void PollEmissionAppRunning()
        {
            _processManager.PollEmissionAppRunningState();
        }

        /// <summary>
        /// Checks if any emissions apps are running
        /// </summary>
        /// <remarks>
        /// Checks for the non-Service version of Test History (webapp80) and the Message Service (wwwser80)
        /// </remarks>
        /// <returns>
        /// True if any of the emissions apps are running, false if they are not
        /// </returns>
        public bool EmissionsApplicationsRunning => _processManager.EmissionsApplicationsRunning;

        /// <summary>
        /// Reset error state to the value None
        /// </summary>
        private void ResetErrorState()
        {
            ErrorState = TestHistoryDatabaseManagerErrorState.None;
        }

        /// <summary>
        /// Extract the path portion of a connection string containing a .sdf file
        /// </summary>
        /// <param name="connectionString">Test History db connection string</param>
        /// <returns>
        /// Connection string containing either the path to the database file or an empty string if it can't find one
        /// </returns>
        private string ExtractDataSourcePathFromConnectionString(string connectionString)
        {
            var path = string.Empty;
            if (string.IsNullOrEmpty(connectionString))
            {
                return path;
            }

            var connectionStringComponents = connectionString.Split(';');
            if (connectionStringComponents.Length > 0)
            {
                foreach (var component in connectionStringComponents)
                {
                    // This is a case-insensitive match on both "source" and ".sdf". The first
                    // matching segment wins. For example, "Data Source=C:\\x\\h.sdf;Password=p"
                    // yields "C:\\x\\h.sdf".
                    if (component.ToLower().Contains("source") && component.ToLower().Contains(".sdf"))
                    {
                        var equalsIndex = component.IndexOf("=", StringComparison.InvariantCulture);
                        // The segment must have a non-empty key before "=" and at least one
                        // character after it. Everything after the first "=" is kept, including
                        // any spaces.
                        if (equalsIndex > 0 && component.Length > (equalsIndex + 1))
                        {
                            path = component.Substring(equalsIndex + 1, component.Length - (equalsIndex + 1));
                            break;
                        }
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Copy a file from one location to another
        /// </summary>
        /// <param name="source">This is the file to copy</param>
        /// <param name="destination">This is where to copy it to</param>
        /// <returns>
        /// True if it copies, false if it doesn't and sets an error state and message. Sets an error message, which the model can use to pass to the GUI.
        /// </returns>
        private bool CopyFileWithOverwrite(string source, string destination)
        {
            // The message is cleared before each copy so a success does not leave an earlier
            // failure text behind.
            ClearErrorMessage();
            try
            {
                _fileManagement.CopyFileWithOverwrite(source, destination);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException
                                       || ex is ArgumentException
                                       || ex is PathTooLongException
                                       || ex is DirectoryNotFoundException
                                       || ex is FileNotFoundException
                                       || ex is IOException
                                       || ex is NotSupportedException)
            {
                ErrorState = TestHistoryDatabaseManagerErrorState.FileCopyFail;
                ErrorMessage = $"{ex.GetType()} : {ex.Message}";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears an error message
        /// </summary>
        private void ClearErrorMessage()
        {
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Writes the backup date to the registry
        /// </summary>
        /// <returns>
        /// True if it writes successfully, false if there is a Security Exception, IOException, ArgumentException, or an Invalid Cast exception and sets the Error State to registry access
        /// </returns>
        private bool WriteBackupDate()
        {
            try
            {
                _registryManager.WriteBackupDate();
            }
            catch (Exception ex) when (ex is SecurityException
                                       || ex is IOException
                                       || ex is ArgumentException
                                       || ex is InvalidCastException)
            {
                ErrorState = TestHistoryDatabaseManagerErrorState.ErrorWritingToRegistry;
                ErrorMessage = $"{ex.GetType()} : {ex.Message}";
                return false;
            }
            return true;
        }
    }
}
