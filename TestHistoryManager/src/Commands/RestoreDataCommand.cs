/*
 * Lets the user pick an existing backup folder and passes its path to the view model's
 * RestoreData. Nothing happens if the dialog is cancelled.
 */
using System.Windows.Controls;
using TestHistoryManager.Model;
using TestHistoryManager.ViewModel;
using System.Windows.Forms;
using TestHistoryManager.Properties;


namespace TestHistoryManager.Commands
{
    public class RestoreDataCommand : BaseCommand
    {
        private readonly TestHistoryDatabaseManagerViewModel _viewModel;

        public RestoreDataCommand(TestHistoryDatabaseManagerViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void Execute(object parameter)
        {
            // The new-folder button is hidden, so only folders that already exist can be chosen.
            // The using block disposes the dialog after it closes.
            using (FolderBrowserDialog folderBrowser = new FolderBrowserDialog { Description = Resources.TitleSelectLocationOfBackup, ShowNewFolderButton = false })
            {
                // Show the FolderBrowserDialog.
                DialogResult result = folderBrowser.ShowDialog();
                // Cancel or closing the dialog skips the restore entirely.
                if (result == DialogResult.OK)
                {
                    _viewModel.RestoreData(folderBrowser.SelectedPath);
                }
            }
        }

    }
}
