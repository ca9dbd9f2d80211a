using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Brinetra.ThreeG.CommonControls.PassThruConfigWizard;
using Brinetra.ThreeG.DataTypes.WiPort;
using Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.J2534.Brinetra.PassThru;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.Tools.NetworkInterfaceConfiguration;
using Microsoft.Win32;
using Tests.Comms;
using Tests.NetworkConfig;
using Xunit;

namespace Tests.Controls
{
    // Also opens the J2534 stand-in (one device at a time): CI runs the tests with -parallel none.
    [Collection("WinForms")]
    public class PassThruWizardTests
    {
        private static void Until(Func<bool> done, string what = null)
        {
            // Polls up to 1200 times with 25 ms sleeps, about 30 seconds. It pumps Windows
            // messages so the wizard's pages can change while the test thread waits. The final
            // assertion reports what was awaited.
            for (int i = 0; i < 1200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); }
            Assert.True(done(), what);
        }

        private static IWiPortConfig ReadVci()
        {
            IWiPortConfig config;
            // A new handler is used for each read and disposed right after it.
            using (var handler = new DeviceHandler())
                Assert.Null(handler.GetWiPortConfig(out config));
            return config;
        }

        [Fact]
        public void WizardRunsPeerToPeerChangeIpAndAdvancedFlowsAgainstTheStandIns()
        {
            J2534StandIn.Register();
            ConfigurationSettings.AppSettings["PassThruName"] = J2534StandIn.Name;
            StandInNetwork.AddAdapter(new Guid("6a1f0c2e-0000-4000-8000-000000000004"), "Local Area Connection 4", 6, "Ethernet", "10.0.0.4");
            var ssidFile = Path.GetTempFileName();
            // Kept so the VCI can be set back at the end of the test.
            var original = ReadVci();
            int closed = 0;
            using (var form = new Form { Size = new Size(480, 400) })
            {
                var wizard = new Wizard { Dock = DockStyle.Fill, DataFilePath = ssidFile };
                // Each phrase gets its own key as its text, so page captions can be compared with
                // key names.
                wizard.TextRequired += phrases => { foreach (var key in phrases.Keys.ToList()) phrases[key] = key.ToString(); };
                // Each of the three flows should end with exactly one WizardClosing, which the
                // counts below check.
                wizard.WizardClosing += (s, e) => closed++;
                form.Controls.Add(wizard);
                form.Show();
                var next = (Button)wizard.Controls.Find("btnNext", true)[0];
                Func<string, Control> field = name => wizard.CurrentPage.Controls.Find(name, true)[0];
                Action<string> on = page => Until(() => wizard.CurrentPage.GetType().Name == page, page);
                // The click helper waits for the page and an enabled Next, then clicks; the on
                // helper only waits for the page.
                Action<string> click = page => { Until(() => wizard.CurrentPage.GetType().Name == page && next.Enabled, page); next.PerformClick(); };

                // Peer to peer: the PC's network card gets the static address for the VCI.
                click("MainMenu");
                click("PeerToPeerWelcome");
                Until(() => ((ComboBox)field("cmbNic")).Items.Contains("Local Area Connection 4"));
                ((ComboBox)field("cmbNic")).SelectedItem = "Local Area Connection 4";
                click("SelectNetworkInterface");
                click("NetworkInterfaceDetails");
                // The address the wizard proposes for the PC's network card.
                Assert.Equal("192.168.0.100", field("txtIPAddress").Text);
                on("NewNetworkInterfaceDetails");
                Until(() => next.Enabled);
                field("txtIPAddress").Text = "192.168.0.300"; // an edit that spoils a valid address holds Next back
                Assert.False(next.Enabled);
                field("txtIPAddress").Text = "192.168.0.100";
                click("NewNetworkInterfaceDetails");
                click("PeerToPeerFinished");
                Assert.Equal(1, closed);
                // GetCurrentConfiguration refreshes its caches on each call, so it sees the static
                // address the wizard just set.
                var nic = NetworkInterfaceHelper.GetCurrentConfiguration("Local Area Connection 4");
                Assert.False(nic.Dhcp);
                Assert.Equal(IPAddress.Parse("192.168.0.100"), nic.IPAddress);

                // Change the VCI's IP address; a subnet mask with a gap in it holds Next back.
                wizard.Restart();
                on("MainMenu");
                ((RadioButton)field("optChangeIP")).Checked = true;
                click("MainMenu");
                click("ChangeIPAddressWelcome");
                on("VciNetworkSettings");
                ((CheckBox)field("chkDhcp")).Checked = false;
                field("txtIPAddress").Text = "192.168.0.50";
                field("txtGatway").Text = "0.0.0.0";
                field("txtSubnet").Text = "255"; // typed so far
                Assert.False(next.Enabled);
                field("txtSubnet").Text = "255.0.255.0";
                Assert.False(next.Enabled);
                Assert.Equal(Color.Red, field("txtSubnet").ForeColor);
                field("txtSubnet").Text = "255.255.255.0";
                click("VciNetworkSettings");
                click("ChangeIPAddressFinished");
                Assert.Equal(2, closed);
                var vci = ReadVci();
                Assert.False(vci.DHCP);
                Assert.Equal(IPAddress.Parse("192.168.0.50"), vci.IPAddress);
                // The new address must also reach the Device1 socket mode settings in the current
                // user's registry.
                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Brinetra\OmiPassThruDevice\2.0\Device1\OCII Socket Mode"))
                    Assert.Equal("192.168.0.50", key.GetValue("IPAddress"));

                // Advanced: DHCP under a host name, a WPA2 network, its passphrase.
                wizard.Restart();
                on("MainMenu");
                ((RadioButton)field("optLocalNetwork")).Checked = true;
                click("MainMenu");
                click("AdvancedVciConfigWelcome");
                on("VciNetworkSettings");
                ((CheckBox)field("chkDhcp")).Checked = true;
                field("txtDhcpHost").Text = "VCI-BAY-2";
                Until(() => next.Enabled);
                // With DHCP on, an empty host name holds Next back.
                field("txtDhcpHost").Text = "";
                Assert.False(next.Enabled);
                field("txtDhcpHost").Text = "VCI-BAY-2";
                click("VciNetworkSettings");
                on("VciWirelessSettings");
                field("txtSSID").Text = "BAY2";
                ((ComboBox)field("cmbEncryption")).SelectedItem = "Wpa2";
                click("VciWirelessSettings");
                on("VciSecuritySettings");
                ((RadioButton)field("optPassphrase")).Checked = true;
                field("txtKey").Text = "workshop-key-2";
                click("VciSecuritySettings");
                on("AdvancedVciConfigFinished");
                // Since each phrase is its own key, the finish caption shows the key itself.
                Assert.Equal("WIZARD_ADVANCED_VCI_CONFIG_FINISH_BODY", field("lblCaption").Text);
                click("AdvancedVciConfigFinished");
                Assert.Equal(3, closed);
            }

            // The VCI is read again after the form is gone, to check the advanced flow's settings.
            var advanced = ReadVci();
            Assert.True(advanced.DHCP);
            Assert.Equal("VCI-BAY-2", advanced.DhcpHostName);
            Assert.Equal("BAY2", advanced.SSID);
            Assert.Equal(NetworkSecurtyTypes.Wpa2, advanced.SecurityType);
            // Choosing Wpa2 sets CCMP as the encryption method.
            Assert.Equal(EncryptionTypes.CCMP, advanced.EncryptionMethod);
            Assert.Equal("workshop-key-2", advanced.PassPhrase);
            // The wizard writes the SSID to the file given as DataFilePath.
            Assert.Equal("BAY2", File.ReadAllText(ssidFile));
            File.Delete(ssidFile);
            using (var handler = new DeviceHandler())
                handler.SetWiPortConfig(original); // the stand-in keeps its settings for the other tests
        }

        [Fact]
        public void WithNoVciTheWizardShowsItsErrorAndCloses()
        {
            // No VCI has this name, so the wizard cannot reach a device.
            ConfigurationSettings.AppSettings["PassThruName"] = "No such VCI";
            int closed = 0;
            string shown = null;
            using (var form = new Form { Size = new Size(480, 400) })
            using (var dismiss = new System.Windows.Forms.Timer { Interval = 100 })
            {
                var wizard = new Wizard { Dock = DockStyle.Fill };
                wizard.TextRequired += phrases => { foreach (var key in phrases.Keys.ToList()) phrases[key] = key.ToString(); };
                wizard.WizardClosing += (s, e) => closed++;
                form.Controls.Add(wizard);
                form.Show();
                // Each tick finds any open form other than the test's own, here the error box. It
                // records the box's title and closes it with OK so the wizard can go on.
                dismiss.Tick += (s, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                    if (box != null) { shown = box.Text; box.DialogResult = DialogResult.OK; }
                };
                dismiss.Start();
                var next = (Button)wizard.Controls.Find("btnNext", true)[0];
                Action<string> click = page => { Until(() => wizard.CurrentPage.GetType().Name == page && next.Enabled, page); next.PerformClick(); };
                Until(() => wizard.CurrentPage.GetType().Name == "MainMenu");
                ((RadioButton)wizard.CurrentPage.Controls.Find("optChangeIP", true)[0]).Checked = true;
                click("MainMenu");
                click("ChangeIPAddressWelcome");
                // The wizard closes itself once the error box is dismissed.
                Until(() => closed == 1, "the wizard did not close");
            }
            // The error box title the timer recorded.
            Assert.Equal("Unknown Error", shown);
        }
    }
}
