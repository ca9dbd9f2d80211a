using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ConfigurationUtility
{
    /// <summary>
    /// Tab controller for the server stored under the "SMOKE" key; offers cable, Bluetooth,
    /// emulator or "not in use".
    /// </summary>
    class Dx260 : DataServer
    {

        #region constructor

        public Dx260(ConfigUtilityMainForm mainform)
            : base(mainform)
        {
            m_MainForm.LanguageChangedEvent += TranslateTab;
        }
        #endregion

        #region public methods

        public override string GetServerKeyName()
        {
            // Key under which this server's settings are stored; changing it would stop existing
            // settings from being found.
            return "SMOKE";
        }

        public override string GetServerName()
        {
            return "Dx260Server.exe";
        }

        protected override string GetEmulatorName()
        {
            // Path relative to the folder the base class uses for emulators, with the emulator in
            // its own subfolder.
            return "DX260Emulator\\DX260_Emulator.exe";
        }

        public override void SaveSettings()
        {
            // blank the status fields when 'ok' is selected
            m_MainForm.lblDX260BTScanStatus.Text = "";

            // hide the devices list when 'ok' is selected
            m_MainForm.listViewDX260.Visible = false;

            // carry on with the standard handling
            base.SaveSettings();
        }

        public override void InitialiseTab()
        {
            // sets data of tab from file or from registery
            LoadSettings();

            // add all port names that are available into the combo box
            foreach (var s in m_MainForm.GetPortNames())
            {
                // Items are only added, never cleared, so calling this more than once would list
                // each port twice.
                m_MainForm.Dx260Portcombo.Items.Add(s);
            }

            // update the tab based on the settings read in
            UpdateTab();

            // translate text on the tab based on the currently selected language
            TranslateTab();
        }

        private void UpdateTab()
        {
            // update the tab with the settings found reading from the file or registry
            m_MainForm.Dx260EmulatorRadio.Visible = IsEmulatorAvailable(); // only visible if running from within IDE
            m_MainForm.Dx260WiredRadio.Enabled = IsWiredAvailable();
            m_MainForm.Dx260WirelessRadio.Enabled = IsWirelessAvailable();
            m_MainForm.Dx260BluetoothAddress.Text = _bluetoothAddress;
            // IndexOf gives -1 when the saved port is not in the current list, leaving no
            // selection. Example: port 5 looks for "COM5".
            m_MainForm.Dx260Portcombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf(String.Format("COM{0:D}", m_nServerPort));

            // reflect the connection setting to the appearance of the tab
            if (IsWiredServer() && IsWiredAvailable())
            {
                m_MainForm.Dx260WiredRadio.Checked = true;
                m_MainForm.Dx260PortGroup.Enabled = true;
                m_MainForm.Dx260BluetoothGroup.Enabled = false;
            }
            else if (IsWirelessServer() && IsWirelessAvailable())
            {
                m_MainForm.Dx260WirelessRadio.Checked = true;
                m_MainForm.Dx260PortGroup.Enabled = false;
                m_MainForm.Dx260BluetoothGroup.Enabled = true;
            }
            else if (IsEmulator() && IsEmulatorAvailable())
            {
                m_MainForm.Dx260EmulatorRadio.Checked = true;
                m_MainForm.Dx260PortGroup.Enabled = false;
                m_MainForm.Dx260BluetoothGroup.Enabled = false;
            }
            else
            {
                // Default to not in use if not wired, wireless or emulator
                m_MainForm.Dx260NotInUseRadio.Checked = true;
                // Unlike the other branches, the emulator radio is not cleared here.
                m_MainForm.Dx260WiredRadio.Checked = false;
                m_MainForm.Dx260WirelessRadio.Checked = false;
                m_MainForm.Dx260PortGroup.Enabled = false;
                m_MainForm.Dx260BluetoothGroup.Enabled = false;
            }
            
            // make the scan buttons visible or not based on which protocol stack is selected
            if (String.Compare(GetPreferredStack().ToLower(), "microsoft") == 0)
            {
                m_MainForm.btnDX260BTDeviceScan.Visible = true;
            }

            // blank the status fields whenever the tab is updated
            m_MainForm.lblDX260BTScanStatus.Text = "";

            // hide the devices list whenever the tab is updated
            m_MainForm.listViewDX260.Visible = false;
        }

        /// <summary>
        /// Called when the user switches to this tab; resets the scan area like UpdateTab.
        /// </summary>
        public void TabSelected()
        {
            // make the scan buttons visible or not based on which protocol stack is selected
            if (String.Compare(GetPreferredStack().ToLower(), "microsoft") == 0)
            {
                m_MainForm.btnDX260BTDeviceScan.Visible = true;
            }

            // blank the status fields whenever the tab is selected
            m_MainForm.lblDX260BTScanStatus.Text = "";

            // hide the devices list whenever the tab is selected
            m_MainForm.listViewDX260.Visible = false;
        }

        private void TranslateTab()
        {
            // translate the text on the tab to the currently selected language
            m_MainForm.Dx260Tab.Text = LanguageManager.Instance.Translator("dx260");
            m_MainForm.Dx260ConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
            m_MainForm.Dx260NotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
            m_MainForm.Dx260WiredRadio.Text = LanguageManager.Instance.Translator("wiredradio");
            m_MainForm.Dx260WirelessRadio.Text = LanguageManager.Instance.Translator("wirelessradio");
            // The title joins the translated device name and the vendor text with a line break.
            m_MainForm.Dx260TabTitleLabel.Text =
                LanguageManager.Instance.Translator("dx260") + "\n" +
                VendorSpecific.Instance.GetVendorText("dx260");
            m_MainForm.Dx260PortGroup.Text = LanguageManager.Instance.Translator("port");
            m_MainForm.Dx260BluetoothGroup.Text = LanguageManager.Instance.Translator("bluetoothaddress");
            m_MainForm.btnDX260BTDeviceScan.Text = LanguageManager.Instance.Translator("search");
        }

        public void ConnectionChanged()
        {
            // radio button connection settings for this tab have changed

            if (m_MainForm.Dx260NotInUseRadio.Checked)
            {
                SetNotInUse();
            }
            else if (m_MainForm.Dx260WiredRadio.Checked)
            {
                SetWiredServer();
            }
            else if (m_MainForm.Dx260WirelessRadio.Checked)
            {
                SetWirelessServer();
            }
            else if (m_MainForm.Dx260EmulatorRadio.Checked)
            {
                SetEmulator();
            }

            // Refreshing after the change enables the port or Bluetooth group that matches the new
            // choice.
            UpdateTab();
        }

        /// <summary>
        /// Serial speed handed to the base class for this server.
        /// </summary>
        protected override int GetBaudRate()
        {
            return 38400;
        }

        public void BluetoothChanged()
        {
            // bluetooth address setting for this tab has been changed
            _bluetoothAddress = m_MainForm.Dx260BluetoothAddress.Text;
        }

        public void PortChanged()
        {
            // serial port setting for this tab has been changed
            UpdateServerComPort(m_MainForm.Dx260Portcombo.Text);
        }

        #endregion
    }
}
