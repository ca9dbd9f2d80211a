/*
 * Turns a network data server on or off through two radios, mapped onto the base class's wireless
 * and not-in-use settings. Each change is followed by UpdateTab, which redraws the radios from the
 * stored setting.
 */
using System.Windows.Forms;

namespace ConfigurationUtility
{
    class PUCLink : DataServer
	{
		public PUCLink(ConfigUtilityMainForm mainform) : base(mainform)
		{
			m_MainForm.LanguageChangedEvent += new ConfigUtilityMainForm.LanguageChangedDelegate(this.TranslateTab);
		}

		public override string GetServerKeyName()
		{
            // Same server key name as Ixlaren.
            return "Network";
		}

		public override string GetServerName()
		{
			return "PUCCServer.exe";
		}

		public override void InitialiseTab()
		{
			LoadSettings();
			UpdateTab();
			TranslateTab();
		}

		private void TranslateTab()
		{
			m_MainForm.PUCLinkTab.Text = LanguageManager.Instance.Translator("puclink");
			m_MainForm.PUCLinkConnectionGroup.Text = LanguageManager.Instance.Translator("connection");
			m_MainForm.PUCLinkNotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
			m_MainForm.PUCLinkEnabledRadio.Text = LanguageManager.Instance.Translator("enabled");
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
			// Both radios are made enabled on every update, whatever the stored setting.
			m_MainForm.PUCLinkEnabledRadio.Enabled = true;
			m_MainForm.PUCLinkNotInUseRadio.Enabled = true;

			// Unlike Ixlaren, no availability check is made; the stored wireless setting alone
			// decides.
			if (IsWirelessServer())
			{
				m_MainForm.PUCLinkEnabledRadio.Checked = true;
			}
			else
			{
				m_MainForm.PUCLinkNotInUseRadio.Checked = true;
			}
		}

		public void ConnectionChanged()
		{
			if (m_MainForm.PUCLinkNotInUseRadio.Checked)
			{
                SetNotInUse();
            }
			else if (m_MainForm.PUCLinkEnabledRadio.Checked)
			{
                SetWirelessServer();
				// Overrides whatever port SetWirelessServer left in the base state with zero.
				m_nServerPort = 0;
			}
			UpdateTab();
		}

		protected override int GetBaudRate()
		{
			return 57600;
		}
	}
}
