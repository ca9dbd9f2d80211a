/*
 * Drives the CDSS4 tab. It uses the same server key name and Interfaces flag name, CDSS4, and its
 * flag says whether the device is in use. LoadSettings reads the base settings and then that flag
 * into m_bActive. UpdateTab maps the stored mode plus m_bActive onto the radios, the port combo
 * and the Bluetooth group. ConnectionChanged applies the chosen mode and, when it activates this
 * tab, switches the CDSS6 and CDSS10 tabs to not in use. SaveSettings writes the server settings
 * only while active, always writes the flag, and resets the Bluetooth scan display.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace ConfigurationUtility
{
    class Cdss4 : DataServer
    {
        /// <summary>
        /// In-use state of this tab. UpdateTab needs it true for any connected mode, and
        /// SaveSettings writes it to the CDSS4 flag.
        /// </summary>
        private bool m_bActive;

        public Cdss4(ConfigUtilityMainForm mainform) : base(mainform)
        {
            m_MainForm.LanguageChangedEvent += TranslateTab;
        }

        public override string GetServerKeyName()
        {
            return "CDSS4";
        }

        public override string GetServerName()
        {
            return "cdss4server.exe";
        }

        protected override string GetEmulatorName()
        {
            return "cdss4emulator.exe";
        }

        protected override string GetEmulatorPort()
        {
            // The port string the base uses for the emulator connection on this tab.
            return "1754";
        }

        public override void InitialiseTab()
        {
            // Loading first lets UpdateTab show the stored mode. Ports are added first because
            // UpdateTab selects a combo entry by index.
            LoadSettings();
            foreach (var port in m_MainForm.GetPortNames() )
            {
                m_MainForm.AnotherCdss4Portcombo.Items.Add(port);
            }
            UpdateTab();
            TranslateTab();
        }

        protected override void LoadSettings()
        {
            base.LoadSettings();
            // m_bActive is taken from the CDSS4 Interfaces flag after the base load, not from the
            // base fields.
            m_bActive = GetActiveStatus();
        }

        private void TranslateTab()
        {
            m_MainForm.Cdss4Tab.Text = LanguageManager.Instance.Translator("cdss4");
            m_MainForm.CDSS4ConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
            m_MainForm.Cdss4NotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
            m_MainForm.Cdss4WiredRadio.Text = LanguageManager.Instance.Translator("wiredradio");
            m_MainForm.Cdss4WirelessRadio.Text = LanguageManager.Instance.Translator("wirelessradio");

            m_MainForm.Cdss4TabTitleLabel.Text = (LanguageManager.Instance.Translator("cdss4")) + "\n" +
                                               VendorSpecific.Instance.GetVendorText("cdss4");
            m_MainForm.Cdss4PortGroup.Text = LanguageManager.Instance.Translator("port");
            m_MainForm.Cdss4BluetoothGroup.Text = LanguageManager.Instance.Translator("bluetoothaddress");
            m_MainForm.btnCDSS4BTDeviceScan.Text = LanguageManager.Instance.Translator("search");
        }

        public override void SaveSettings()
        {
            m_MainForm.lblCDSS4BTScanStatus.Text = "";
            m_MainForm.listViewCDSS4.Visible = false;
            // Only an active tab saves the server settings. An inactive one leaves the stored
            // server settings unchanged and just writes a flag of 0.
            if (m_bActive)
            {
                base.SaveSettings();
            }
            SetActiveStatus(m_bActive);
        }

        public void TabSelected()
        {
            // Case-insensitive check of the preferred stack. The search button is made visible for
            // "microsoft" only and isn't hidden otherwise.
            if (String.Compare(GetPreferredStack().ToLower(), "microsoft") == 0)
            {
                m_MainForm.btnCDSS4BTDeviceScan.Visible = true;
            }

            m_MainForm.lblCDSS4BTScanStatus.Text = "";
            m_MainForm.listViewCDSS4.Visible = false;
        }

        private void UpdateTab()
        {
            m_MainForm.Cdss4EmulatorRadio.Visible = IsEmulatorAvailable();
            m_MainForm.Cdss4WiredRadio.Enabled = IsWiredAvailable();
            m_MainForm.Cdss4WirelessRadio.Enabled = IsWirelessAvailable();
            m_MainForm.Cdss4BluetoothAddress.Text = _bluetoothAddress;
            // Uses the index of "COM" plus the stored port number in GetCOMPorts. A port that
            // isn't listed gives -1 and clears the selection.
            m_MainForm.AnotherCdss4Portcombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf("COM" + m_nServerPort.ToString("D"));

            // Wired, wireless and emulator each need the stored mode, its availability and
            // m_bActive. Wireless is the only mode that enables the Bluetooth group.
            if (IsWiredServer() && IsWiredAvailable() && m_bActive)
            {
                m_MainForm.Cdss4WiredRadio.Checked = true;
                m_MainForm.Cdss4PortGroup.Enabled = true;
                m_MainForm.Cdss4BluetoothGroup.Enabled = false;
            }
            else if (IsWirelessServer() && IsWirelessAvailable() && m_bActive)
            {
                m_MainForm.Cdss4WirelessRadio.Checked = true;
                m_MainForm.Cdss4PortGroup.Enabled = false;
                m_MainForm.Cdss4BluetoothGroup.Enabled = true;
            }
            else if (IsEmulator() && IsEmulatorAvailable() && m_bActive)
            {
                m_MainForm.Cdss4EmulatorRadio.Checked = true;
                m_MainForm.Cdss4PortGroup.Enabled = false;
                m_MainForm.Cdss4BluetoothGroup.Enabled = false;
            }
            else
            {
                // The fallback unchecks every connection radio and disables both groups, so a
                // stored but unavailable mode shows as not in use.
                m_MainForm.Cdss4NotInUseRadio.Checked = true;
                m_MainForm.Cdss4WiredRadio.Checked = false;
                m_MainForm.Cdss4WirelessRadio.Checked = false;
                m_MainForm.Cdss4EmulatorRadio.Checked = false;
                m_MainForm.Cdss4PortGroup.Enabled = false;
                m_MainForm.Cdss4BluetoothGroup.Enabled = false;
            }

            if (String.Compare(GetPreferredStack().ToLower(), "microsoft") == 0)
            {
                m_MainForm.btnCDSS4BTDeviceScan.Visible = true;
            }

            m_MainForm.lblCDSS4BTScanStatus.Text = "";
            m_MainForm.listViewCDSS4.Visible = false;
        }

        private bool GetActiveStatus()
        {
            RegistryKey rkSettings = m_rkHKLM.OpenSubKey(m_sRegistryPlatformPath + "\\Interfaces");
            if (rkSettings == null)
            {
                return false;
            }
            // A missing value defaults to 0, meaning inactive; any positive DWORD means active.
            int nActive = (int)rkSettings.GetValue("CDSS4", 0);
            rkSettings.Close();

            return nActive > 0;
        }

        private void SetActiveStatus(bool bActive)
        {
            RegistryKey rkSettings = m_rkHKLM.CreateSubKey(m_sRegistryPlatformPath + "\\Interfaces");
            if (rkSettings != null)
            {
                // Written as 1 or 0 under the platform Interfaces key, which CreateSubKey creates
                // if absent.
                rkSettings.SetValue("CDSS4", bActive ? 1 : 0);
                rkSettings.Close();
            }
        }

        public void ConnectionChanged()
        {
            if (m_MainForm.Cdss4NotInUseRadio.Checked)
            {
                // m_bActive is cleared here and set after each mode setter below. UpdateTab needs
                // it true to show a connected mode.
                m_bActive = false;
                SetNotInUse();
            }
            else if (m_MainForm.Cdss4WiredRadio.Checked)
            {
                SetWiredServer();
                m_bActive = true;
            }
            else if (m_MainForm.Cdss4WirelessRadio.Checked)
            {
                SetWirelessServer();
                m_bActive = true;
            }
            else if (m_MainForm.Cdss4EmulatorRadio.Checked)
            {
                SetEmulator();
                m_bActive = true;
            }

            // Activating this tab checks the not-in-use radios of the CDSS6 and CDSS10 tabs, so
            // those tabs show not in use while this one is active.
            if (m_bActive)
            {
                m_MainForm.Cdss6NotInUseRadio.Checked = true;
                m_MainForm.Cdss10NotInUseRadio.Checked = true;
            }
            UpdateTab();
        }

        public void BluetoothChanged()
        {
            // Stores the typed address in the inherited field that UpdateTab writes back into the
            // box.
            _bluetoothAddress = m_MainForm.Cdss4BluetoothAddress.Text;
        }

        public void PortChanged()
        {
            // Passes the selected combo text, such as "COM3", to the base to update the stored
            // server port.
            UpdateServerComPort(m_MainForm.AnotherCdss4Portcombo.Text);
        }
    }
}
