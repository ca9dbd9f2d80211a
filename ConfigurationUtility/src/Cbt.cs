/*
 * Drives the CBT tab of the configuration form. It loads the stored server settings through the
 * DataServer base, fills the COM port list and shows the chosen connection mode in the radio
 * buttons and group boxes. InitialiseTab must run first, because it loads the settings that
 * UpdateTab reads. After that, the form's handlers call ConnectionChanged, BluetoothChanged and
 * PortChanged to push user edits into the base's fields. TranslateTab reruns on each language
 * change, and the inherited fields m_nServerPort and _bluetoothAddress carry the state between the
 * controls and the saved settings.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;


namespace ConfigurationUtility
{
    class Cbt : DataServer
    {
        public Cbt(ConfigUtilityMainForm mainform) : base(mainform)
        {
            // The subscription lasts as long as the object, so every language change relabels this
            // tab, not only the first pass made from InitialiseTab.
            m_MainForm.LanguageChangedEvent += TranslateTab;
        }

        public override string GetServerKeyName()
        {
            return "Cbt";
        }

        public override string GetServerName()
        {
            return "CbtServer.exe";
        }

        protected override string GetEmulatorName()
        {
            return "CBT1_Emulator.exe";
        }

        public override void InitialiseTab()
        {
            // Settings load before UpdateTab so that it shows the stored mode and port. The port
            // items are added before UpdateTab because it selects a combo entry by index.
            LoadSettings();
            foreach (var port in m_MainForm.GetPortNames())
            {
                m_MainForm.CbtPortCombo.Items.Add(port);
            }
            UpdateTab();
            TranslateTab();
        }

        private void TranslateTab()
        {
            m_MainForm.CbtTab.Text = LanguageManager.Instance.Translator("cbt");
            m_MainForm.CbtConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
            m_MainForm.CbtNotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
            m_MainForm.CbtWiredRadio.Text = LanguageManager.Instance.Translator("wiredradio");
            m_MainForm.CbtWirelessRadio.Text = LanguageManager.Instance.Translator("wirelessradio");

            m_MainForm.CbtTabTitleLabel.Text = (LanguageManager.Instance.Translator("cbt")) + "\n" +
                                               VendorSpecific.Instance.GetVendorText("Cbt");
            m_MainForm.CbtPortGroup.Text = LanguageManager.Instance.Translator("port");
            m_MainForm.CbtBluetoothGroup.Text = LanguageManager.Instance.Translator("bluetoothaddress");
        }

        protected override void LoadSettings()
        {
            base.LoadSettings();
        }

        public override void SaveSettings()
        {
            base.SaveSettings();
        }

        private void UpdateTab()
        {
            m_MainForm.CbtEmulatorRadio.Visible = IsEmulatorAvailable();
            m_MainForm.CbtWiredRadio.Enabled = IsWiredAvailable();
            m_MainForm.CbtWirelessRadio.Enabled = IsWirelessAvailable();
            m_MainForm.CbtBluetoothAddress.Text = _bluetoothAddress;
            // Picks the position in GetCOMPorts of "COM" plus the stored port number, so port 3
            // looks up "COM3". A port that isn't listed gives -1, which clears the selection. The
            // index is applied to a combo filled from GetPortNames, so both lists must be in the
            // same order.
            m_MainForm.CbtPortCombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf("COM" + m_nServerPort.ToString("D"));
            m_MainForm.CbtBluetoothGroup.Enabled = false;

            // Modes are tried in the order wired, wireless, emulator. A stored mode whose option
            // is unavailable falls through to not in use rather than checking a disabled radio.
            if (IsWiredServer() && IsWiredAvailable())
            {
                m_MainForm.CbtWiredRadio.Checked = true;
                m_MainForm.CbtPortGroup.Enabled = true;
            }
            else if (IsWirelessServer() && IsWirelessAvailable())
            {
                m_MainForm.CbtWirelessRadio.Checked = true;
                m_MainForm.CbtPortGroup.Enabled = false;
                // The Bluetooth group, disabled unconditionally above, is enabled only in the
                // wireless branch.
                m_MainForm.CbtBluetoothGroup.Enabled = true;
            }
            else if (IsEmulator() && IsEmulatorAvailable())
            {
                m_MainForm.CbtEmulatorRadio.Checked = true;
                m_MainForm.CbtPortGroup.Enabled = false;
            }
            else
            {
                m_MainForm.CbtNotInUseRadio.Checked = true;
                m_MainForm.CbtWiredRadio.Checked = false;
                m_MainForm.CbtEmulatorRadio.Checked = false;
                m_MainForm.CbtPortGroup.Enabled = false;
            }
        }

        /// <summary>
        /// Maps the checked radio to the matching base-class mode setter, then calls UpdateTab so
        /// the groups and the port selection follow the new mode.
        /// </summary>
        public void ConnectionChanged()
        {
            if (m_MainForm.CbtNotInUseRadio.Checked)
            {
                SetNotInUse();
            }
            else if (m_MainForm.CbtWiredRadio.Checked)
            {
                SetWiredServer();
            }
            else if (m_MainForm.CbtWirelessRadio.Checked)
            {
                SetWirelessServer();
                // Wireless keeps no COM port number. With 0, UpdateTab looks up "COM0", so the
                // port combo is normally left with no selection.
                m_nServerPort = 0;
            }
            else if (m_MainForm.CbtEmulatorRadio.Checked)
            {
                SetEmulator();
            }
            UpdateTab();
        }

        protected override int GetBaudRate()
        {
            return 115200;
        }

        protected override string GetEmulatorPort()
        {
            return "1763";
        }

        public void BluetoothChanged()
        {
            // Stores the typed address in the inherited field that UpdateTab writes back into the
            // text box on each refresh.
            _bluetoothAddress = m_MainForm.CbtBluetoothAddress.Text;
        }

        public void PortChanged()
        {
            UpdateServerComPort(m_MainForm.CbtPortCombo.Text);
        }
    }
} 
