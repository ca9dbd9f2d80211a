using TestHistoryManager.ViewModel;
using System.Windows.Forms;
using TestHistoryManager.Properties;

namespace TestHistoryManager.Commands
{
    public class ResetDataCommand : BaseCommand
    {
        private readonly TestHistoryDatabaseManagerViewModel _viewModel;

        public ResetDataCommand(TestHistoryDatabaseManagerViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        /// <summary>
        /// Execute the Reset Database command
        /// </summary>
        /// <param name="parameter">Parameters to be provided to the command. There are none, but it's a requrement of Use Cases to provide them.</param>
        public override void Execute(object parameter)
        {
            // Only an explicit Yes in the Windows Forms dialog resets the database. No, or closing
            // the dialog, leaves the data untouched.
            if (MessageBox.Show(Resources.WarningReset, Resources.PromptClearData, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                _viewModel.ResetDatabase();
            }
        }
    }
}
