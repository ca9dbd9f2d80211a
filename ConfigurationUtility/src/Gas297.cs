/*
 * Configures how a gas data server connects, through one tab with a "not in use", a legacy and a
 * wired choice plus a serial port. The legacy choice is offered only when its executable is
 * present under the install folder. InitialiseTab loads the stored settings, fills the port list
 * and then sets the radios. Each radio or port change writes through DataServer helpers and then
 * calls UpdateTab again. UpdateTab redraws the controls from the stored state, not from what was
 * clicked.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

namespace ConfigurationUtility
{
    class Gas297 : DataServer
	{
        /// <summary>
        /// Full path of the legacy executable, fixed in the constructor; IsDDEAvailable tests only
        /// whether this file exists on disk.
        /// </summary>
        private string DdeServerPath;

		public Gas297(ConfigUtilityMainForm mainform) : base(mainform)
		{
            DdeServerPath = m_sInstallFolder + "\\ddeserv\\eamserv.exe";
			// Subscribing here lets the captions refresh whenever the form raises its
			// language-changed event, not only when the tab starts.
			m_MainForm.LanguageChangedEvent += new ConfigUtilityMainForm.LanguageChangedDelegate(this.TranslateTab);
		}

		public override string GetServerKeyName()
		{
			return "Gas";
		}

		protected override string GetPlatformKeyName()
		{
			return "Gas";
		}

		public override string GetServerName()
		{
			return "gadriver.exe";
		}

		public override void InitialiseTab()
		{
			// Settings load first because UpdateTab picks the selected port from m_nServerPort.
			LoadSettings();

			//get list of serial ports
			List<string> ports = m_MainForm.GetPortNames();
			foreach (string port in ports)
			{
				m_MainForm.Gas297Portcombo.Items.Add(port);
			}

			UpdateTab();
			TranslateTab();
		}

		private void TranslateTab()
		{
			m_MainForm.Gas297Tab.Text = LanguageManager.Instance.Translator("gas297");
			m_MainForm.Gas297ConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
			m_MainForm.Gas297NotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
			m_MainForm.Gas297WiredRadio.Text = LanguageManager.Instance.Translator("wiredradio");
			m_MainForm.Gas297TabTitleLabel.Text = LanguageManager.Instance.Translator("gas297") + "\n" +
				VendorSpecific.Instance.GetVendorText("297gas");
			m_MainForm.Gas297PortGroup.Text = LanguageManager.Instance.Translator("port");
			m_MainForm.Gas297BluetoothGroup.Text = LanguageManager.Instance.Translator("bluetoothaddress");
		}

		public override void SaveSettings()
		{
			//do legacy first as it replaces the com port registry setting
			//if it's not installed it won't overwrite the wired server information
			if (IsDDEAvailable() && m_nServerPort > -1)
			{
				// A negative m_nServerPort is never written here, and nothing is written when the
				// legacy executable is absent.
				SetRegistryServerPort(m_nServerPort);
			}
			base.SaveSettings();
			MirrorToPlatformIni();
		}

		public override bool IsAvailable()
		{
			// The tab counts as available when the base class finds the server, or else when the
			// legacy executable alone is on disk.
			return base.IsAvailable() || IsDDEAvailable();
		}

        /// <summary>
        /// Three outcomes in priority order: wired when it is stored and available, legacy when its
        /// executable exists, otherwise nothing checked and the port group disabled.
        /// </summary>
        private void UpdateTab()
        {
            //set visibiblity of controls
            m_MainForm.Gas297LegacyRadio.Enabled = IsDDEAvailable();
            // Wired can be offered from either of the two wired locations the base class checks.
            m_MainForm.Gas297WiredRadio.Enabled = IsWiredAvailable() || IsWiredFromDataServerRootAvailable();

            //clear status fields
            m_MainForm.Gas297BluetoothAddress.Text = "";
            // The stored number is formatted as a port name and looked up in the form's COM list;
            // port 3 gives "COM3", and if that name is absent IndexOf returns -1, which leaves the
            // combo with no selection.
            m_MainForm.Gas297Portcombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf(string.Format("COM{0:D}", m_nServerPort));

            //bluetooth status
            m_MainForm.Gas297BluetoothGroup.Enabled = false;

            //connected status
            if (IsWiredServer())
            {
                // A stored wired choice wins only while a wired server can still be found;
                // otherwise control falls through to the legacy and not-in-use cases below.
                if (IsWiredAvailable() || IsWiredFromDataServerRootAvailable())
                {
                    m_MainForm.Gas297WiredRadio.Checked = true;
                    m_MainForm.Gas297LegacyRadio.Checked = false;
                    m_MainForm.Gas297PortGroup.Enabled = true;

                    // Disable not in use radio if V298 exists since this needs to be set to wired to support reprogramming
                    m_MainForm.Gas297NotInUseRadio.Enabled = !IsDDEAvailable();
                    return;
                }
            }
            if (IsDDEAvailable())
            {
                m_MainForm.Gas297WiredRadio.Checked = false;
                m_MainForm.Gas297LegacyRadio.Checked = true;
                m_MainForm.Gas297PortGroup.Enabled = true;

                // Disable both not in use and wired radio as both would overwrite the V298 file and cause reprogramming to fail
                m_MainForm.Gas297NotInUseRadio.Enabled = false;
                return;
            }

            // Only enable not in use radio when V298 doesn't exist
            m_MainForm.Gas297WiredRadio.Checked = false;
            m_MainForm.Gas297LegacyRadio.Checked = false;
            m_MainForm.Gas297NotInUseRadio.Enabled = true;
            m_MainForm.Gas297PortGroup.Enabled = false;
            m_MainForm.Gas297PortGroup.Enabled = false;
        }

        private bool IsDDEAvailable()
        {
            return File.Exists(DdeServerPath);
        }

		public void ConnectionChanged()
		{		
			// The first checked radio decides what is stored; a wired choice uses the wired server
			// when it is available and otherwise the variant from the data-server root.
			if (m_MainForm.Gas297NotInUseRadio.Checked)
			{
                SetNotInUse();
            }
			else if (m_MainForm.Gas297LegacyRadio.Checked)
			{
                SetLegacy();
            }
			else if (m_MainForm.Gas297WiredRadio.Checked)
			{
                if (IsWiredAvailable())
                {
				    SetWiredServer();
                }
                else
                {
                    SetWiredFromDataServerRoot();
                }
			}
			// Redrawing from the stored state means a choice that could not take effect shows up
			// at once on the radios.
			UpdateTab();
		}

		protected override int GetBaudRate()
		{
			// Fixed serial speed in bits per second, supplied to the base class for this server.
			return 19200;
		}

		public void PortChanged()
		{
			// The combo text, such as "COM3", is passed on as it stands.
			UpdateServerComPort(m_MainForm.Gas297Portcombo.Text);
		}
	}
}
