/*
 * Drives ConfigUtilityMainForm from code, checks what it saves under the machine's
 * Software\Elbenor key, and reopens the form to see the saved choices shown again. The
 * Installation fixture is made once for the class and shared by all its tests, so registry values
 * one test saves are still there for the next. Private handlers and fields are reached by
 * reflection where the form would otherwise wait for focus changes or a timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ConfigurationUtility;
using Xunit;

namespace Tests.ConfigurationUtility
{
    /// <summary>Runs alone: the installation replaces the machine's Elbenor registry tree meanwhile.</summary>
    [CollectionDefinition(nameof(ConfigUtilityMainFormTests), DisableParallelization = true)]
    public class ConfigurationUtilityCollection
    {
    }

    [Collection(nameof(ConfigUtilityMainFormTests))]
    public class ConfigUtilityMainFormTests : IClassFixture<Installation>
    {
        /// <summary>
        /// Fills the port lists before Show so the form's loading code finds only COM3; DoEvents
        /// then handles the messages Show queued before the test touches controls.
        /// </summary>
        static ConfigUtilityMainForm Open()
        {
            var form = new ConfigUtilityMainForm();
            // This machine's serial ports, as Windows names them.
            form.GetCOMPorts().Clear();
            form.GetCOMPorts().Add("COM3");
            form.GetPortNames().Clear();
            form.GetPortNames().Add("COM3 - Test Port");
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Invokes an instance method by name, public or not; a misspelt name makes GetMethod
        /// return null and the call throw NullReferenceException.
        /// </summary>
        static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);

        static object Field(ConfigUtilityMainForm form, string name) =>
            typeof(ConfigUtilityMainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Saves the way a click on the form's private save button would.
        /// </summary>
        static void Save(ConfigUtilityMainForm form) => ((Button)Field(form, "MainformSave")).PerformClick();

        /// <summary>
        /// Reads a value under HKLM\Software\Elbenor; a missing key gives null instead of throwing.
        /// </summary>
        static object Value(string key, string name) => Installation.Machine(key)?.GetValue(name);

        [Fact]
        public void DeviceTabsSaveWiredWirelessAndEmulatorAndShowThemAgain()
        {
            using (var form = Open())
            {
                var tabs = form.Controls.Find("tabControl1", true)[0].Controls.Cast<TabPage>().ToList();
                Assert.Contains(form.D680Tab, tabs);
                Assert.Contains(form.CbtRemoteTab, tabs);
                Assert.DoesNotContain(form.Gas297Tab, tabs);
                form.D680WiredRadio.Checked = true;
                form.D680Portcombo.SelectedIndex = 0;
                // Leave handlers are called directly because a form driven from code does not move
                // focus, so Leave never fires.
                Call(form, "D680Portcombo_Leave", form, EventArgs.Empty);
                form.Dx260WirelessRadio.Checked = true;
                form.Dx260BluetoothAddress.Text = "0011223344AA";
                Call(form, "Dx260BluetoothAddress_Leave", form, EventArgs.Empty);
                form.Dx211_11EmulatorRadio.Checked = true;
                Save(form);
            }

            // COM3, chosen above, is stored as port number 3.
            Assert.Equal(3, Value(@"Platform\D680", "Port"));
            Assert.Equal(Installation.Folder + @"\dataserv\generic\D680Server.exe", Value(@"DataServers\D680", "Path"));
            Assert.Equal(38400, Value(@"DataServers\D680", "BaudRate"));
            // The address is stored as colon-separated pairs: 0011223344AA becomes
            // 00:11:22:33:44:AA.
            Assert.Equal("00:11:22:33:44:AA", Value(@"DataServers\SMOKE", "Address"));
            Assert.Equal("1755", Value(@"DataServers\DX211_11", "EmulatorPort"));
            // A new form loads from the registry, so these checks show that saving and loading
            // agree.
            using (var form = Open())
            {
                Assert.True(form.D680WiredRadio.Checked);
                Assert.Equal("COM3 - Test Port", form.D680Portcombo.Text);
                Assert.True(form.Dx260WirelessRadio.Checked);
                Assert.Equal("00:11:22:33:44:AA", form.Dx260BluetoothAddress.Text);
                Assert.True(form.Dx211_11EmulatorRadio.Checked);
            }
        }

        [Fact]
        public void OnlyOneOfCdss4Cdss6AndCdss10IsInUse()
        {
            using (var form = Open())
            {
                form.Cdss4WiredRadio.Checked = true;
                // Picking another of these devices resets the earlier one to not in use, so at
                // most one is in use.
                form.Cdss6EmulatorRadio.Checked = true;
                Assert.True(form.Cdss4NotInUseRadio.Checked);
                form.Cdss10WiredRadio.Checked = true;
                Assert.True(form.Cdss6NotInUseRadio.Checked);
                Save(form);
            }

            // Only Cdss10, the last one chosen, is saved as 1.
            Assert.Equal(0, Value(@"Platform\CDSS4\Interfaces", "CDSS6"));
            Assert.Equal(0, Value(@"Platform\CDSS4\Interfaces", "CDSS4"));
            Assert.Equal(1, Value(@"Platform\CDSS4\Interfaces", "Cdss10"));
        }

        [Fact]
        public void HandsetResetClearsTheIdentifierAndWatchesForANewOne()
        {
            // The address is written before the form opens, so the label shows it on load.
            using (var user = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Elbenor\CbtRemote"))
                user.SetValue("Address", 4660);
            using (var form = Open())
            {
                Assert.EndsWith(": 4660", form.CbtRemoteHandsetAddressLabel.Text);
                ((TabControl)form.CbtRemoteTab.Parent).SelectedTab = form.CbtRemoteTab;
                // The tab was brought to front first because PerformClick does nothing for a
                // button that cannot be selected, such as one on a hidden tab page.
                form.CbtRemoteHandsetReset.PerformClick();
                Assert.Equal(0, Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Elbenor\CbtRemote").GetValue("Address"));
                using (var user = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Elbenor\CbtRemote"))
                    user.SetValue("Address", 77);
                // Runs the private timer handler of _cbtRemote once instead of waiting for the
                // timer, so the label picks up the 77 just written.
                Call(Field(form, "_cbtRemote"), "_timer_Tick", null, EventArgs.Empty);
                Assert.EndsWith(": 77", form.CbtRemoteHandsetAddressLabel.Text);
            }
        }

        [Fact]
        public void EobdTabListsTheRegisteredJ2534DevicesAndStoresTheChoice()
        {
            using (var form = Open())
            {
                var listed = form.cmbEOBDPassThroughCombo.Items.Cast<string>().ToList();
                // Single fails unless exactly one name matches, ignoring case; the entry comes
                // from the J2534 key that the fixture writes.
                var device = listed.Single(name => name.Equals("CU Test PassThru", StringComparison.OrdinalIgnoreCase));
                form.cmbEOBDPassThroughCombo.SelectedItem = device;
                Assert.Contains("CU Test", form.textBoxEOBDPassthruInformation.Text);
                Save(form);
                Assert.Equal(device, Value(@"Platform\EOBD", "PassThruRegistry"));
                Assert.Equal(0, Value(@"Platform\EOBD", "Port"));
            }

            // The information text has the vendor after the first tab of its first line, so the
            // split keeps the text between that tab and the carriage return.
            using (var form = Open())
                Assert.Equal("CU Test", form.textBoxEOBDPassthruInformation.Text.Split('\t')[1].Split('\r')[0]);
        }

        [Fact]
        public void IxlarenImportsTheFolderWithOnePropertiesFileOnly()
        {
            // Both temp folders are kept between runs, and the key, certificate and properties
            // files are rewritten each time.
            var empty = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cu-ixlaren-empty")).FullName;
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cu-ixlaren")).FullName;
            File.WriteAllText(Path.Combine(folder, "cu-test.key"), "key");
            File.WriteAllText(Path.Combine(folder, "cu-test.crt"), "certificate");
            File.WriteAllLines(Path.Combine(folder, "site.properties"), new[] { "certificateFile=cu-test.crt", "privateKeyFile=cu-test.key",
                "siteNumber=42", "topicPrefix=garage/42", "clientId=cu-client", "clientEndpoint=127.0.0.1" });
            using (var form = Open())
            {
                var ixlaren = (Ixlaren)Field(form, "_ixlaren");
                // A folder without a properties file leaves IXLAREN not in use and saves no client
                // ID.
                ixlaren.SetIXLARENPropertiesDirectory(empty);
                Assert.True(form.IxlarenNotInUseRadio.Checked);
                Assert.Null(Value(@"DataServers\Network\IXLAREN", "ClientID"));
                ixlaren.SetIXLARENPropertiesDirectory(folder);
                Assert.True(form.IxlarenEnabledRadio.Checked);
                Save(form);
            }

            Assert.Equal("cu-client", Value(@"DataServers\Network\IXLAREN", "ClientID"));
            Assert.Equal("127.0.0.1", Value(@"DataServers\Network\IXLAREN", "ClientEndPoint"));
            Assert.Equal("garage/42", Value(@"DataServers\Network\IXLAREN", "TopicPrefix"));
            Assert.Equal("42", Value(@"DataServers\Network\IXLAREN", "SiteNumber"));
            // The saved paths are compared by the text of the files they point at, so they need
            // not match the folder's paths.
            Assert.Equal("key", File.ReadAllText((string)Value(@"DataServers\Network\IXLAREN", "PrivateKeyPath")));
            Assert.Equal("certificate", File.ReadAllText((string)Value(@"DataServers\Network\IXLAREN", "CertificatePath")));
            Assert.Equal(Installation.Folder + @"\dataserv\generic\IXLAREN\TorveDor.exe", Value(@"DataServers\Network", "Path"));
            // The files at the saved paths are removed after the checks.
            File.Delete((string)Value(@"DataServers\Network\IXLAREN", "PrivateKeyPath"));
            File.Delete((string)Value(@"DataServers\Network\IXLAREN", "CertificatePath"));
        }

        [Fact]
        public void Dx211_14SavedAsWiredCanBeSwitchedToTheEmulator()
        {
            using (var form = Open())
            {
                // Saved as wired first, so the second form loads wired before switching.
                form.Cdss1WiredRadio.Checked = true;
                Save(form);
            }

            using (var form = Open())
            {
                Assert.True(form.Cdss1WiredRadio.Checked);
                form.Cdss1EmulatorRadio.Checked = true;
                Assert.True(form.Cdss1EmulatorRadio.Checked);
                Save(form);
            }

            // The saved path is expected in lower case, with the argument DX211_14 as part of it.
            Assert.Equal((Installation.Folder + @"\dataserv\cdss4emulator.exe DX211_14").ToLower(), Value(@"DataServers\Tacho", "Path"));
        }

        [Fact]
        public void LanguageChoiceTranslatesTheFormAndIsSaved()
        {
            using (var form = Open())
            {
                form.languageCombo.SelectedItem = "German";
                // Setting SelectedItem from code does not raise SelectionChangeCommitted, so the
                // handler is invoked by hand.
                Call(form, "languageCombo_SelectionChangeCommitted", form, EventArgs.Empty);
                Assert.Equal("Speichern", ((Button)Field(form, "MainformSave")).Text);
                Save(form);
                Call(form, "languageCombo_SelectionChangeCommitted", form, EventArgs.Empty);
            }

            // German is stored as DE.
            Assert.Equal("DE", Value(@"Platform\System", "SelectedLanguage"));
        }

        [Fact]
        public void PortLeftInElbenorIniMovesToTheRegistry()
        {
            var ini = Path.Combine(Installation.Folder, "elbenor.ini");
            // The ini holds a D680 port plus other lines that must survive.
            File.WriteAllLines(ini, new[] { "[D680]", "Port=7", "Other=1", "", "[Dx260]", "Port=2" });
            // Opening the form alone moves the port; no save is done.
            using (Open())
            {
            }

            Assert.Equal(7, Value(@"Platform\D680", "Port"));
            // Only the first five lines are compared: the D680 Port line is gone and the rest keep
            // their order.
            Assert.Equal(new[] { "[D680]", "Other=1", "", "[Dx260]", "Port=2" }, File.ReadAllLines(ini).Take(5));
        }
    }
}
