/*
 * Asks the user for a target folder and passes its path to the view model's BackupData. Cancelling
 * the dialog does nothing.
 */
using System.Windows.Controls;
using TestHistoryManager.Model;
using TestHistoryManager.ViewModel;
using System.Windows.Forms;
using TestHistoryManager.Properties;

namespace TestHistoryManager.Commands
{
    public class SaveDataCommand : BaseCommand
    {
        private readonly TestHistoryDatabaseManagerViewModel _viewModel;

        public SaveDataCommand(TestHistoryDatabaseManagerViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void Execute(object parameter)
        {
            // ShowNewFolderButton keeps its default here, which is true, so the user can create a
            // backup folder from the dialog.
            using (FolderBrowserDialog folderBrowser = new FolderBrowserDialog { Description = Resources.TitleSelectSaveDirectory })
            {
                // Show the FolderBrowserDialog.
                DialogResult result = folderBrowser.ShowDialog();
                // Any result other than OK leaves the data untouched.
                if (result == DialogResult.OK)
                {
                    _viewModel.BackupData(folderBrowser.SelectedPath);
                }
            }
        }
    }
}
