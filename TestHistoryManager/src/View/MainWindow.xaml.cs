/*
 * Wires the application together by hand: it builds the concrete process, registry and file
 * helpers, passes them to the model, wraps that in the view model used as DataContext, and runs
 * the exit command when the window closes.
 */
using System.Windows;
using TestHistoryManager.Model;
using TestHistoryManager.Utilities;
using TestHistoryManager.ViewModel;

namespace TestHistoryManager.View
{
    /// <summary>
    /// MainWindow class for the application
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MainWindow()
        {
            IProcessManager processManager = new ProcessManager();
            IRegistryManager registryManager = new RegistryManager();
            IFileManagement fileManagement = new FileManagement();

            var testHistoryDatabaseManager = new TestHistoryDatabaseManager(processManager, registryManager, fileManagement);

            InitializeComponent();
            var viewModel = new TestHistoryDatabaseManagerViewModel(testHistoryDatabaseManager);
            DataContext = viewModel;
            // The exit command ignores its parameter, so null is passed.
            Closing += (sender, e) => viewModel.ExitRequestedCommand.Execute(null);
        }
    }
}
