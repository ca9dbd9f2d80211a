/*
 * Backs a WPF view that manages a test history database through an ITestHistoryDatabaseManager. It
 * turns the manager's results into status text, error text and enable flags that the view binds
 * to. The constructor reads the last backup date and checks that the user database exists. Backup,
 * restore and reset, which the command objects call back into, each clear old messages, call the
 * manager and then either post a success status or read the manager's ErrorState and ErrorMessage
 * through ProcessErrorState. If emissions applications are running at startup, a waiting overlay
 * stays up until the manager raises its completion event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Brinetra.ThreeG.Runtime.Annotations;
using TestHistoryManager.Commands;
using TestHistoryManager.Model;
using TestHistoryManager.Properties;

namespace TestHistoryManager.ViewModel
{
    public class TestHistoryDatabaseManagerViewModel : INotifyPropertyChanged
    {
        private readonly ITestHistoryDatabaseManager _databaseManager;

        private TestHistoryDatabaseManagerErrorState _state;
        private string _statusMessage;
        private string _errorMessage;
        private string _lastBackupDate;

        private bool _canBackup;
        private bool _isWaitingState;
        private bool _canUseApp;
        private string _overlayMessage;
        private bool _showException;
        private int _selectedTabIndex;

        /// <summary>
        /// Each read of one of these properties creates a new command object that is handed this
        /// view model.
        /// </summary>
        public ICommand SaveDataCommand => new SaveDataCommand(this);
        public ICommand RestoreDataCommand => new RestoreDataCommand(this);
        public ICommand ResetDataCommand => new ResetDataCommand(this);
        public ICommand ExitRequestedCommand => new ExitRequestedCommand(this);

        public string RestoreDataPrompt => Resources.PromptRestoreData;
        public string SaveDataPrompt => Resources.PromptSaveData;
        public string RestoreDataSubPrompt => Resources.SubPromptRestoreData;
        public string SaveDataSubPrompt => Resources.SubPromptSaveData;

        /// <summary>
        /// The backup date is set before InitialiseState runs, so the view has a date even when the
        /// database check fails.
        /// </summary>
        public TestHistoryDatabaseManagerViewModel(ITestHistoryDatabaseManager manager)
        {
            _databaseManager = manager;

            ProcessBackupDate(_databaseManager.GetLastBackupDate());
            InitialiseState();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// SetField stores the value and raises PropertyChanged only when the value differs under
        /// the default equality comparer, returning whether it changed. The property setters below
        /// assign their fields directly and raise the event on every set, even when the value is
        /// the same.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// This handler is attached only by CheckEmissionsApplicationRunningState. It ends the
        /// waiting state and blanks the overlay text.
        /// </summary>
        private void DatabaseManager_EmissionsAppsClosedProcessCompleted(object sender, EventArgs e)
        {
            IsWaitingState = false;
            OverlayMessage = string.Empty;
        }

        public bool IsWaitingState
        {
            get => _isWaitingState;
            private set
            {
                _isWaitingState = value;
                OnPropertyChanged(nameof(IsWaitingState));
            }
        }

        public bool CanBackup
        {
            get => _canBackup;
            private set
            {
                _canBackup = value;
                OnPropertyChanged(nameof(CanBackup));
            }
        }

        public bool CanUseApp
        {
            get => _canUseApp;
            private set
            {
                _canUseApp = value;
                OnPropertyChanged(nameof(CanUseApp));
            }
        }

        public TestHistoryDatabaseManagerErrorState State
        {
            get => _state;
            private set
            {
                _state = value;
                OnPropertyChanged(nameof(State));
            }
        }

        /// <summary>
        /// This property has no getter. Selecting a different tab clears the status text so a
        /// message from one tab's operation does not stay visible on another. Setting the same
        /// index keeps the text, and no change event is raised.
        /// </summary>
        public int SelectedTabIndex
        {
            set
            {
                if (value != _selectedTabIndex)
                {
                    StatusMessage = string.Empty;
                }
                _selectedTabIndex = value;
            }
        }

        public string LastBackupDate
        {
            get => _lastBackupDate;
            private set
            {
                _lastBackupDate = value;
                OnPropertyChanged(nameof(LastBackupDate));
            }
        }

        public string StatusMessage
        {
            get => _statusMessage;
            private set
            {
                _statusMessage = value;
                OnPropertyChanged(nameof(StatusMessage));
            }
        }

        public string OverlayMessage
        {
            get => _overlayMessage;
            private set
            {
                _overlayMessage = value;
                OnPropertyChanged(nameof(OverlayMessage));
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            private set
            {
                _errorMessage = value;
                // ShowException follows the error text: non-empty text shows it, while null or
                // empty text hides it.
                ShowException = !string.IsNullOrEmpty(value);
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        public bool ShowException
        {
            get => _showException;
            private set
            {
                _showException = value;
                OnPropertyChanged(nameof(ShowException));
            }
        }

        /// <summary>
        /// On success the date is read again from the manager. A null or empty date becomes the
        /// no-backup announcement, the same rule ProcessBackupDate uses.
        /// </summary>
        public void BackupData(string backupDir)
        {
            ClearCurrentMessages();

            if (_databaseManager.BackupData(backupDir))
            {
                var dateFromModel = _databaseManager.GetLastBackupDate();
                LastBackupDate = string.IsNullOrEmpty(dateFromModel) ? Resources.AnnounceNoBackupDate : dateFromModel;
                StatusMessage = Resources.StatusStringBackupComplete;
            }
            else
            {
                ProcessErrorState();
            }
        }

        /// <summary>
        /// A successful restore does not refresh LastBackupDate.
        /// </summary>
        public void RestoreData(string backupDir)
        {
            ClearCurrentMessages();

            if (_databaseManager.RestoreFromBackup(backupDir))
            {
                StatusMessage = Resources.StatusStringRestoreComplete;

                // This re-enables backup after a restore succeeds, undoing the CanBackup = false
                // that a missing data file state sets in ProcessErrorState.
                if (!_canBackup)
                {
                    // Reset the backup ability after 'restore from backup' operation
                    CanBackup = true;
                }
            }
            else
            {
                ProcessErrorState();
            }
        }

        public void ResetDatabase()
        {
            ClearCurrentMessages();

            if (_databaseManager.ResetDatabase())
            {
                StatusMessage = Resources.StatusStringHistoryCleared;
            }
            else
            {
                ProcessErrorState();
            }
        }

        public void ExitRequested()
        {
            _databaseManager.ExitRequested();
        }

        /// <summary>
        /// The defaults are written to the backing fields directly, so no change events fire for
        /// them. ProcessErrorState may then overwrite them through the setters.
        /// </summary>
        private void InitialiseState()
        {
            _errorMessage = string.Empty;
            _statusMessage = string.Empty;
            _canUseApp = true;
            _canBackup = true;

            if (!_databaseManager.CheckUserDatabaseExists())
            {
                ProcessErrorState();
            }

            // CanUseApp is false at this point only when the check reported a missing data
            // directory or missing registry data. In that case the running-application check is
            // skipped.
            if (CanUseApp)
            {
                CheckEmissionsApplicationRunningState();
            }
        }

        /// <summary>
        /// Both flags are reset to true before the switch, so each failure sets them from the
        /// current state alone. For example, TestHistoryDataFileMissing leaves CanUseApp true and
        /// sets CanBackup false, while TestHistoryDataDirectoryMissing does the reverse. Only
        /// FileCopyFail and ErrorWritingToRegistry copy the manager's ErrorMessage, which also
        /// shows the exception panel. Any state without a case leaves both the status and the error
        /// text empty.
        /// </summary>
        private void ProcessErrorState()
        {
            StatusMessage = string.Empty;
            ErrorMessage = string.Empty;

            State = _databaseManager.ErrorState;

            CanBackup = true;
            CanUseApp = true;

            switch (State)
            {
                case TestHistoryDatabaseManagerErrorState.FileCopyFail:
                    StatusMessage = Resources.StatusStringFileCopyFail;
                    ErrorMessage = _databaseManager.ErrorMessage;
                    break;

                case TestHistoryDatabaseManagerErrorState.ErrorWritingToRegistry:
                    StatusMessage = Resources.StatusStringErrorWritingToRegistry;
                    ErrorMessage = _databaseManager.ErrorMessage;
                    break;

                case TestHistoryDatabaseManagerErrorState.BackupFileNotFound:
                    StatusMessage = Resources.StatusStringBackupFileNotFound;
                    break;

                case TestHistoryDatabaseManagerErrorState.ErrorDeletingHistory:
                    StatusMessage = Resources.StatusStringErrorDeletingHistory;
                    break;

                case TestHistoryDatabaseManagerErrorState.TestHistoryDataDirectoryMissing:
                    CanUseApp = false;
                    StatusMessage = Resources.StatusStringTestHistoryDataDirectoryMissing;
                    break;

                case TestHistoryDatabaseManagerErrorState.TestHistoryDataFileMissing:
                    CanBackup = false;
                    StatusMessage = Resources.StatusStringTestHistoryDataFileMissing;
                    break;

                case TestHistoryDatabaseManagerErrorState.TestHistoryRegistryDataMissing:
                    CanUseApp = false;
                    StatusMessage = Resources.StatusStringTestHistoryRegistryDataMissing;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// A null or empty date from the model is shown as the no-backup announcement instead of a
        /// blank.
        /// </summary>
        private void ProcessBackupDate(string dateFromModel)
        {
            LastBackupDate = string.IsNullOrEmpty(dateFromModel) ? Resources.AnnounceNoBackupDate : dateFromModel;
        }

        /// <summary>
        /// The handler is attached before PollEmissionAppRunning is called, so a completion event
        /// raised while polling still reaches it.
        /// </summary>
        private void CheckEmissionsApplicationRunningState()
        {
            if (_databaseManager.EmissionsApplicationsRunning)
            {
                IsWaitingState = true;
                _databaseManager.EmissionsAppsClosedProcessCompleted += DatabaseManager_EmissionsAppsClosedProcessCompleted;
                OverlayMessage = Resources.OverlayStringWaitingForEmissionsAppClose;
                _databaseManager.PollEmissionAppRunning();
            }
        }

        /// <summary>
        /// The error text is cleared along with the status, which also hides the exception panel
        /// through the ErrorMessage setter.
        /// </summary>
        private void ClearCurrentMessages()
        {
            ErrorMessage = string.Empty;
            StatusMessage = string.Empty;
        }
    }
}
