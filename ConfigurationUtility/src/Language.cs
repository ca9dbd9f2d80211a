/*
 * Converts between the language names shown in the language combo and two-letter codes stored as
 * the SelectedLanguage value under a LocalMachine key. InitialiseTab fills the combo and selects
 * the entry matching the stored code. SaveSettings writes the code for the chosen name, or deletes
 * the value for "no language". The parameterless constructor sets no form, so on such an instance
 * only members that do not touch the form, such as CurrentLanguage, can be used.
 */
using Microsoft.Win32;

namespace ConfigurationUtility
{
	internal class Language
	{
		private ConfigUtilityMainForm m_MainForm;
        protected RegistryKey m_rkHKLM;

		private const string English = "English";
		private const string Spanish = "Spanish";
		private const string Finnish = "Finnish";
		private const string French = "French";
		private const string Italian = "Italian";
		private const string Dutch = "Dutch";
		private const string German = "German";
		private const string Slovenian = "Slovenian";
		private const string NoLanguage = "No Language Selected";

		private const string EN = "EN";
		private const string ES = "ES";
		private const string FI = "FI";
		private const string FR = "FR";
		private const string IT = "IT";
		private const string NL = "NL";
		private const string DE = "DE";
		private const string SI = "SI";

        protected const string LanguageRoot = @"Software\Elbenor\Platform\System";
		/// <summary>
		/// Read once at construction; CurrentLanguage reads the registry afresh instead of using
		/// it.
		/// </summary>
		private string currentlanguage;

        public Language(ConfigUtilityMainForm mainform)
		{
            m_rkHKLM = Registry.LocalMachine;
			m_MainForm = mainform;

            currentlanguage = GetCurrentLanguage();

			m_MainForm.LanguageChangedEvent += new ConfigUtilityMainForm.LanguageChangedDelegate(this.TranslateTab);
		}

        public Language()
        {
            m_rkHKLM = Registry.LocalMachine;
            currentlanguage = GetCurrentLanguage();
        }

		public void InitialiseTab()
		{
			// "No language" is listed first and stands for an absent or empty stored value.
			m_MainForm.languageCombo.Items.Add(NoLanguage);
			m_MainForm.languageCombo.Items.Add(English);
			m_MainForm.languageCombo.Items.Add(Spanish);
			m_MainForm.languageCombo.Items.Add(Finnish);
			m_MainForm.languageCombo.Items.Add(French);
			m_MainForm.languageCombo.Items.Add(Italian);
			m_MainForm.languageCombo.Items.Add(Dutch);
			m_MainForm.languageCombo.Items.Add(German);
			m_MainForm.languageCombo.Items.Add(Slovenian);

			string language = "";

			RegistryKey rkLanguageKey = m_rkHKLM.OpenSubKey(LanguageRoot);
			if (rkLanguageKey != null)
			{
				language = (string)rkLanguageKey.GetValue("SelectedLanguage", "");
				rkLanguageKey.Close();
			}

			switch (language)
			{
				case EN:
					m_MainForm.languageCombo.SelectedItem = English;
					break;

				case ES:
					m_MainForm.languageCombo.SelectedItem = Spanish;
					break;

				case FI:
					m_MainForm.languageCombo.SelectedItem = Finnish;
					break;

				case FR:
					m_MainForm.languageCombo.SelectedItem = French;
					break;

				case IT:
					m_MainForm.languageCombo.SelectedItem = Italian;
					break;

				case NL:
					m_MainForm.languageCombo.SelectedItem = Dutch;
					break;

				case DE:
					m_MainForm.languageCombo.SelectedItem = German;
					break;
				
				case SI:
					m_MainForm.languageCombo.SelectedItem = Slovenian;
					break;

				case "":
					m_MainForm.languageCombo.SelectedItem = NoLanguage;
					break;

				default:
					// An unrecognised stored code, for example "PT", is added to the list as it
					// stands and selected, so a later save writes it back unchanged.
					m_MainForm.languageCombo.Items.Add(language);
					m_MainForm.languageCombo.SelectedItem = language;
					break;
			}

			TranslateTab();
		}

		private void TranslateTab()
		{
			m_MainForm.languageTab.Text = LanguageManager.Instance.Translator("language");
			m_MainForm.LanguageSelectionGroup.Text = LanguageManager.Instance.Translator("language");
		}

		public bool IsAvailable()
		{
			return true;
		}

		public void SaveSettings(string selectedLanguage)
		{
			switch (selectedLanguage)
			{
				case English:
					SetSelectedLanguage(EN);
					break;

				case Spanish:
					SetSelectedLanguage(ES);
					break;

				case French:
					SetSelectedLanguage(FR);
					break;

				case Finnish:
					SetSelectedLanguage(FI);
					break;

				case German:
					SetSelectedLanguage(DE);
					break;

				case Dutch:
					SetSelectedLanguage(NL);
					break;

				case Italian:
					SetSelectedLanguage(IT);
					break;

				case Slovenian:
					SetSelectedLanguage(SI);
					break;

				case NoLanguage:
					// CreateSubKey opens the key for writing, creating it when missing; passing
					// false to DeleteValue means an already absent value raises no error.
					RegistryKey rkLanguageKey = m_rkHKLM.CreateSubKey(LanguageRoot, RegistryKeyPermissionCheck.ReadWriteSubTree);
					rkLanguageKey.DeleteValue("SelectedLanguage", false);
					rkLanguageKey.Close();
					break;

				default:
					// Any name not in the list is stored as the code itself, which is how a code
					// added by InitialiseTab is kept.
					SetSelectedLanguage(selectedLanguage);
					break;
				
			}
		}

		private void SetSelectedLanguage(string language)
		{
			RegistryKey rkLanguageKey = m_rkHKLM.CreateSubKey(LanguageRoot, RegistryKeyPermissionCheck.ReadWriteSubTree);
			rkLanguageKey.SetValue("SelectedLanguage", language);
			rkLanguageKey.Close();
		}

		private string GetCurrentLanguage()
		{
			RegistryKey rkLanguageKey = m_rkHKLM.OpenSubKey(LanguageRoot);
			if (rkLanguageKey != null)
			{
				// A missing value yields the empty default, just as a missing key does below.
				string language = (string)rkLanguageKey.GetValue("SelectedLanguage", "");
				rkLanguageKey.Close();
				return language;
			}

			return "";
		}

		public string CurrentLanguage
		{
			get
			{
                // Reads the registry on every access and lower-cases the code, so "EN" becomes
                // "en".
                return GetCurrentLanguage().ToLower();
			}
		}
	}
}
