/*
 * Drives the remote-control tab. Unlike the CBT tab it has no emulator option, and it also shows a
 * handset address read from HKEY_CURRENT_USER under the server key name. InitialiseTab loads
 * settings, fills the port list and sets the radios and labels. While the stored address is 0, it
 * also starts a one-second UI timer that rereads the address until it becomes non-zero.
 * ResetHandsetIdentifier writes 0 back and starts that polling again. Mode changes go through
 * ConnectionChanged to the base-class setters, and SetWirelessServer is overridden to restore the
 * backed-up port number.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace ConfigurationUtility
{
    class CbtRemote : DataServer
    {
        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread. This single instance is reused by
        /// every call to StartAddressMonitorTimer.
        /// </summary>
        private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();

        public CbtRemote(ConfigUtilityMainForm mainform) : base(mainform)
        {
            m_MainForm.LanguageChangedEvent += TranslateTab;
        }

        public override string GetServerKeyName()
        {
            return "CbtRemote";
        }

        public override string GetServerName()
        {
            return "RemoteControlMonitor.exe";
        }

        protected override string GetServerLocation()
        {
            // Server lookups for this device point at a subfolder of the install folder rather
            // than the default location.
            return GetInstallFolder() + "\\Remote Control Monitor";
        }

        public override void InitialiseTab()
        {
            LoadSettings();
            foreach (var port in m_MainForm.GetPortNames())
            {
                m_MainForm.CbtRemotePortCombo.Items.Add(port);
            }
            UpdateTab();
            TranslateTab();

            // "0" comes back both when the settings key is missing and when the stored address is
            // zero, so either case starts polling.
            if (GetHandsetIdentifier() == "0")
            {
                StartAddressMonitorTimer();
            }
        }

        private void TranslateTab()
        {
            m_MainForm.CbtRemoteTab.Text = LanguageManager.Instance.Translator("cbtremote");
            m_MainForm.CbtRemoteConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
            m_MainForm.CbtRemoteNotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
            m_MainForm.CbtRemoteWiredRadio.Text = LanguageManager.Instance.Translator("wiredradio");
            m_MainForm.CbtRemoteWirelessRadio.Text = LanguageManager.Instance.Translator("wirelessradio");

            m_MainForm.CbtRemoteTabTitleLabel.Text = (LanguageManager.Instance.Translator("cbtremote")) + "\n" +
                                               VendorSpecific.Instance.GetVendorText("cbtremote");
            m_MainForm.CbtRemotePortGroup.Text = LanguageManager.Instance.Translator("port");
            m_MainForm.CbtRemoteBluetoothGroup.Text = LanguageManager.Instance.Translator("bluetoothaddress");
            m_MainForm.CbtRemoteHandsetGroup.Text = LanguageManager.Instance.Translator("handset");
            // The address is read from the registry whenever the labels are translated, so a
            // language change also refreshes the shown address.
            m_MainForm.CbtRemoteHandsetAddressLabel.Text = LanguageManager.Instance.Translator("handsetcurrentaddress") + ": " + GetHandsetIdentifier();
            m_MainForm.CbtRemoteHandsetReset.Text = LanguageManager.Instance.Translator("handsetreset");
        }

        protected override void LoadSettings()
        {
            base.LoadSettings();
        }

        public override void SaveSettings()
        {
            base.SaveSettings();
        }

        protected override string GetWirelessServerPath()
        {
            // Wireless mode resolves to the data server root path returned by the base, not to a
            // separate executable path.
            return GetDataServerRootPath();
        }

        protected override bool IsWiredServerPath()
        {
            // A case-insensitive match on the wired path counts as wired. So does the generic
            // server path together with the wired comms library.
            return (m_sServerPath.ToLower() == GetWiredServerPath().ToLower()) || (IsGenericServerPath() && IsWiredCommsLibrary());
        }

        private void UpdateTab()
        {
            m_MainForm.CbtRemoteWiredRadio.Enabled = IsWiredAvailable();
            m_MainForm.CbtRemoteWirelessRadio.Enabled = IsWirelessAvailable();
            m_MainForm.CbtRemoteBluetoothAddress.Text = _bluetoothAddress;
            m_MainForm.CbtRemotePortCombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf("COM" + m_nServerPort.ToString("D"));
            m_MainForm.CbtRemoteBluetoothGroup.Enabled = false;

            // There is no emulator branch here, so any other stored mode ends in the not-in-use
            // state.
            if (IsWiredServer() && IsWiredAvailable())
            {
                m_MainForm.CbtRemoteWiredRadio.Checked = true;
                m_MainForm.CbtRemotePortGroup.Enabled = true;
            }
            else if (IsWirelessServer() && IsWirelessAvailable())
            {
                m_MainForm.CbtRemoteWirelessRadio.Checked = true;
                // Unlike the other tabs, wireless keeps the port group enabled and the Bluetooth
                // group disabled, so in this mode the user edits a COM port rather than an
                // address.
                m_MainForm.CbtRemotePortGroup.Enabled = true;
                m_MainForm.CbtRemoteBluetoothGroup.Enabled = false;
            }
            else
            {
                m_MainForm.CbtRemoteNotInUseRadio.Checked = true;
                m_MainForm.CbtRemoteWiredRadio.Checked = false;
                m_MainForm.CbtRemotePortGroup.Enabled = false;
            }
        }

        public void ConnectionChanged()
        {
            if (m_MainForm.CbtRemoteNotInUseRadio.Checked)
            {
                SetNotInUse();
            }
            else if (m_MainForm.CbtRemoteWiredRadio.Checked)
            {
                SetWiredServer();
            }
            else if (m_MainForm.CbtRemoteWirelessRadio.Checked)
            {
                SetWirelessServer();
            }
            UpdateTab();
        }

        protected override void SetWirelessServer()
        {
            base.SetWirelessServer();
            // After the base switches to wireless, the port number is restored from
            // m_nServerPortBakup, so wireless mode on this tab keeps a COM port.
            m_nServerPort = m_nServerPortBakup;
        }

        protected override int GetBaudRate()
        {
            return 28800;
        }

        protected string GetHandsetIdentifier()
        {
            // Opened read-only under the current user. A missing key yields "0" without reading
            // any value.
            RegistryKey rkSettings = Registry.CurrentUser.OpenSubKey("Software\\Elbenor\\" + GetServerKeyName());
            if (rkSettings == null)
            {
                return "0";
            }
            // A missing Address value defaults to 0. A value stored as anything other than a DWORD
            // makes this cast throw InvalidCastException.
            int iAddr = (int)rkSettings.GetValue("Address", 0);
            rkSettings.Close();

            return iAddr.ToString();
        }

        public void ResetHandsetIdentifier()
        {
            // Opened writable. When the key is absent nothing is written, but the label refresh
            // and polling still run.
            RegistryKey rkSettings = Registry.CurrentUser.OpenSubKey("Software\\Elbenor\\" + GetServerKeyName(), true);
            if (rkSettings != null)
            {
                rkSettings.SetValue("Address", (Int32)0, RegistryValueKind.DWord);
                rkSettings.Close();
            }
            // Relabelling rereads the address, so the label shows the reset value at once.
            TranslateTab();
            StartAddressMonitorTimer();
        }

        private void StartAddressMonitorTimer()
        {
            _timer.Interval = 1000;
            // Each call adds another Tick subscription to the same timer, so the handler runs once
            // per subscription on each tick.
            _timer.Tick += _timer_Tick;
            _timer.Start();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Polls the registry once a second. A value of "0" keeps the timer running; a value
            // such as "17" updates the label and then stops it.
            string handset = GetHandsetIdentifier();
            SetText(m_MainForm.CbtRemoteHandsetAddressLabel, LanguageManager.Instance.Translator("handsetcurrentaddress") + ": " + handset);
            if (handset != "0")
            {
                _timer.Stop();
            }
        }

        public void SetText(System.Windows.Forms.Control control, string text)
        {
            // Marshals the assignment onto the control's thread when called from another thread.
            // From the UI thread, which is where the WinForms timer ticks, it sets the text
            // directly.
            if (control.InvokeRequired)
            {
                control.Invoke(new MethodInvoker(() => { control.Text = text; }));
            }
            else
            {
                control.Text = text;
            }
        }

        public void BluetoothChanged()
        {
            _bluetoothAddress = m_MainForm.CbtRemoteBluetoothAddress.Text;
        }

        public void PortChanged()
        {
            UpdateServerComPort(m_MainForm.CbtRemotePortCombo.Text);
        }
    }
}
