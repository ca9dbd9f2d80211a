/*
 * Drives the CDSS1 tab. Its in-use state lives in two registry places: an Interfaces flag named
 * CDSS1, and a Tacho key under the data server key that holds the server path, IP and port.
 * LoadSettings derives m_bActive from those, and UpdateTab turns the stored mode plus m_bActive
 * into radio and group states. ConnectionChanged applies the user's choice and sets m_bActive.
 * SaveSettings then writes the base settings, the flag and the Tacho key in that order. Wireless
 * is never offered here, since UpdateTab unchecks and disables it on every refresh.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace ConfigurationUtility
{
    class Cdss1 : DataServer
    {
        /// <summary>
        /// True when the device is in use. Every UpdateTab branch other than not in use requires
        /// it, and SaveSettings writes it to the CDSS1 flag.
        /// </summary>
        private bool m_bActive;

        public Cdss1(ConfigUtilityMainForm mainform) : base(mainform)
        {
            m_MainForm.LanguageChangedEvent += TranslateTab;
        }

        private string GetTachoServerPath()
        {
            // Gives the Tacho key's Path value, or an empty string when either the key or the
            // value is missing.
            RegistryKey rkSettings = m_rkHKLM.OpenSubKey(m_sRegistryDataserverKey + "\\Tacho");
            if (rkSettings != null && rkSettings.GetValue("Path") != null)
            {
                return rkSettings.GetValue("Path").ToString();
            }
            return "";
        } 

        public override string GetServerKeyName()
        {
            return "DX211_14";
        }

        public override string GetServerName()
        {
            return "Dx211_14Server.exe";
        }

        protected override string GetEmulatorName()
        {
            return "cdss4emulator.exe";
        }

        protected override string GetEmulatorPath()
        {
            // Builds the emulator command with its argument and lowercases the whole string, so a
            // root of "C:\DS" gives "c:\ds\cdss4emulator.exe dx211_14".
            return (DataServerRoot + "\\" + GetEmulatorName() + " DX211_14").ToLower();
        }

        public override void InitialiseTab()
        {
            LoadSettings();
            foreach (var port in m_MainForm.GetPortNames())
            {
                m_MainForm.Dx211_14Portcombo.Items.Add(port);
            }
            UpdateTab();
            TranslateTab();
        }

        private void TranslateTab()
        {
            m_MainForm.Cdss1Tab.Text = LanguageManager.Instance.Translator("cdss1");
            m_MainForm.Cdss1ConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
            m_MainForm.Cdss1NotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
            m_MainForm.Cdss1WiredRadio.Text = LanguageManager.Instance.Translator("wiredradio");
            m_MainForm.Cdss1WirelessRadio.Text = LanguageManager.Instance.Translator("wirelessradio");

            m_MainForm.Cdss1TabTitleLabel.Text = (LanguageManager.Instance.Translator("cdss1")) + "\n" + VendorSpecific.Instance.GetVendorText("cdss1");
            m_MainForm.Cdss1PortGroup.Text = LanguageManager.Instance.Translator("port");
            m_MainForm.Cdss1BluetoothGroup.Text = LanguageManager.Instance.Translator("bluetoothaddress");
        }

        protected override void LoadSettings()
        {
            base.LoadSettings();
            // Activity is read after the base load. GetActiveStatus consults the Tacho key and the
            // Interfaces flag, not the base fields.
            m_bActive = GetActiveStatus();
        }

        public override void SaveSettings()
        {
            base.SaveSettings();
            SetActiveStatus(m_bActive);
            // The Tacho key mirrors m_sServerPath. When that path is empty, its Path, IP and Port
            // values are removed.
            SetCDSS1TachoRegistryKey(m_sServerPath);
        }

        protected void SetCDSS1TachoRegistryKey(string path)
        {
            // CreateSubKey opens the key for writing and creates it if it is absent.
            RegistryKey rkSettings = m_rkHKLM.CreateSubKey(m_sRegistryDataserverKey + "\\Tacho");
            if (rkSettings != null)
            {
                if (path.Length == 0)
                {
                    // DeleteValue with false doesn't throw for an absent value, so clearing an
                    // already empty key is harmless.
                    rkSettings.DeleteValue("Path", false);
                    rkSettings.DeleteValue("IP", false);
                    rkSettings.DeleteValue("Port", false);
                }
                else
                {
                    // A non-empty path is written together with a fixed loopback IP and a fixed
                    // port, stored as a DWORD.
                    rkSettings.SetValue("Path", path);
                    rkSettings.SetValue("IP", "127.0.0.1");
                    rkSettings.SetValue("Port", "1656", RegistryValueKind.DWord);
                }
                rkSettings.Close();
            }
        }

        private void UpdateTab()
        {
            m_MainForm.Cdss1EmulatorRadio.Visible = IsEmulatorAvailable();
            m_MainForm.Cdss1WiredRadio.Enabled = IsWiredAvailable();
            // On every refresh, wireless is forced off and disabled and the Bluetooth address box
            // is emptied.
            m_MainForm.Cdss1WirelessRadio.Checked = false;
            m_MainForm.Cdss1WirelessRadio.Enabled = false;
            m_MainForm.Cdss1BluetoothAddress.Text = "";
            // Same index lookup as the other tabs: "COM" plus the stored port number, or -1 when
            // it isn't listed.
            m_MainForm.Dx211_14Portcombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf("COM" + m_nServerPort.ToString("D"));
            m_MainForm.Cdss1BluetoothGroup.Enabled = false;

            // A Tacho path that matches the wired or generic server path also shows the device as
            // wired, even when IsWiredServer is false, unless the emulator is selected.
            if ((IsWiredServer() && IsWiredAvailable() && m_bActive)|| (TachoIsWiredServerPath() && !IsEmulator() && m_bActive))
            {
                m_MainForm.Cdss1WiredRadio.Checked = true;
                m_MainForm.Cdss1PortGroup.Enabled = true;
            }
            else if (IsEmulator() && IsEmulatorAvailable() && m_bActive)
            {
                // The emulator is shown only when the device is active, the emulator is the stored
                // mode and it is available. Otherwise the tab falls to not in use.
                m_MainForm.Cdss1EmulatorRadio.Checked = true;
                m_MainForm.Cdss1PortGroup.Enabled = false;
            }
            else
            {
                m_MainForm.Cdss1NotInUseRadio.Checked = true;
                m_MainForm.Cdss1WiredRadio.Checked = false;
                m_MainForm.Cdss1EmulatorRadio.Checked = false;
                m_MainForm.Cdss1PortGroup.Enabled = false;
            }
        }

        private bool TachoIsWiredServerPath()
        {
            // Case-insensitive. True when the Tacho path equals either the wired server path or
            // the generic server path.
            if ((GetWiredServerPath().ToLower() == GetTachoServerPath().ToLower()) || (GetGenericServerPath().ToLower() == GetTachoServerPath().ToLower()))
            {
                return true;
            }
            return false;
        }

        private bool GetActiveStatus()
        {
            // A non-empty Tacho path marks the device active whatever the CDSS1 flag says. A path
            // with the flag at 0 still returns true.
            if (!string.IsNullOrEmpty(GetTachoServerPath()))
            {
                return true;
            }
            else
            {
                RegistryKey rkSettings = m_rkHKLM.OpenSubKey(m_sRegistryPlatformPath + "\\Interfaces");
                if (rkSettings == null)
                {
                    return false;
                }
                // A missing value defaults to 0, which means inactive; any positive DWORD means
                // active.
                int nActive = (int)rkSettings.GetValue("CDSS1", 0);
                rkSettings.Close();

                return nActive > 0;
            }
        }

        private void SetActiveStatus(bool bActive)
        {
            RegistryKey rkSettings = m_rkHKLM.CreateSubKey(m_sRegistryPlatformPath + "\\Interfaces");
            if (rkSettings != null)
            {
                // Stored as 1 or 0 under the platform Interfaces key, which is created if absent.
                rkSettings.SetValue("CDSS1", bActive ? 1 : 0);
                rkSettings.Close();
            }
        }

        public void ConnectionChanged()
        {
            if (m_MainForm.Cdss1NotInUseRadio.Checked)
            {
                // m_bActive is cleared here and set after each mode setter below. UpdateTab needs
                // it true to show anything other than not in use.
                m_bActive = false;
                SetNotInUse();
            }
            else if (m_MainForm.Cdss1WiredRadio.Checked)
            {
                SetWiredServer();
                m_bActive = true;
            }
            else if (m_MainForm.Cdss1WirelessRadio.Checked)
            {
                SetWirelessServer();
                m_bActive = true;
            }
            else if (m_MainForm.Cdss1EmulatorRadio.Checked)
            {
                SetEmulator();
                m_bActive = true;
            }
            UpdateTab();
        }

        protected override int GetBaudRate()
        {
            // The port speed this device's server is configured with, read by the base class.
            return 38400;
        }

        public void PortChanged()
        {
            UpdateServerComPort(m_MainForm.Dx211_14Portcombo.Text);
        }
    }
}
