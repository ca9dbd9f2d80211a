using System;
using System.Windows.Forms;

namespace ConfigurationUtility
{
    /// <summary>
    /// Tab controller for a server that offers only Bluetooth or "not in use"; whether it is active
    /// is kept apart from the connection type.
    /// </summary>
    class Dx211_13 : DataServer
    {
        #region private variables

        /// <summary>
        /// True when the server should run; loaded from the stored port value and saved back into
        /// it.
        /// </summary>
        private bool m_bActive;
        
        #endregion

        #region constructor

        public Dx211_13(ConfigUtilityMainForm mainform)
            : base(mainform)
        {
            m_MainForm.LanguageChangedEvent += TranslateTab;
        }

        #endregion

        public override string GetServerKeyName()
        {
            return "DX211_13";
        }

        public override string GetServerName()
        {
            return "Dx211_13Server.exe";
        }

        #region public methods

        public override void InitialiseTab()
        {
            // sets data of tab from file or from registery
            LoadSettings();

            // add all port names that are available into the combo box
            foreach (var s in m_MainForm.GetPortNames())
            {
                m_MainForm.Dx211_13Portcombo.Items.Add(s);
            }

            // update the tab based on the settings read in
            UpdateTab();

            // translate text on the tab based on the currently selected language
            TranslateTab();
        }

        private void TranslateTab()
        {
            // translate the text on the tab to the currently selected language
            m_MainForm.Dx211_13Tab.Text = LanguageManager.Instance.Translator("Dx211_13");
            m_MainForm.Dx211_13ConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
            m_MainForm.Dx211_13NotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
            m_MainForm.Dx211_13WiredRadio.Text = LanguageManager.Instance.Translator("wiredradio");
            m_MainForm.Dx211_13WirelessRadio.Text = LanguageManager.Instance.Translator("wirelessradio");
            m_MainForm.Dx211_13TabTitleLabel.Text = LanguageManager.Instance.Translator("Dx211_13") + "\n" +
                                                    VendorSpecific.Instance.GetVendorText("dx211_13");
            m_MainForm.Dx211_13PortGroup.Text = LanguageManager.Instance.Translator("port");
            m_MainForm.Dx211_13BluetoothGroup.Text = LanguageManager.Instance.Translator("bluetoothaddress");
            m_MainForm.btnDX21113BTDeviceScan.Text = LanguageManager.Instance.Translator("search");
        }
        
        protected override void LoadSettings()
        {
            // read in the port and bluetooth settings from the registry
            // and determine active status
            base.LoadSettings();
            
            // Must follow base.LoadSettings so the active flag is read from the same settings just
            // loaded.
            m_bActive = GetActiveStatus();
        }
        
        public override void SaveSettings()
        {
            // blank the status fields when 'ok' is selected
            m_MainForm.lblDX21113BTScanStatus.Text = "";

            // hide the devices list when 'ok' is selected
            m_MainForm.listViewDX21113.Visible = false;

            // carry on with the standard handling
            base.SaveSettings();

            // save the active status separately
            SetActiveStatus(m_bActive);
        }
        #endregion

        #region private methods

        public void TabSelected()
        {
            // make the scan buttons visible or not based on which protocol stack is selected
            if (String.Compare(GetPreferredStack().ToLower(), "microsoft") == 0)
            {
                m_MainForm.btnDX21113BTDeviceScan.Visible = true;
            }

            // blank the status fields whenever the tab is selected
            m_MainForm.lblDX21113BTScanStatus.Text = "";

            // hide the devices list whenever the tab is selected
            m_MainForm.listViewDX21113.Visible = false;
        }

        private void UpdateTab()
        {
            // update tab based on settings read in from registry
            m_MainForm.Dx211_13EmulatorRadio.Visible = false;
            // The cable and emulator options are never offered for this server, so only the
            // wireless radio can be chosen besides "not in use".
            m_MainForm.Dx211_13WiredRadio.Enabled = false;
            m_MainForm.Dx211_13WirelessRadio.Enabled = IsWirelessAvailable();
            m_MainForm.Dx211_13BluetoothAddress.Text = _bluetoothAddress;
            m_MainForm.Dx211_13Portcombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf(String.Format("COM{0:D}", m_nServerPort));

            // Port group stays disabled whatever the setting, since no cable connection is
            // possible.
            m_MainForm.Dx211_13PortGroup.Enabled = false;

            // reflect the connection status to the appearance of the tab
            if ((IsWirelessServer()) && (IsWirelessAvailable()) && (m_bActive))
            {
                m_MainForm.Dx211_13WirelessRadio.Checked = true;
                m_MainForm.Dx211_13BluetoothGroup.Enabled = true;
            }
            else
            {
                m_MainForm.Dx211_13NotInUseRadio.Checked = true;
                m_MainForm.Dx211_13WirelessRadio.Checked = false;
                m_MainForm.Dx211_13BluetoothGroup.Enabled = false;
            }

            // make the scan buttons visible or not based on which protocol stack is selected
            if (String.Compare(GetPreferredStack().ToLower(), "microsoft") == 0)
            {
                m_MainForm.btnDX21113BTDeviceScan.Visible = true;
            }

            // blank the status fields whenever the tab is updated
            m_MainForm.lblDX21113BTScanStatus.Text = "";

            // hide the devices list whenever the tab is updated
            m_MainForm.listViewDX21113.Visible = false;
        }

        #region public methods

        private bool GetActiveStatus()
        {
            // The stored port doubles as an on/off flag: -1 means inactive, any other value means
            // active.
            return (GetRegistryServerPort() != -1);
        }

        private void SetActiveStatus(bool bActive)
        {
            // Writes 0 for active and -1 for inactive, the values GetActiveStatus reads back.
            SetRegistryServerPort(bActive ? 0 : -1);
        }

        public void ConnectionChanged()
        {
            // radio button connection settings for this tab have changed
            if (m_MainForm.Dx211_13NotInUseRadio.Checked)
            {
                SetNotInUse();

                m_bActive = false;
            }

            // Checked independently of the branch above; with radio buttons only one of the two
            // can be set, so at most one applies.
            if (m_MainForm.Dx211_13WirelessRadio.Checked)
            {
                SetWirelessServer();

                // Marking active here is what lets UpdateTab show the wireless choice after the
                // refresh.
                m_bActive = true;
            }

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
            _bluetoothAddress = m_MainForm.Dx211_13BluetoothAddress.Text;
        }
        #endregion

        #endregion
    }
}
