using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace ConfigurationUtility
{
    /// <summary>
    /// Tab controller for one data server: loads its connection settings, mirrors them onto the
    /// form's controls and writes the user's choice back through the base class.
    /// </summary>
    class Dx211_11 : DataServer
    {
        #region constructor

        public Dx211_11(ConfigUtilityMainForm mainform)
            : base(mainform)
        {
            // Subscribed for the lifetime of the form; the tab's labels are re-translated on every
            // language change.
            m_MainForm.LanguageChangedEvent += TranslateTab;
        }

        #endregion

        public override string GetServerKeyName()
        {
            return "DX211_11";
        }

        public override string GetServerName()
        {
            return "Dx211_11Server.exe";
        }

        protected override string GetEmulatorName()
        {
            return "Dx211_11Emulator.exe";
        }

        protected override string GetEmulatorPort()
        {
            return "1755";
        }

        #region public methods
        
        public override void InitialiseTab()
        {
            // sets data of tab from file or from registery
            LoadSettings();

            // add all port names that are available into the combo box
            foreach (var s in m_MainForm.GetPortNames())
            {
                // Items are only added, never cleared, so calling this more than once would list
                // each port twice.
                m_MainForm.Dx211_11Portcombo.Items.Add(s);
            }

            // update the tab based on the settings read in
            UpdateTab();

            // translate text on the tab based on the currently selected language
            TranslateTab();
        }
        
        public override void SaveSettings()
        {
            // blank the status fields when 'ok' is selected
            m_MainForm.lblDX21111BTScanStatus.Text = "";

            // hide the devices list when 'ok' is selected
            m_MainForm.listViewDX21111.Visible = false;

            // carry on with the standard handling
            base.SaveSettings();
        }

        #endregion

        #region private methods

        private void UpdateTab()
        {
            // update the tab with the settings found reading from the file or registry
            m_MainForm.Dx211_11EmulatorRadio.Visible = IsEmulatorAvailable(); // only visible if running from within IDE
            m_MainForm.Dx211_11WiredRadio.Enabled = IsWiredAvailable();
            m_MainForm.Dx211_11WirelessRadio.Enabled = IsWirelessAvailable();
            m_MainForm.Dx211_11BluetoothAddress.Text = _bluetoothAddress;
            // IndexOf gives -1 when the saved port is not in the current list, and -1 leaves the
            // combo box with no selection. Example: a saved port of 3 looks for "COM3".
            m_MainForm.Dx211_11Portcombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf(String.Format("COM{0:D}", m_nServerPort));

            // reflect the connection setting to the appearance of the tab
            if (IsWiredServer() && IsWiredAvailable())
            {
                m_MainForm.Dx211_11WiredRadio.Checked = true;
                m_MainForm.Dx211_11PortGroup.Enabled = true;
                m_MainForm.Dx211_11BluetoothGroup.Enabled = false;
            }
            else if (IsWirelessServer() && IsWirelessAvailable())
            {
                m_MainForm.Dx211_11WirelessRadio.Checked = true;
                m_MainForm.Dx211_11PortGroup.Enabled = false;
                m_MainForm.Dx211_11BluetoothGroup.Enabled = true;
            }
            else if (IsEmulator() && IsEmulatorAvailable())
            {
                m_MainForm.Dx211_11EmulatorRadio.Checked = true;
                m_MainForm.Dx211_11PortGroup.Enabled = false;
                m_MainForm.Dx211_11BluetoothGroup.Enabled = false;
            }
            else
            {
                m_MainForm.Dx211_11NotInUseRadio.Checked = true;
                // The other radios are cleared explicitly so no earlier choice stays checked
                // beside "not in use".
                m_MainForm.Dx211_11WiredRadio.Checked = false;
                m_MainForm.Dx211_11WirelessRadio.Checked = false;
                m_MainForm.Dx211_11EmulatorRadio.Checked = false;
                m_MainForm.Dx211_11PortGroup.Enabled = false;
                m_MainForm.Dx211_11BluetoothGroup.Enabled = false;
            }

            // make the scan buttons visible or not based on which protocol stack is selected
            if (String.Compare(GetPreferredStack().ToLower(), "microsoft") == 0)
            {
                m_MainForm.btnDX21111BTDeviceScan.Visible = true;
            }

            // blank the status fields whenever the tab is updated
            m_MainForm.lblDX21111BTScanStatus.Text = "";

            // hide the devices list whenever the tab is updated
            m_MainForm.listViewDX21111.Visible = false;
        }

        /// <summary>
        /// Called when the user switches to this tab; it resets the scan area the same way
        /// UpdateTab does.
        /// </summary>
        public void TabSelected()
        {
            // make the scan buttons visible or not based on which protocol stack is selected
            if (String.Compare(GetPreferredStack().ToLower(), "microsoft") == 0)
            {
                m_MainForm.btnDX21111BTDeviceScan.Visible = true;
            }

            // blank the status fields whenever the tab is selected
            m_MainForm.lblDX21111BTScanStatus.Text = "";

            // hide the devices list whenever the tab is selected
            m_MainForm.listViewDX21111.Visible = false;
        }
        
        
        private void TranslateTab()
        {
            // translate the text on the tab to the currently selected language
            m_MainForm.Dx211_11Tab.Text = LanguageManager.Instance.Translator("dx211_11");
            m_MainForm.Dx211_11ConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
            m_MainForm.Dx211_11NotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
            m_MainForm.Dx211_11WiredRadio.Text = LanguageManager.Instance.Translator("wiredradio");
            m_MainForm.Dx211_11WirelessRadio.Text = LanguageManager.Instance.Translator("wirelessradio");
            // The title joins the translated device name and the vendor text with a line break.
            m_MainForm.Dx211_11TabTitleLabel.Text = LanguageManager.Instance.Translator("dx211_11") + "\n" +
                                                    VendorSpecific.Instance.GetVendorText("dx211_11");
            m_MainForm.Dx211_11PortGroup.Text = LanguageManager.Instance.Translator("port");
            m_MainForm.Dx211_11BluetoothGroup.Text = LanguageManager.Instance.Translator("bluetoothaddress");
            m_MainForm.btnDX21111BTDeviceScan.Text = LanguageManager.Instance.Translator("search");
        }

        public void ConnectionChanged()
        {
            // radio button connection settings for this tab have changed

            if (m_MainForm.Dx211_11NotInUseRadio.Checked)
            {
                SetNotInUse();
            }
            else if (m_MainForm.Dx211_11WiredRadio.Checked)
            {
                SetWiredServer();
            }
            else if (m_MainForm.Dx211_11WirelessRadio.Checked)
            {
                SetWirelessServer();
            }
            else if (m_MainForm.Dx211_11EmulatorRadio.Checked)
            {
                SetEmulator();
            }

            // Refreshing after the change re-applies availability checks and enables the port or
            // Bluetooth group that matches the new choice.
            UpdateTab();
        }
        
        protected override int GetBaudRate()
        {
            return 38400;
        }
        
        public void BluetoothChanged()
        {
            // bluetooth address setting for this tab has been changed
            _bluetoothAddress = m_MainForm.Dx211_11BluetoothAddress.Text;
        }

        public void PortChanged()
        {
            // serial port setting for this tab has been changed
            UpdateServerComPort(m_MainForm.Dx211_11Portcombo.Text);
        }

        #endregion
    }
}
