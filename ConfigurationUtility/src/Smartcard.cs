/*
 * Drives the Smartcard tab of the main form for a data server whose settings are handled by
 * DataServer. The tab offers three connection modes: a wired server, a legacy DDE server that is
 * available when an executable exists in the install folder, or not in use. InitialiseTab loads
 * settings, fills the port list and syncs the radios. ConnectionChanged and PortChanged apply the
 * user's choices. SaveSettings writes the port to the registry for the DDE server before the base
 * save and the platform.ini mirror.
 */
using System;
using System.IO;

namespace ConfigurationUtility
{
    internal class Smartcard : DataServer
    {
        private string DdeServerPath;

        public Smartcard(ConfigUtilityMainForm mainform)
            : base(mainform)
        {
            // Legacy server path under the install folder; IsDDEAvailable only tests whether this
            // file exists.
            DdeServerPath = m_sInstallFolder + @"\ddeserv\eamserv.exe";

            // Runs TranslateTab whenever the form raises its language change event.
            m_MainForm.LanguageChangedEvent += new ConfigUtilityMainForm.LanguageChangedDelegate(TranslateTab);
        }

        public override string GetServerKeyName()
        {
            return "Smartcard";
        }

        protected override string GetPlatformKeyName()
        {
            return "SDump";
        }

        public void TranslateTab()
        {
        }

        public override string GetServerName()
        {
            return "smartcardserver.exe";
        }

        public override void InitialiseTab()
        {
            // Settings load before UpdateTab so that the saved port and mode drive the radios and
            // the combo selection.
            LoadSettings();
            foreach (string comport in m_MainForm.GetPortNames())
            {
                m_MainForm.SmartcardPortcombo.Items.Add(comport);
            }

            UpdateTab();
        }

        public override void SaveSettings()
        {
            // The port goes to the registry only when the legacy executable exists and a port is
            // set; -1 counts as unset, while 0 and above are written.
            if (IsDDEAvailable() && m_nServerPort > -1)
            {
                SetRegistryServerPort(m_nServerPort);
            }

            base.SaveSettings();

            // write details to platform.ini
            MirrorToPlatformIni();
        }


        public override bool IsAvailable()
        {
            // The tab counts as available if the base class reports it or the legacy executable
            // exists.
            return base.IsAvailable() || IsDDEAvailable();
        }

        private void UpdateTab()
        {
            m_MainForm.SmartcardLegacyRadio.Enabled = IsDDEAvailable();
            m_MainForm.SmartcardWiredRadio.Enabled = IsWiredAvailable();

            m_MainForm.SmartcardBluetoothAddress.Text = "";

            // Selects the saved port by name, so port 3 becomes "COM3"; if that name is not in the
            // list, IndexOf yields -1, which clears the selection.
            m_MainForm.SmartcardPortcombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf(string.Format("COM{0:D}", this.m_nServerPort));

            m_MainForm.SmartcardBluetoothGroup.Enabled = false;

            // Wired takes precedence over legacy. When the legacy executable exists, Not in use is
            // disabled in both of these branches, so one of the two modes stays selected.
            if (IsWiredServer() && IsWiredAvailable())
            {
                m_MainForm.SmartcardWiredRadio.Checked = true;
                m_MainForm.SmartcardLegacyRadio.Checked = false;
                m_MainForm.SmartcardPortGroup.Enabled = true;
                m_MainForm.SmartcardNotInUseRadio.Enabled = !IsDDEAvailable();
            }
            else if (IsDDEAvailable())
            {
                m_MainForm.SmartcardWiredRadio.Checked = false;
                m_MainForm.SmartcardLegacyRadio.Checked = true;
                m_MainForm.SmartcardPortGroup.Enabled = true;
                m_MainForm.SmartcardNotInUseRadio.Enabled = false;
            }
            else
            {
                // Neither mode applies, so Not in use is forced on and the port group is disabled.
                m_MainForm.SmartcardWiredRadio.Checked = false;
                m_MainForm.SmartcardLegacyRadio.Checked = false;
                m_MainForm.SmartcardNotInUseRadio.Enabled = true;
                m_MainForm.SmartcardNotInUseRadio.Checked = true;
                m_MainForm.SmartcardPortGroup.Enabled = false;
            }
        }

        private bool IsDDEAvailable()
        {
            return File.Exists(DdeServerPath);
        }

        public void ConnectionChanged()
        {
            // Applies the first checked radio as the server mode, then redraws the tab so that the
            // enabled and checked states match the new mode.
            if (m_MainForm.SmartcardNotInUseRadio.Checked)
            {
                this.SetNotInUse();
            }
            else if (m_MainForm.SmartcardLegacyRadio.Checked)
            {
                this.SetLegacy();
            }
            else if (m_MainForm.SmartcardWiredRadio.Checked)
            {
                this.SetWiredServer();
            }
            UpdateTab();
        }

        public void PortChanged()
        {
            UpdateServerComPort(m_MainForm.SmartcardPortcombo.Text);
        }
    }
}
