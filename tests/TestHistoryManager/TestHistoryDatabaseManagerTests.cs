using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;
using TestHistoryManager.Model;
using TestHistoryManager.Utilities;
using TestHistoryManager.ViewModel;
using Xunit;

namespace Tests.TestHistoryManager
{
    public class TestHistoryDatabaseManagerTests
    {
        [Fact]
        public void BacksUpRestoresAndResetsTheDatabase()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string backupDir = Directory.CreateDirectory(Path.Combine(dir, "backup")).FullName;
            string sdf = Path.Combine(dir, "TestHistory.sdf");
            File.WriteAllText(sdf, "history");
            const string key = @"HKEY_CURRENT_USER\SOFTWARE\Elbenor\TestHistory\Database";
            Registry.SetValue(key, "ConnectionString", "Data Source=" + sdf + ";Password=");
            Registry.SetValue(key, "LastBackup", "");
            try
            {
                var manager = new TestHistoryDatabaseManager(new ProcessManager(), new RegistryManager(), new FileManagement());
                Assert.True(manager.CheckUserDatabaseExists());
                Assert.True(manager.BackupData(backupDir));
                Assert.Equal(DateTime.Now.Date.ToShortDateString(), manager.GetLastBackupDate());
                File.WriteAllText(sdf, "changed");
                Assert.True(manager.RestoreFromBackup(backupDir));
                Assert.Equal("history", File.ReadAllText(sdf));
                Assert.False(manager.RestoreFromBackup(dir));
                Assert.Equal(TestHistoryDatabaseManagerErrorState.BackupFileNotFound, manager.ErrorState);
                Assert.True(manager.ResetDatabase());
                Assert.False(File.Exists(sdf));
                Assert.False(manager.CheckUserDatabaseExists());
                Assert.Equal(TestHistoryDatabaseManagerErrorState.TestHistoryDataFileMissing, manager.ErrorState);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Elbenor\TestHistory", false);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void WaitsUntilTheEmissionsAppHasClosed()
        {
            // The worker's completion runs on the pool: on xunit's context it could outlast the test and
            // xunit would run the next tests on its thread, away from the thread of the first window, to
            // which Mono's WinForms context posts (later window tests would wait on it for ever).
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            string app = Path.Combine(Path.GetTempPath(), "webapp80");
            File.Copy("/bin/sleep", app, true);
            var processManager = new ProcessManager();
            var closed = new ManualResetEventSlim();
            processManager.ProcessCompleted += (s, e) => closed.Set();
            Process running = Process.Start(app, "30");
            try
            {
                // the started process carries its own name only once it has exec'd
                Assert.True(SpinWait.SpinUntil(() => processManager.EmissionsApplicationsRunning, 5000));
                processManager.PollEmissionAppRunningState();
                Assert.False(closed.Wait(500));
                running.Kill();
                Assert.True(closed.Wait(5000));
            }
            finally
            {
                if (!running.HasExited)
                    running.Kill(); // a failed run leaves no webapp80 behind to block the next
                running.Dispose();
            }
            File.Delete(app);
        }

        [Fact]
        public void WindowBindsPublicMembersOfTheViewModelAndItsOwnConverters()
        {
            // The window is not built here: a misspelled path would only show as an empty or enabled element.
            string xaml = File.ReadAllText(Path.Combine(ProgramDomain.Bin, "..", "TestHistoryManager", "src", "View", "MainWindow.xaml"));
            var paths = Regex.Matches(xaml, @"\{Binding (\w+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Contains("IsWaitingState", paths);
            Assert.All(paths, path => Assert.NotNull(typeof(TestHistoryDatabaseManagerViewModel).GetProperty(path)));
            foreach (Match resource in Regex.Matches(xaml, @"StaticResource (\w+)"))
                Assert.Contains("x:Key=\"" + resource.Groups[1].Value + "\"", xaml);
        }
    }
}
