/*
 * Drives the CDSS10 tab. It uses the same server key name, CDSS4, as the CDSS4 tab, but keeps its
 * own in-use flag, Cdss10, under the platform Interfaces key. InitialiseTab loads the settings and
 * the flag, fills the port list and refreshes the radios. ConnectionChanged applies the chosen
 * mode, sets m_bActive and, when active, switches the CDSS6 and CDSS4 tabs to not in use.
 * SaveSettings writes the base server settings only while active but always writes the flag. The
 * Bluetooth search button is shown only for the Microsoft stack, and the scan status and result
 * list are reset on refresh, tab selection and save.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace ConfigurationUtility
{
    class Cdss10 : DataServer
    {
        /// <summary>
        /// Whether the device is in use. It gates every UpdateTab branch except not in use, and it
        /// decides whether SaveSettings writes the server settings.
        /// </summary>
        private bool m_bActive;

        public Cdss10(ConfigUtilityMainForm mainform) : base(mainform)
        {
            m_MainForm.LanguageChangedEvent += TranslateTab;
        }

        public override string GetServerKeyName()
        {
            return "CDSS4";
        }

        public override string GetServerName()
        {
            return "Cdss4Server.exe";
        }

        protected override string GetEmulatorName()
        {
            return "Cdss4emulator.exe";
        }

        protected override string GetEmulatorPort()
        {
            // The port string the base uses for the emulator connection on this tab.
            return "1754";
        }

        public override void InitialiseTab()
        {
            LoadSettings();
            foreach (var port in m_MainForm.GetPortNames())
            {
                m_MainForm.Cdss10PortCombo.Items.Add(port);
            }
            UpdateTab();
            TranslateTab();
        }

        protected override void LoadSettings()
        {
            base.LoadSettings();
            // m_bActive comes only from the Cdss10 Interfaces flag, which is read after the base
            // settings load.
            m_bActive = GetActiveStatus();
        }

        private void TranslateTab()
        {
            m_MainForm.Cdss10Tab.Text = LanguageManager.Instance.Translator("Cdss10");
            m_MainForm.Cdss10ConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
            m_MainForm.Cdss10NotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
            m_MainForm.Cdss10WiredRadio.Text = LanguageManager.Instance.Translator("wiredradio");
            m_MainForm.Cdss10WirelessRadio.Text = LanguageManager.Instance.Translator("wirelessradio");

            m_MainForm.Cdss10TabTitleLabel.Text = (LanguageManager.Instance.Translator("Cdss10")) + "\n" +
                                               VendorSpecific.Instance.GetVendorText("Cdss10");
            m_MainForm.Cdss10PortGroup.Text = LanguageManager.Instance.Translator("port");
            m_MainForm.Cdss10BluetoothGroupBox.Text = LanguageManager.Instance.Translator("bluetoothaddress");
            m_MainForm.btnCDSS10BTDeviceScan.Text = LanguageManager.Instance.Translator("search");
        }

        public override void SaveSettings()
        {
            m_MainForm.lblCDSS10BTScanStatus.Text = "";
            m_MainForm.listViewCDSS10.Visible = false;
            // An inactive tab skips the base save, so the server settings already stored under the
            // shared key stay unchanged. Only the flag is set to 0.
            if (m_bActive)
            {
                base.SaveSettings();
            }
            SetActiveStatus(m_bActive);
        }

        private void UpdateTab()
        {
            m_MainForm.Cdss10EmulatorRadio.Visible = IsEmulatorAvailable();
            m_MainForm.Cdss10WiredRadio.Enabled = IsWiredAvailable();
            m_MainForm.Cdss10WirelessRadio.Enabled = IsWirelessAvailable();
            m_MainForm.Cdss10BluetoothAddress.Text = _bluetoothAddress;
            // "COM" plus the stored port number is looked up in GetCOMPorts. A missing port gives
            // -1, which clears the selection.
            m_MainForm.Cdss10PortCombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf("COM" + m_nServerPort.ToString("D"));

            // Each in-use mode needs m_bActive as well as the stored mode and its availability.
            // Failing all three leaves only not in use checked, with both groups disabled.
            if (IsWiredServer() && IsWiredAvailable() && m_bActive)
            {
                m_MainForm.Cdss10WiredRadio.Checked = true;
                m_MainForm.Cdss10PortGroup.Enabled = true;
                m_MainForm.Cdss10BluetoothGroupBox.Enabled = false;
            }
            else if (IsWirelessServer() && IsWirelessAvailable() && m_bActive)
            {
                m_MainForm.Cdss10WirelessRadio.Checked = true;
                m_MainForm.Cdss10PortGroup.Enabled = false;
                m_MainForm.Cdss10BluetoothGroupBox.Enabled = true;
            }
            else if (IsEmulator() && IsEmulatorAvailable() && m_bActive)
            {
                m_MainForm.Cdss10EmulatorRadio.Checked = true;
                m_MainForm.Cdss10PortGroup.Enabled = false;
                m_MainForm.Cdss10BluetoothGroupBox.Enabled = false;
            }
            else
            {
                m_MainForm.Cdss10NotInUseRadio.Checked = true;
                m_MainForm.Cdss10WiredRadio.Checked = false;
                m_MainForm.Cdss10WirelessRadio.Checked = false;
                m_MainForm.Cdss10EmulatorRadio.Checked = false;
                m_MainForm.Cdss10PortGroup.Enabled = false;
                m_MainForm.Cdss10BluetoothGroupBox.Enabled = false;
            }

            // ToLower makes the check case-insensitive, so "Microsoft" matches too. The button is
            // only ever made visible here, never hidden.
            if (String.Compare(GetPreferredStack().ToLower(), "microsoft") == 0)
            {
                m_MainForm.btnCDSS10BTDeviceScan.Visible = true;
            }

            // Any earlier scan status and result list are cleared on each refresh.
            m_MainForm.lblCDSS10BTScanStatus.Text = "";
            m_MainForm.listViewCDSS10.Visible = false;
        }

        /// <summary>
        /// Repeats the button check and scan-result reset from the end of UpdateTab, without
        /// touching the radios or the port selection.
        /// </summary>
        public void TabSelected()
        {
            if (String.Compare(GetPreferredStack().ToLower(), "microsoft") == 0)
            {
                m_MainForm.btnCDSS10BTDeviceScan.Visible = true;
            }

            m_MainForm.lblCDSS10BTScanStatus.Text = "";
            m_MainForm.listViewCDSS10.Visible = false;
        }

        private bool GetActiveStatus()
        {
            RegistryKey rkSettings = m_rkHKLM.OpenSubKey(m_sRegistryPlatformPath + "\\Interfaces");
            if (rkSettings == null)
            {
                return false;
            }
            // A missing value reads as 0, which means inactive; any positive DWORD means active.
            int nActive = (int)rkSettings.GetValue("Cdss10", 0);
            rkSettings.Close();

            return nActive > 0;
        }

        private void SetActiveStatus(bool bActive)
        {
            RegistryKey rkSettings = m_rkHKLM.CreateSubKey(m_sRegistryPlatformPath + "\\Interfaces");
            if (rkSettings != null)
            {
                // Written under the platform Interfaces key, which CreateSubKey creates if absent.
                rkSettings.SetValue("Cdss10", bActive ? 1 : 0);
                rkSettings.Close();
            }
        }

        public void ConnectionChanged()
        {
            if (m_MainForm.Cdss10NotInUseRadio.Checked)
            {
                m_bActive = false;
                SetNotInUse();
            }
            else if (m_MainForm.Cdss10WiredRadio.Checked)
            {
                SetWiredServer();
                m_bActive = true;
            }
            else if (m_MainForm.Cdss10WirelessRadio.Checked)
            {
                SetWirelessServer();
                m_bActive = true;
            }
            else if (m_MainForm.Cdss10EmulatorRadio.Checked)
            {
                SetEmulator();
                m_bActive = true;
            }

            // Activating this tab checks the not-in-use radios of the CDSS6 and CDSS4 tabs, so
            // those tabs show not in use while this one is active.
            if (m_bActive)
            {
                m_MainForm.Cdss6NotInUseRadio.Checked = true;
                m_MainForm.Cdss4NotInUseRadio.Checked = true;
            }
            // Refreshes after the mode setter and m_bActive change, so the radios and groups match
            // the new state.
            UpdateTab();
        }

        public void BluetoothChanged()
        {
            _bluetoothAddress = m_MainForm.Cdss10BluetoothAddress.Text;
        }

        public void PortChanged()
        {
            UpdateServerComPort(m_MainForm.Cdss10PortCombo.Text);
        }
    }
}
