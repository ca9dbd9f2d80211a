/*
 * Declares the database manager's contract for checking, backing up, restoring and resetting the
 * test history. Operations return bool, while ErrorState and ErrorMessage carry further detail. It
 * also polls for running emissions applications and raises an event when their closing process
 * completes.
 */
using System;
using TestHistoryManager.Utilities;

namespace TestHistoryManager.Model
{
    public interface ITestHistoryDatabaseManager
    {
        bool CheckUserDatabaseExists();
        
        bool RestoreFromBackup(string backupDatabaseDirectory);

        bool ResetDatabase();

        bool BackupData(string backupDatabaseDirectory);

        TestHistoryDatabaseManagerErrorState ErrorState { get; }
        string ErrorMessage { get; }

        string GetLastBackupDate();

        void PollEmissionAppRunning();
        bool EmissionsApplicationsRunning { get; }
        event EventHandler EmissionsAppsClosedProcessCompleted;

        void ExitRequested();
    }

    /// <summary>
    /// None is the first member, so it is the enum's default value of zero.
    /// </summary>
    public enum TestHistoryDatabaseManagerErrorState
    {
        None,
        TestHistoryRegistryDataMissing,
        TestHistoryDataFileMissing,
        TestHistoryDataDirectoryMissing,
        BackupFileNotFound,
        FileCopyFail,
        ErrorWritingToRegistry,
        ErrorDeletingHistory
    }
}
