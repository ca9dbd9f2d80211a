using TestHistoryManager.ViewModel;

namespace TestHistoryManager.Commands
{
    public class ExitRequestedCommand : BaseCommand
    {
        private readonly TestHistoryDatabaseManagerViewModel _viewModel;

        public ExitRequestedCommand(TestHistoryDatabaseManagerViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        /// <summary>
        /// Execute the Exit Requested command
        /// </summary>
        /// <param name="parameter">Parameters to be provided to the command. There are none, but it's a requrement of Use Cases to provide them.</param>
        public override void Execute(object parameter)
        {
            // Forwards to the view model, which cancels any running process-polling worker.
            _viewModel.ExitRequested();
        }
    }
}
